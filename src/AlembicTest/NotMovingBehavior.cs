using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest {
    class NotMovingBehavior : MoveIntoBehavior{

        public NotMovingBehavior()
            : base() {
        }
        public override void performMoveInto(Inventory inventory,
            InventoryItem inventoryItem1,
            InventoryItem inventoryItem2) {
        }
        internal override bool canMoveInto(InventoryItem inventoryItem) {
            return false;
        }
    }
}
