using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    class SludgePotion : Potion {

        public SludgePotion(Inventory invRef,
            Color color,
            MySpriteMap blueitems,
            int p,
            int p_2)
            : base(invRef, color, blueitems, p, p_2)
        {
            this.spriteToUse = new Rectangle(0, 2*blueitems.sprite_height,
                                        blueitems.sprite_width, 
                                        blueitems.sprite_height);
        }
        internal override Potion clone()
        {
            return new SludgePotion(invRef, ItemCombiner.COLOR_SLUDGE, potionSprite,
                (int) position.X, (int) this.position.Y);
        }
    }
}
