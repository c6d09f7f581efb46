/// <summary>
/// Category of a cool-time change (item id or expire time); 0 matches neither.
/// </summary>
public enum ChangeCoolTimeKeyCategoryType {
	ITEM_ID = 1,
	EXPIRE_TIME = 2,
}
