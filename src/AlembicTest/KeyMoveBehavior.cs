/*
 * Move rule for keys: only blank cells and locks accept a key.
 */
namespace AlembicTest
{
    class KeyMoveBehavior : MoveOrMixBehavior
    {
        internal override bool canMoveInto(InventoryItem inventoryItem)
        {
            return inventoryItem is BlankItem || inventoryItem is Lock;
        }
    }
}
