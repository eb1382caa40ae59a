/*
 * Declares how one grid item checks whether it can move into another item's cell and how it
 * performs that move.
 */
namespace AlembicTest
{
    abstract class MoveIntoBehavior
    {
        public abstract void performMoveInto(Inventory inventory, InventoryItem movedItem, InventoryItem destinationItem);
        internal abstract bool canMoveInto(InventoryItem inventoryItem);
    }
}
