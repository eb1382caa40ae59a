/*
 * A behavior that freezes an inventory item: every capability query answers false and each update
 * does nothing, while the behavior it replaced is kept in previousBehavior.
 */
namespace AlembicTest
{
    class LockedBehavior : UpdateBehavior
    {
        public LockedBehavior(UpdateBehavior prev)
        {
            // Stored so the earlier behavior stays reachable, though nothing in this class reads
            // it back.
            previousBehavior = prev;
        }

        public override bool canBeMovedInto()
        {
            return false;
        }

        public override bool canMove()
        {
            return false;
        }

        public override bool IsStable()
        {
            return false;
        }

        public override bool canBeShattered()
        {
            return false;
        }

        public override bool isMiracleble()
        {
            return false;
        }
        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, Microsoft.Xna.Framework.GameTime gameTime)
        {
            return;
        }

        public override string ToString()
        {
            return "locked";
        }
    }
}
