namespace GameCore
{
    /// <summary>
    /// Who holds a slot of a SlotEntry
    /// </summary>
    internal enum SlotOwner
    {
        /// <summary>
        /// The only owner defined: a slot held by nobody.
        /// </summary>
        none
    }
}
