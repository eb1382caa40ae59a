/*
 * Base for every grid cell of the inventory. It holds the cell position, color, price and a
 * reference to the owning inventory, and hands per-frame updates and move-into requests to
 * swappable behavior objects. Update runs the current update behavior and then records the total
 * game time. moveInto looks up the target cell and lets the move-into behavior act on both items.
 */
using System;
using Microsoft.Xna.Framework;
using AlembicTest;

namespace AlembicTest
{
    abstract class InventoryItem 
    {

        public UpdateBehavior updateBehavior { get { return uBehavior; } set { uBehavior = value; } }
        private UpdateBehavior uBehavior;
        protected TimeSpan lastUpdatedAt = TimeSpan.Zero;
        public MoveIntoBehavior moveIntoBehavior;
        public Vector2 position;
        public Inventory invRef;
        public Color color;
        public int price;
        public InventoryItem(Inventory invRef, UpdateBehavior updateBehavior, MoveIntoBehavior moveIntoBehavior, float x, float y)
        {

            this.updateBehavior = updateBehavior;
            this.moveIntoBehavior = moveIntoBehavior;
            position = new Vector2(x, y);
            this.invRef = invRef;
        }



        internal void Update(GameTime gameTime)
        {
            updateBehavior.PerformUpdate(this, invRef, gameTime);

            // This is recorded after the behavior runs, so during PerformUpdate lastUpdatedAt
            // still holds the time of the previous update.
            lastUpdatedAt = gameTime.TotalGameTime;

        }

        internal void moveInto(Inventory inventory, Vector2 toIndex)
        {
            moveIntoBehavior.performMoveInto(inventory, this, inventory.GetItemAt(toIndex));
        }


        public  abstract void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch);

        public  abstract override string ToString();

        public abstract bool canBeShattered();

        public abstract bool canbeFallenInto();

        internal bool canMoveInto(InventoryItem inventoryItem)
        {
            return moveIntoBehavior.canMoveInto(inventoryItem);
        }
    }
}
