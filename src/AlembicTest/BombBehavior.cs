/*
 * Runs a bomb's countdown: each update subtracts elapsed game time from lifeLeft, and after it
 * goes below zero the item's behaviour is swapped for an explosion. Falling is still handled by
 * the base behaviour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class BombBehavior : FallableBehavior
    {
        public System.TimeSpan lifeLeft = new TimeSpan(0,0,0,LIFE_TIME_S);
        public bool IsVibrating{
             get {
                // Despite its name, this is the fraction of life already used: 4 s left of 5 gives
                // 1 − 4000/5000 = 0.2.
                double percentLifeLeft = 1-lifeLeft.TotalMilliseconds/(LIFE_TIME_S*1000);
                for (int i = 0; i < vibratimes.Length; i++) {
                    // The first threshold above that fraction decides: 0.2 first falls below 0.27
                    // at index 3, which is odd, so the bomb vibrates; past 1.0 it always vibrates.
                    if (percentLifeLeft<vibratimes[i]) {
                        return i%2==1;
                    }
                }
                return true;
            }
        }
        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, GameTime gameTime) {
            // The swap happens only on the update after lifeLeft has passed zero, and
            // base.PerformUpdate still runs on that update.
            if (lifeLeft<TimeSpan.Zero) {
                inventoryItem.updateBehavior = new ExplodeBehavior();
            }
            else {
                lifeLeft-=gameTime.ElapsedGameTime;
            }
            base.PerformUpdate(inventoryItem, inventory, gameTime);
        }
        public BombBehavior() : base() {
        }
        public static int LIFE_TIME_S = 5;
        private static double[] vibratimes = new double[] {0, 0.07, 0.20, 0.27, 0.40, 0.47, 0.60, 0.67, 0.70, 0.77, 0.8, 1.0};
    }
}
