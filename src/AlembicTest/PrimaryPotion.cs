/*
 * A basic potion that uses the first cell of the potion sprite and costs 1; clone returns a new
 * PrimaryPotion with the same colour, sprite and grid position.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class PrimaryPotion : Potion
    {

        public PrimaryPotion(Inventory invRef,
            Color color,
            MySpriteMap potionSprite,
            int x,
            int y)
            : base(invRef, color, potionSprite, x, y)
        {
            // Cell row 0 of the potion sprite.
            this.spriteToUse = new Rectangle(
                0,
                0,
                potionSprite.sprite_width,
                potionSprite.sprite_height);
            this.price = 1;
        }

        internal override Potion clone()
        {
            return new PrimaryPotion(invRef, color, potionSprite,
                (int)this.position.X, (int)this.position.Y);
        }
    }
}
