/*
 * Drives the game through its opening screens and title menu on the shared fixture, and asserts
 * which component is shown after each press and step. Each test runs inside f.Run, presses pad
 * buttons with f.Press and advances with f.Step. It checks the result with f.Shown or by scanning
 * Game.Components.
 */
using System;
using System.Reflection;
using AlembicTest;
using Microsoft.Xna.Framework;
using Xunit;

namespace Alembic.Tests
{
    /// <summary>
    /// xUnit shares one GameFixture among the classes in the "game" collection and runs them one at
    /// a time, so one game's state carries across tests.
    /// </summary>
    [Collection("game")]
    public class StartTests
    {
        private readonly GameFixture f;
        public StartTests(GameFixture f) { this.f = f; }

        [Fact]
        public void FirstFrameLoadsAllContentAndShowsTheControllerNotice()
        {
            f.Run(() =>
            {
                // No Reset here, because the test checks what the first frame loaded and showed,
                // so these counts must track the game's content.
                Assert.Equal(38, f.Game.SpriteDict.Count);
                Assert.Equal(2, f.Game.FontDict.Count);
                Assert.Equal(11, f.Game.SoundDict.Count);
                Assert.Equal(6, f.Game.SongDict.Count);
                Assert.IsType<tempStartScreen>(Assert.Single(f.FirstShown));
            });
        }

        [Fact]
        public void SelectOnTheNoticeLeadsToThePresentsSplashAndThenToTheTitle()
        {
            f.Run(() =>
            {
                f.Reset();
                // The notice is built and enabled by hand, so the test does not rely on what
                // earlier frames left behind.
                tempStartScreen notice = new tempStartScreen(f.Game, f.Batch, f.Game.solsticeFont, f.Pad) { Enabled = true, Visible = true };
                f.Game.Components.Add(notice);
                f.Press(p => p.Select = true);
                f.Step(2.1);
                Assert.False(notice.Visible);
                f.Shown<SplashComponent>();
                f.Step(3.1);
                f.Step(1.1);
                f.Shown<TitleScreen>();
            });
        }

        [Fact]
        public void TitleMenuWrapsAroundAndStartsTheChosenMode()
        {
            // presses from the first option (down positive, up negative), and the screen that choice opens
            var choices = new (int presses, Type screen)[]
            {
                (5, typeof(CutSceneComponent)), (1, typeof(MultiplayerSetup)), (-3, typeof(TimeAttackModeComponent)),
                (-2, typeof(CreditsComponent)), (-1, null),
            };
            // The expected screens fit a five-entry wrapping menu: five downs return to the first
            // entry, and one, two and three ups reach the last, second-last and third-last.
            f.Run(() =>
            {
                // The exit choice is checked by reading MonoGame's private _shouldExit field on
                // Game through reflection.
                FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (var choice in choices)
                {
                    f.Reset();
                    // TransferToTitle is called directly with a new bare component, so each choice
                    // starts at the title without replaying the start screens.
                    f.Game.TransferToTitle(new MyDrawableGameComponent(f.Game));
                    f.Step(1.1);
                    TitleScreen title = f.Shown<TitleScreen>();
                    for (int i = 0; i < Math.Abs(choice.presses); i++)
                        f.Press(p => { if (choice.presses > 0) p.Down = true; else p.Up = true; });
                    f.Press(p => p.Select = true);
                    f.Step(1.2);
                    Assert.True(title.Enabled);    // the choice blinks a moment first
                    f.Step(0.2);
                    if (choice.screen == null)
                    {
                        Assert.True((bool)shouldExit.GetValue(f.Game));
                        // This is cleared again so the shared game is not left flagged to exit for
                        // the remaining choices.
                        shouldExit.SetValue(f.Game, false);
                        continue;
                    }
                    f.Step(2.1);
                    // The match is on the exact type, not subclasses, and the casts run only after
                    // it, because && short-circuits.
                    Assert.Contains(f.Game.Components, c => c.GetType() == choice.screen && ((DrawableGameComponent)c).Visible && ((DrawableGameComponent)c).Enabled);
                    Assert.False(title.Visible);
                }
            });
        }
    }
}
