/*
 * Move-or-mix behavior that lets an item move only into blank cells.
 */
namespace AlembicTest
{
    class CanMoveToBlankBehavior : MoveOrMixBehavior
    {
        internal override bool canMoveInto(InventoryItem inventoryItem)
        {
            return inventoryItem is BlankItem;
        }
    }
}
