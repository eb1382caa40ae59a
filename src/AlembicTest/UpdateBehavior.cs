/*
 * Strategy for an item's per-frame update, plus flags saying whether the item may move, be moved
 * into or be shattered, whether it counts as stable, and whether isMiracleble holds.
 */
using Microsoft.Xna.Framework;
using AlembicTest;

namespace AlembicTest
{
    abstract class UpdateBehavior
    {
        public UpdateBehavior previousBehavior;
        public abstract void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, GameTime gameTime);



        public abstract bool IsStable();

        public abstract bool canBeShattered();

        public abstract bool canMove();

        public abstract bool canBeMovedInto();

        public abstract override string ToString();

        public abstract bool isMiracleble();
    }
}
