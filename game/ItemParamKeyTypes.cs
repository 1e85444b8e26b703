/// <summary>
/// Parameter keys read by name; each value is the key of the same label in ItemData's ParamName.
/// </summary>
public enum ItemParamKeyTypes
{
	Arms = ItemData.TWOHAND,		// 盾装備不可
	TakeMoney = ItemData.GOLDRATE,	// 取得金額アップ
	TakeJunk = 33,	// シャード取得数アップ
}
