/*
 * Behavior for an item that is breaking apart: it answers false to every capability query, and its
 * update queues a shatter animation at the item's converted coordinates, then puts a blank item
 * into the same matrix slot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class ShatterBehavior : UpdateBehavior
    {
        public override bool IsStable()
        {
            return false;
        }

        public override bool canBeShattered()
        {
            return false;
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
            return "shattering";
        }

        public override bool isMiracleble()
        {
            return false;
        }
        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, GameTime gameTime)
        {
            inventory.AddShatterAnimation(inventory.convertCoords(inventoryItem.position));
            Vector2 position = inventoryItem.position;
            // BlankItem takes integer coordinates, so X and Y are truncated, while the matrix slot
            // is still addressed by the original Vector2.
            inventory.AddItemToMatrix(new BlankItem(inventory, (int)position.X, (int)position.Y), position);
        }
    }
}
