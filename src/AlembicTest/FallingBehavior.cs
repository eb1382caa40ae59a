/*
 * Moves a grid item down one row at a time at a fixed quarter-row per update, without regard to
 * elapsed time, and hands control back to the behavior it replaced once the item lands. Each time
 * the item crosses into a new row, the inventory matrix is updated: a blank fills the old cell and
 * the item is placed in the new one. The item lands on the bottom row, or when the cell below can
 * neither be fallen into nor is itself falling.
 */
using System;

using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class FallingBehavior : UpdateBehavior
    {
        private double speed = 0.25;

        public FallingBehavior(UpdateBehavior prev)
        {
            this.previousBehavior = prev;
        }


        public override bool IsStable()
        {
            return false;
        }

        public override bool canBeShattered()
        {
            return true;
        }

        public override bool canBeMovedInto()
        {
            return false;
        }

        public override bool canMove()
        {
            return false;
        }

        public override string ToString()
        {
            return "falling";
        }

        public override bool isMiracleble()
        {
            return true;
        }

        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, GameTime gameTime)
        {
            double distanceMoved = speed;


            int newRow = (int)Math.Floor(inventoryItem.position.Y + distanceMoved);
            // This is true only on the update that crosses a row boundary. With speed 0.25, a Y of
            // 2.75 gives newRow 3, which equals 2 + 1, so the matrix is updated; at a Y of 2.5
            // newRow is still 2 and only the position advances.
            if (newRow == (int)Math.Floor(inventoryItem.position.Y) + 1)
            {
                Vector2 nextloc = new Vector2((int)inventoryItem.position.X, newRow);
                Vector2 loc = new Vector2((int)inventoryItem.position.X, (int)Math.Floor(inventoryItem.position.Y));
                inventory.AddItemToMatrix(new BlankItem(inventory,
                                                        (int)inventoryItem.position.X,
                                                        (int)Math.Floor(inventoryItem.position.Y)),
                                          loc);
                inventory.AddItemToMatrix(inventoryItem, nextloc);
                if (newRow == inventory.noOfRows - 1)
                {
                    //at the bottom
                    inventoryItem.updateBehavior = previousBehavior;
                    inventoryItem.position = new Vector2((int)inventoryItem.position.X, newRow);
                }
                else
                {
                    InventoryItem under = inventory.GetItemAt(new Vector2(inventoryItem.position.X, newRow + 1));
                    // An item below that is itself falling counts as open space, so a stack of
                    // falling items keeps moving together instead of each one stopping on the
                    // next.
                    if (under.canbeFallenInto() || (under.updateBehavior is FallingBehavior))
                    {
                        inventoryItem.position.Y += (float)distanceMoved;
                    }
                    else
                    {
                        //given them chance to give up mid way
                        inventoryItem.updateBehavior = previousBehavior;
                        // Snapping to the whole row keeps the position in line with the matrix
                        // cell the item was just placed in.
                        inventoryItem.position = new Vector2((int)inventoryItem.position.X, newRow);
                    }
                }
            }
            else
            {
                inventoryItem.position.Y += (float)distanceMoved;
            }
        }
    }
}
