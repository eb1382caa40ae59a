/*
 * Resting behavior for an inventory item that can fall. On each update it checks the cell directly
 * below; if that cell can be fallen into or already holds a falling item, it replaces the item's
 * behavior with a FallingBehavior built around this one. It reports itself stable and permits
 * shattering, being moved into, moving and miracles.
 */
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class FallableBehavior : UpdateBehavior
    {
        public override bool IsStable()
        {
            return true;
        }

        public override void PerformUpdate( InventoryItem inventoryItem, Inventory inventory, GameTime gameTime )
        {
            if (shouldStartFalling(inventoryItem, inventory))
            {
                inventoryItem.updateBehavior = new FallingBehavior(this);
            }
        }

        public bool shouldStartFalling(InventoryItem inventoryItem, Inventory inventory)
        {
            // Items in the bottom row never fall, which also keeps the lookup one row down inside
            // the grid.
            if (inventoryItem.position.Y < inventory.noOfRows - 1)
            {
                InventoryItem item = inventory.GetItemAt(inventoryItem.position + new Vector2(0, 1));
                if (item.canbeFallenInto() || item.updateBehavior is FallingBehavior)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool canBeShattered()
        {
            return true;
        }

        public override bool canBeMovedInto()
        {
            return true;
        }

        public override bool canMove()
        {
            return true;
        }

        public override bool isMiracleble()
        {
            return true;
        }

        public override string ToString()
        {
            return "fallable";
        }
    }
}
