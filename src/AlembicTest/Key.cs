/*
 * A grid item that can fall but cannot be fallen into or shattered, drawn from frame 7 of its
 * sprite sheet and recolored in gold tones.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class Key : OtherItem
    {
        public Key(Inventory invRef, Color color, MySpriteMap sprite, int x, int y)
            : base(invRef, new FallableBehavior(), new KeyMoveBehavior(), x, y,
            new Rectangle(0, 7 * sprite.sprite_height, sprite.sprite_width, sprite.sprite_height), "Key")
        {
            // MapColor is applied to the clone rather than to the map passed in, turning blue into
            // dark goldenrod and red into gold.
            this.sprite = sprite.Clone();
            ColorTools.MapColor(this.sprite,Color.Blue,Color.DarkGoldenrod);
            ColorTools.MapColor(this.sprite, Color.Red, Color.Gold);

        }

        public override bool canbeFallenInto()
        {
            return false;
        }

        public override bool canBeShattered()
        {
            return false;
        }
    }
}
