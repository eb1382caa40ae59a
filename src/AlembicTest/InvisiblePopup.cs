/*
 * A zero-size popup whose Draw renders nothing, not even the base panel.
 */
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest {
    internal class InvisiblePopup : PopupPanel {

        public InvisiblePopup(AlembicGame gameRef) : base(0, 0, gameRef) {

        }

        public override void Draw(SpriteBatch sb) {

        }
    }
}
