/*
 * A falling stone item that can move into blank cells and is drawn from sprite row 8 of the given
 * map. It recolors its own clone of the sprite to grays, can be shattered, and cannot be fallen
 * into.
 */
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class Stone : OtherItem
    {
        public Stone(Inventory invRef, Color color, MySpriteMap sprite, int x, int y)
            : base(invRef, new FallableBehavior(), new CanMoveToBlankBehavior(), x, y, new Rectangle(0, 8 * sprite.sprite_height, sprite.sprite_width, sprite.sprite_height),
                    "Stone")
        {            
            this.sprite = sprite.Clone();
            ColorTools.MapColor(this.sprite, Color.Red, Color.LightGray);
            ColorTools.MapColor(this.sprite, Color.Blue, Color.Gray);
        }

        public override bool canbeFallenInto()
        {
            return false;
        }

        public override bool canBeShattered()
        {
            return true;
        }
    }
}
