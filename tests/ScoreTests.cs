/*
 * Tests time attack's rising targets and time bonus through to its high-score screen. Also tests
 * the high-score table's initials entry, ordering and saving, and its hand-off to the splash when
 * a score does not place. Each table test first deletes highscores.alc from the fixture's
 * temporary working directory, so the table starts from what the game builds when no file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlembicTest;
using Xunit;

namespace Alembic.Tests
{
    [Collection("game")]
    public class ScoreTests
    {
        private readonly GameFixture f;
        public ScoreTests(GameFixture f) { this.f = f; }

        [Fact]
        public void TimeAttackTargetsRiseEachStageAddsTimeAndTheScoreGoesToTheHighScores()
        {
            f.Run(() =>
            {
                f.Reset();
                f.Game.TransferToTimeAttack();
                f.Step(2.1);
                TimeAttackModeComponent mode = f.Shown<TimeAttackModeComponent>();
                // The targets go 100, 300 and 600 as cash reaches each one; setting cash directly
                // skips playing for coins.
                Assert.Equal(100, GameFixture.Get<int>(mode, "currTarget"));
                f.Step(10);
                mode.inv.coinCollector.cash = 100;
                f.Step();
                Assert.Equal(300, GameFixture.Get<int>(mode, "currTarget"));
                // Reaching the first target ten seconds in leaves between 169.5 and 170 seconds on
                // the clock.
                TimeSpan left = GameFixture.Get<TimeSpan>(mode, "timeLeft");
                Assert.InRange(left.TotalSeconds, 169.5, 170);
                mode.inv.coinCollector.cash = 300;
                f.Step();
                Assert.Equal(600, GameFixture.Get<int>(mode, "currTarget"));
                // The sum lands one second before time runs out if the second target added 90
                // seconds. The 0.1-second frames keep the overshoot small, and the panel must
                // start blinking only within that last second.
                f.Step(left.TotalSeconds + 90 - 1, 0.1);
                Assert.False(GameFixture.Get<InfoPanel>(mode, "timeLeftPanel").IsBlinking());
                f.Step(1.1);
                Assert.True(GameFixture.Get<InfoPanel>(mode, "timeLeftPanel").IsBlinking());
                f.Step(2 + 2 + 2.2);
                // The score handed to the high-score screen is the final cash of 300.
                Assert.Equal(300, f.Shown<HighScore>().score);
            });
        }

        /// <summary>
        /// Adds a visible, enabled table for the score, driven by the pad, without going through a
        /// game transfer.
        /// </summary>
        private HighScore Show(int score)
        {
            HighScore table = new HighScore(f.Game, f.Batch, f.Game.solsticeFont, f.Pad, score) { Enabled = true, Visible = true };
            f.Game.Components.Add(table);
            return table;
        }

        private static List<HighScoreEntry> Entries(HighScore table)
        {
            // Reads the private list held inside the table's entries field.
            return GameFixture.Get<List<HighScoreEntry>>(GameFixture.Get<HighScoreList>(table, "entries"), "list");
        }

        [Fact]
        public void APlacingScoreTakesThreeInitialsAndIsSavedInOrder()
        {
            f.Run(() =>
            {
                f.Reset();
                File.Delete("highscores.alc");
                HighScore first = Show(500);
                // 500 places in a fresh table, so the screen opens in ENTERING.
                Assert.Equal(HighScore.State.ENTERING, first.state);
                f.Press(p => p.Up = true);       // A wraps round to Z
                f.Press(p => p.Select = true);
                f.Press(p => p.Down = true);     // Z wraps round to A
                f.Press(p => p.Select = true);
                f.Press(p => p.Down = true);
                f.Press(p => p.Select = true);
                Assert.Equal(HighScore.State.DISPLAY, first.state);
                // Disabled so its Update no longer reacts to the presses meant for the next table.
                first.Enabled = false;

                HighScore second = Show(700);
                // Three plain selects keep the starting A for each initial.
                f.Press(p => p.Select = true);
                f.Press(p => p.Select = true);
                f.Press(p => p.Select = true);
                second.Enabled = false;

                List<HighScoreEntry> read = Entries(Show(0));
                // A zero score only reads back the saved file: ten entries, with 700 ahead of 500.
                Assert.Equal(10, read.Count);
                Assert.Equal(new[] { "AAA 700", "ZAB 500", "EAN 0" }, new[] { read[0].ToString(), read[1].ToString(), read[2].ToString() });
            });
        }

        [Fact]
        public void AScoreThatDoesNotPlaceIsOnlyShownThenTheSplashFollows()
        {
            f.Run(() =>
            {
                f.Reset();
                File.Delete("highscores.alc");
                // A zero does not place in a fresh table, so it opens in DISPLAY and gives way to
                // the splash after about five seconds plus the transition.
                HighScore table = Show(0);
                Assert.Equal(HighScore.State.DISPLAY, table.state);
                f.Step(5.1);
                f.Step(2.1);
                f.Shown<SplashComponent>();
            });
        }
    }
}
