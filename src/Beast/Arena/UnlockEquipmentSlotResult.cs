/*
 * Pairs an item id with an item amount; both fields default to 0.
 */
namespace Beast.Arena
{

    public struct UnlockEquipmentSlotResult
    {
        public int itemId;
        public int itemAmount;
    }
}
