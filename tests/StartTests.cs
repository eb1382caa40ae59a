using AlembicTest;
using Xunit;

namespace Alembic.Tests
{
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
                Assert.Equal(38, f.Game.SpriteDict.Count);
                Assert.Equal(2, f.Game.FontDict.Count);
                Assert.Equal(11, f.Game.SoundDict.Count);
                Assert.Equal(6, f.Game.SongDict.Count);
                Assert.IsType<tempStartScreen>(Assert.Single(f.FirstShown));
            });
        }
    }
}
