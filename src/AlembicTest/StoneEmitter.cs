/*
 * Creates a Stone at the given cell, using the stone color and the inventory's "items" sprite map.
 */
using AlembicTest;

namespace AlembicTest
{
    class StoneEmitter : ItemEmitter
    {
        public override InventoryItem CreateItem(int x, int y, Inventory invRef)
        {
            return new Stone(invRef, ItemCombiner.COLOR_STONE, invRef.spriteDict["items"], x, y);
        }
    }
}
