/// <summary>
/// Master IDs of ItemData rows that the code names.
/// </summary>
public enum ItemTableID
{
	Extract = 117,	// the item that ExtractedItem makes
}
