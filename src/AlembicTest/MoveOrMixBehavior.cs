/*
 * Finishes a player move: moving into a blank relocates the item and may start it falling, while
 * moving onto anything else hands both items to the inventory's combiner at the destination cell.
 * Movement is unlocked afterwards in either case.
 */
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class MoveOrMixBehavior : MoveIntoBehavior
    {
        public override void performMoveInto(Inventory inventory, InventoryItem movedItem, InventoryItem destinationItem)
        {
            AlembicGame.Log("Completing move of " + movedItem + " to " + destinationItem);
            if (destinationItem is BlankItem)
            {
                moveIntoBlank(inventory, movedItem, destinationItem);

                // A fresh FallableBehavior decides whether the moved item should now fall; if so,
                // its current behavior is wrapped in FallingBehavior.
                FallableBehavior behavior = new FallableBehavior();
                if (behavior.shouldStartFalling(movedItem, inventory))
                {
                    movedItem.updateBehavior = new FallingBehavior(movedItem.updateBehavior);
                }
            }
            else
            {
                AlembicGame.Log("destination = " + destinationItem.position);
                inventory.combiner.combine(inventory, movedItem, destinationItem, new Vector2(destinationItem.position.X, destinationItem.position.Y));
            }

            inventory.unlockMoving();
        }

        virtual protected void moveIntoBlank(Inventory inventory, InventoryItem movedItem, InventoryItem destinationItem)
        {
            movedItem.position = new Vector2((int)destinationItem.position.X, (int)destinationItem.position.Y);
            inventory.AddItemToMatrix(movedItem, destinationItem.position);

            // The row bound check comes first, so on the bottom row (Y equal to noOfRows - 1) no
            // cell below the grid is looked up.
            if (destinationItem.position.Y < inventory.noOfRows - 1 && inventory.GetItemAt(destinationItem.position + new Vector2(0, 1)).canbeFallenInto())
            {
                movedItem.updateBehavior = new FallingBehavior(movedItem.updateBehavior.previousBehavior);
            }
        }

        internal override bool canMoveInto(InventoryItem inventoryItem)
        {
            // KeyMoveBehavior overrides this to allow only blanks and locks.
            return inventoryItem is Potion || inventoryItem is BlankItem || inventoryItem is Stone;
        }

    }
}
