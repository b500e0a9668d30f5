/*
 * Holds one slot's index, with an owner and weight that start as none and zero.
 */
namespace GameCore
{
    using UnityEngine;

    internal class SlotEntry
    {
        internal int Slot;
        internal SlotOwner Owner;
        internal float Weight;

        internal SlotEntry(int slot)
        {
            this.Slot = slot;
            this.Owner = SlotOwner.none;
            this.Weight = 0f;
        }
    }
}
