/*
 * For about 300 ms of game time, cycles an item's color through MiraclePotion's color array, then
 * adds the stored potion to the inventory at the item's position. While the behavior is active,
 * the item cannot move or be moved into, can be shattered, and is neither stable nor eligible for
 * a miracle.
 */
using System;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class MiraclingBehavior : UpdateBehavior
    {
        private Potion newPotion;
        private TimeSpan lifeTime = new TimeSpan(0,0,0,0,300);

        public MiraclingBehavior( Potion newPotion )
        {
            this.newPotion = newPotion;
        }

        public override void PerformUpdate(InventoryItem item, Inventory inventory, GameTime gameTime)
        {
            // The swap waits until the lifetime is below zero, not just at zero, so it lands on
            // the update after the time runs out.
            if (lifeTime < TimeSpan.Zero)
            {                
                newPotion.position = new Vector2( item.position.X, item.position.Y );
                inventory.AddItem(newPotion, new Vector2(item.position.X, item.position.Y));
            }
            else
            {
                // The color index steps once every COLOR_FLUX_PERIOD_MS of remaining lifetime and
                // wraps by modulo, so any lifetime maps to a valid array entry.
                item.color = MiraclePotion.COLOR_ARR[(int)Math.Floor(lifeTime.TotalMilliseconds / MiraclePotion.COLOR_FLUX_PERIOD_MS) % MiraclePotion.COLOR_ARR.Length];
                lifeTime -= gameTime.ElapsedGameTime;
            }
        }

        public override bool canBeMovedInto()
        {
            return false;
        }

        public override bool canBeShattered()
        {
            return true;
        }

        public override bool canMove()
        {
            return false;
        }

        public override bool isMiracleble()
        {
            return false;
        }

        public override bool IsStable()
        {
            return false;
        }

        public override string ToString()
        {
            return "miracling";
        }
    }
}
