/*
 * A move-into behaviour that refuses every move: canMoveInto returns false and performMoveInto
 * does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest {
    class NotMovingBehavior : MoveIntoBehavior{

        public NotMovingBehavior()
            : base() {
        }
        public override void performMoveInto(Inventory inventory,
            InventoryItem movedItem,
            InventoryItem destinationItem) {
        }
        internal override bool canMoveInto(InventoryItem inventoryItem) {
            return false;
        }
    }
}
