/*
 * A potion drawn from the second frame row of its sheet and priced 1. Its clone is a new
 * SecondaryPotion with the same inventory, colour, sheet and cell.
 */
namespace AlembicTest {
    using Microsoft.Xna.Framework;

    class SecondaryPotion : Potion {
        public SecondaryPotion(Inventory invRef, Color color, MySpriteMap potionSprite, int x, int y)
            : base(invRef, color, potionSprite, x, y) {
            spriteToUse=new Rectangle(0,potionSprite.sprite_height,potionSprite.sprite_width,potionSprite.sprite_height);
            price = 1;
        }
        internal override Potion clone() {
            return new SecondaryPotion(invRef, color, potionSprite, (int)position.X, (int)position.Y);
        }
    }
}
