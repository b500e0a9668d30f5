/// <summary>
/// Kind of a BKEventParameter's event.
/// </summary>
internal enum BKEventType
{
}
