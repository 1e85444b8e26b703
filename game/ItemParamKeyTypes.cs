/// <summary>
/// Parameter keys read by name; each value is the key of the same label in ItemData's ParamName.
/// </summary>
public enum ItemParamKeyTypes
{
	Arms = 11,		// 盾装備不可 (ItemData.TWOHAND)
	TakeMoney = 32,	// 取得金額アップ
	TakeJunk = 33,	// シャード取得数アップ
}
