/*
 * Factory for new grid items, given a cell's coordinates and the owning inventory.
 */
namespace AlembicTest
{
    abstract class ItemEmitter
    {
        public abstract InventoryItem CreateItem(int x, int y, Inventory invRef);
    }
}
