/*
 * An update behavior for items that stay put. PerformUpdate does nothing and IsStable is true, and
 * it allows shattering, moving into it and miracle effects, while canMove returns false.
 */
namespace AlembicTest {
    internal class ImmobileBehavior : UpdateBehavior {
        public override void PerformUpdate(InventoryItem inventoryItem, Inventory inventory, Microsoft.Xna.Framework.GameTime gameTime) {
        }

        public override bool IsStable() {
            return true;
        }


        public override bool canBeShattered() {
            return true;
        }

        public override bool canBeMovedInto() {
            return true;
        }

        public override bool canMove() {
            return false;
        }

        public override bool isMiracleble() {
            return true;
        }


        public override string ToString() {
            return "immobile";
        }

    }
}
