/*
 * Checks the credits screen twice on the shared game. Left alone, it must give way within 60 to
 * 120 seconds of game time. Cut short by a select press, it must give way at once. Both runs end
 * with the splash screen shown.
 */
using AlembicTest;
using Xunit;

namespace Alembic.Tests
{
    [Collection("game")]
    public class CreditsTests
    {
        private readonly GameFixture f;
        public CreditsTests(GameFixture f) { this.f = f; }

        [Fact]
        public void CreditsRollToTheSplashByThemselvesOrAtOnceOnSelect()
        {
            f.Run(() =>
            {
                f.Reset();
                f.Game.TransferToCredits(new MyDrawableGameComponent(f.Game));
                f.Step(2.1);
                CreditsComponent credits = f.Shown<CreditsComponent>();
                int seconds = 0;
                // The 200-second cap stops the loop if the credits never disable, so the InRange
                // assert fails instead of the test hanging.
                while (credits.Enabled && seconds < 200)
                {
                    f.Step(1);
                    seconds++;
                }
                Assert.InRange(seconds, 60, 120);
                f.Step(2.1);
                f.Shown<SplashComponent>();

                f.Reset();
                f.Game.TransferToCredits(new MyDrawableGameComponent(f.Game));
                f.Step(2.1);
                f.Shown<CreditsComponent>();
                f.Press(p => p.Select = true);
                f.Step(2.1);
                f.Shown<SplashComponent>();
            });
        }
    }
}
