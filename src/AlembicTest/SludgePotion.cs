/*
 * A potion drawn from cell row 2 of the potion sprite. Its clone takes ItemCombiner.COLOR_SLUDGE
 * as its colour instead of the current color field.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    class SludgePotion : Potion {

        public SludgePotion(Inventory invRef,
            Color color,
            MySpriteMap potionSprite,
            int x,
            int y)
            : base(invRef, color, potionSprite, x, y)
        {
            this.spriteToUse = new Rectangle(0, 2*potionSprite.sprite_height,
                                        potionSprite.sprite_width, 
                                        potionSprite.sprite_height);
        }
        internal override Potion clone()
        {
            return new SludgePotion(invRef, ItemCombiner.COLOR_SLUDGE, potionSprite,
                (int) position.X, (int) this.position.Y);
        }
    }
}
