/*
 * Detonates the item that carries it. On update it queues an explosion animation at the item's
 * screen coordinates, puts a new blank in the item's grid cell, and then acts on each adjacent
 * item. A neighbouring bomb that still has BombBehavior is switched to this behavior, so it
 * detonates in turn when it is updated. Any other neighbour that, along with its behavior, allows
 * shattering is switched to ShatterBehavior and counted in the inventory stats.
 */
namespace AlembicTest
{
    class ExplodeBehavior:UpdateBehavior
    {
    
        public override bool IsStable()
        {
            return false;
        }

        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, Microsoft.Xna.Framework.GameTime gameTime)
        {
            inventory.AddExplosionAnimation(inventory.convertCoords(inventoryItem.position));

            Microsoft.Xna.Framework.Vector2 explodedPosition = inventoryItem.position;
            BlankItem blank = new BlankItem(inventory, (int)explodedPosition.X, (int)explodedPosition.Y);
            inventory.AddItemToMatrix(blank, explodedPosition);

            foreach (InventoryItem item in inventory.GetAllAdjacent(explodedPosition))
            {
                //Check for chain bombing
                if (item is BombPotion && item.updateBehavior is BombBehavior)
                {
                    AlembicGame.Log("bomb detonating another bomb!");
                    item.updateBehavior = new ExplodeBehavior();
                }
                else if (item.canBeShattered() && item.updateBehavior.canBeShattered())
                {
                    // Every bomb shatter counts here; stones and sludge potions also bump their
                    // own counters.
                    inventory.stat.itemsShatteredByBomb++;
                    if (item is Stone)
                    {
                        inventory.stat.stonesShattered++;
                    }
                    else if (item is SludgePotion)
                    {
                        inventory.stat.sludgeShatterdByBomb++;
                    }

                    item.updateBehavior = new ShatterBehavior();
                }
            }
        }

        /// <summary>
        /// An exploding item can't be shattered, moved into, moved, or counted by isMiracleble.
        /// </summary>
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

        public override bool isMiracleble()
        {
            return false;
        }
        public override string ToString()
        {
            return "exploding";
        }
    }
}
