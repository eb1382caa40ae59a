/*
 * Empty cell of the inventory grid: items can fall into it, bombs cannot shatter it, and it draws
 * nothing, so the background shows through.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class BlankItem : InventoryItem
    {
        private Inventory inventory;

        public BlankItem(Inventory inventory, int x, int y)
            : base(inventory, new ImmobileBehavior(), new NotMovingBehavior(), x, y)
        {
            this.inventory = inventory;
        }

        public override bool canbeFallenInto()
        {
            return true;
        }

        public override bool canBeShattered()
        {
            return false;
        }

        /// <summary>
        /// Text for log messages, giving the grid position and current update behavior.
        /// </summary>
        public override string ToString()
        {
            return "blank at " + position + " with behavior " + updateBehavior;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
        }
    }
}
