/*
 * Plays through story mode on the shared fixture while cut scenes, stages, continues, pauses and
 * the ending move the game between screens. It checks the game's private story index and component
 * list along the way. StartAtFirstStage brings a test to a playable first stage.
 */
using System.Collections.Generic;
using AlembicTest;
using Xunit;

namespace Alembic.Tests
{
    [Collection("game")]
    public class StoryTests
    {
        private readonly GameFixture f;
        public StoryTests(GameFixture f) { this.f = f; }

        /// <summary>
        /// The field names are strings, so renaming them in the game breaks these tests only when
        /// they run.
        /// </summary>
        private int Index { get { return GameFixture.Get<int>(f.Game, "currentStoryIndex"); } }
        private List<MyDrawableGameComponent> Story { get { return GameFixture.Get<List<MyDrawableGameComponent>>(f.Game, "storyModeComponents"); } }

        /// <summary>
        /// Select skips the opening cut scene, and a second Select dismisses the stage's panel, so
        /// the stage is returned ready for play.
        /// </summary>
        private StoryModeStage StartAtFirstStage()
        {
            f.Reset();
            f.Game.TransferToStoryMode();
            f.Step(2.1);
            f.Press(p => p.Select = true);
            f.Step(2.1);
            StoryModeStage stage = f.Shown<StoryModeStage>();
            f.Press(p => p.Select = true);    // closes the how-to-play panel
            f.Step(2);                        // the map falls into place
            return stage;
        }

        [Fact]
        public void CutScenesAdvanceInTimeOrOnSelectAndAClearedStageLeadsOn()
        {
            f.Run(() =>
            {
                f.Reset();
                f.Game.TransferToStoryMode();
                // The story list holds ten stages among its entries, and Story[0] is the opening
                // cut scene.
                Assert.Equal(10, Story.FindAll(c => c is StoryModeStage).Count);
                f.Step(2.1);
                Assert.Same(Story[0], f.Shown<CutSceneComponent>());
                // With no press, the opening scene ends on time and the index moves to 1.
                f.Step(5);
                Assert.Equal(1, Index);
                f.Step(2.1);
                f.Press(p => p.Select = true);    // a story scene skips to the next stage
                Assert.IsType<StoryModeStage>(Story[Index]);
                f.Step(2.1);
                StoryModeStage stage = f.Shown<StoryModeStage>();
                f.Press(p => p.Select = true);
                f.Step(1);
                // The index is captured before the target is met, since clearing the stage moves
                // it on.
                int index = Index;
                stage.coin.cash = 100;   // the first stage's target
                f.Step(3.5);
                Assert.Equal(index + 1, Index);
                f.Step(2.1);
                Assert.Same(Story[index + 1], f.Shown<CutSceneComponent>());
            });
        }

        [Fact]
        public void AnOverflowingStageOffersContinueThenGameOverLeadsToTheSplash()
        {
            f.Run(() =>
            {
                StoryModeStage stage = StartAtFirstStage();
                int index = Index, count = Story.Count;
                Board.Overflow(stage.inv);
                f.Step();
                Assert.True(stage.inv.hasDied);
                while (!stage.inv.timeToSwitchScreen) f.Step();
                f.Step();
                f.Press(p => p.Select = true);   // continue: the same stage again
                // Continue grows the story list by one and moves the index onto the new entry,
                // which shows as a fresh stage rather than the failed one.
                Assert.Equal(count + 1, Story.Count);
                Assert.Equal(index + 1, Index);
                f.Step(2.1);
                StoryModeStage again = f.Shown<StoryModeStage>();
                Assert.NotSame(stage, again);
                f.Press(p => p.Select = true);
                f.Step(2);
                Board.Overflow(again.inv);
                while (!again.inv.timeToSwitchScreen) f.Step();
                // With no press this time, the offer lapses between 9.8 and 10.2. Game over then
                // shows and later gives way to the splash.
                f.Step(9.8);
                Assert.True(again.Enabled);
                f.Step(0.4);
                f.Step(2.1);
                f.Shown<GameOverComponent>();
                f.Step(4.1);
                f.Step(2.1);
                f.Shown<SplashComponent>();
            });
        }

        [Fact]
        public void PauseStopsPlaySelectResumesAndRestockExitsToTheTitle()
        {
            f.Run(() =>
            {
                StoryModeStage stage = StartAtFirstStage();
                f.Press(p => p.Pause = true);
                // While paused, the overflow does not kill the stage even after 5; the death
                // registers one step after Select resumes play.
                Board.Overflow(stage.inv);
                f.Step(5);
                Assert.False(stage.inv.hasDied);
                f.Press(p => p.Select = true);
                f.Step();
                Assert.True(stage.inv.hasDied);
                f.Press(p => p.Pause = true);
                // Restock, pressed while paused, leads back to the title.
                f.Press(p => p.Restock = true);
                f.Step(1.1);
                f.Shown<TitleScreen>();
            });
        }

        [Fact]
        public void TheLastSceneLeadsToTheCredits()
        {
            f.Run(() =>
            {
                f.Reset();
                f.Game.TransferToStoryMode();
                while (Index < Story.Count - 1) f.Game.GracefulStoryAdvance();
                CutSceneComponent last = (CutSceneComponent)Story[Index];
                f.Step(2.1);
                Assert.Same(last, f.Shown<CutSceneComponent>());
                // This last scene leads to the credits rather than to another story entry.
                f.Step(7);
                f.Step(2.1);
                f.Shown<CreditsComponent>();
            });
        }
    }
}
