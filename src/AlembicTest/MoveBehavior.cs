/*
 * Slides an item from one grid cell toward another at a speed scaled by elapsed time, then commits
 * the move in the inventory. Arrival is detected when the direction to the target flips sign on
 * either axis, which means the item has passed it. moveInto then places the item, the moved item's
 * behavior is unwound one step, and a blank fills the source cell. Moves that run past 500 ms are
 * logged but not stopped.
 */
using System;

using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class MoveBehavior : UpdateBehavior
    {
        private static float speed = 0.008f;
        private Vector2 toIndex;
        private Vector2 fromIndex;
        private Vector2 direction;
        private static int MAXIMUM_MOVE_TIME_MS = 500;
        private TimeSpan moveTime = TimeSpan.Zero;

        public MoveBehavior(Vector2 toIndex, Vector2 fromIndex, UpdateBehavior prev)
        {
            this.toIndex = new Vector2(toIndex.X, toIndex.Y);
            this.fromIndex = new Vector2(fromIndex.X, fromIndex.Y);
            // The direction is normalized so that speed alone sets the distance per millisecond:
            // 0.008 cells per ms, or about 0.13 cells in a 16.7 ms frame.
            this.direction = toIndex - fromIndex;
            this.direction.Normalize();
            AlembicGame.Log("starting a move in direction " + direction);
            this.previousBehavior = prev;
        }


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
            return "moving";
        }

        public override bool isMiracleble()
        {
            return false;
        }

        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, GameTime gameTime)
        {
            inventoryItem.position += (float)(gameTime.ElapsedGameTime.TotalMilliseconds * speed) * direction;
            Vector2 retry = toIndex - inventoryItem.position;
            retry.Normalize();
            // Comparing signs instead of distances catches overshoot. When moving right from X 2
            // to 3, once the position reaches 3.05 the vector to the target points left, its X
            // sign changes from 1 to -1, and the move completes.
            if (Math.Sign(retry.X) != Math.Sign(direction.X)
                   || Math.Sign(retry.Y) != Math.Sign(direction.Y))
            {
                inventoryItem.moveInto(inventory, toIndex);
                InventoryItem moved = inventory.GetItemAt(toIndex);
                // Restores the behavior that was active before this move, read from the item now
                // at toIndex, when one was recorded.
                if (moved.updateBehavior.previousBehavior != null)
                {
                    moved.updateBehavior = moved.updateBehavior.previousBehavior;
                }

                inventory.AddItemToMatrix(new BlankItem(inventory, (int)fromIndex.X, (int)fromIndex.Y), fromIndex);
            }
            if (moveTime > new TimeSpan(0, 0, 0, 0, MAXIMUM_MOVE_TIME_MS))
            {
                AlembicGame.Log("Move has timed out!!!");
            }
            moveTime += gameTime.ElapsedGameTime;
        }
    }
}
