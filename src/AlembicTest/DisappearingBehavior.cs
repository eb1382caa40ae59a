/*
 * Makes an inventory item blink by flipping its alpha at a fixed interval while a lifetime counts
 * down. When the lifetime ends, it writes a BlankItem into the item's grid cell and spawns coins
 * worth the item's price times the combo. While it runs, the item reports that it cannot move,
 * cannot be moved into, cannot be shattered and is not stable.
 */
using System;
using Microsoft.Xna.Framework;
using AlembicTest;

namespace AlembicTest
{
    class DisappearingBehavior : UpdateBehavior
    {
        public static int TIME_UNTIL_DISAPPEAR_MS = 1000;

        public static int BLINK_TIME_MS = 100;

        private int combo;

        private GameTime gameTime;

        private TimeSpan lifeTime;
        
        private TimeSpan blinkTime = TimeSpan.Zero;

        public DisappearingBehavior(GameTime gameTime, int currentCombo)
        {
            this.gameTime = gameTime;
            this.combo = currentCombo;
            // The lifetime starts at TIME_UNTIL_DISAPPEAR_MS, so with the default of 1000 the item
            // lasts about one second of elapsed game time.
            lifeTime = new TimeSpan(0, 0, 0, 0, TIME_UNTIL_DISAPPEAR_MS);
        }

        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, GameTime gameTime)
        {

            if (this.lifeTime < TimeSpan.Zero)
            {
                inventory.AddItemToMatrix(new BlankItem(inventory,
                    (int)inventoryItem.position.X,
                    (int)inventoryItem.position.Y), inventoryItem.position);

                // The payout uses the combo captured at construction, not a later one: price 10
                // with combo 3 spawns 30 coins at the item's screen position.
                inventory.spawnCoins(inventoryItem.price * this.combo, inventory.convertCoords(inventoryItem.position));
            }
            else
            {
                if (this.blinkTime > new TimeSpan(0, 0, 0, 0, BLINK_TIME_MS))
                {
                    // 255 minus A flips between opaque and transparent when A is 0 or 255. Because
                    // the check is strictly greater than 100 ms, a toggle happens a frame after
                    // each 100 ms span.
                    inventoryItem.color.A = (byte)(255 - inventoryItem.color.A);
                    this.blinkTime = TimeSpan.Zero;
                }

                this.blinkTime += gameTime.ElapsedGameTime;

                this.lifeTime -= gameTime.ElapsedGameTime;
            }
        }

        public override bool canBeShattered()
        {
            return false;
        }

        public override bool IsStable()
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
            return "disappearing";
        }

        public override bool isMiracleble()
        {
            return true;
        }
    }
}
