using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    class Lock : OtherItem {

        public Lock(Inventory invRef,
                    Color color,
                    MySpriteMap mySpriteMap,
                    int x,
                    int y)
            : base(invRef, new FallableBehavior(), new NotMovingBehavior(), x, y,
                   new Rectangle(0, 17 * mySpriteMap.sprite_height, 
                        mySpriteMap.sprite_width, mySpriteMap.sprite_height), 
                   "Lock")
        {
            this.sprite = mySpriteMap.Clone();
            ColorTools.MapColor(this.sprite, Color.Blue, Color.DarkGoldenrod);
            ColorTools.MapColor(this.sprite, Color.Red, Color.Gold);
        }

        public override bool canbeFallenInto() {
            return false;
        }
        public override bool canBeShattered() {
            return false;
        }
    }
}
