/// <summary>
/// Answer of ajax_ChangeCoolTimeInfo_v2.aspx. money and star are the amounts charged; endtime is in seconds.
/// </summary>
public struct ChangeCoolTimeInfoResult
{
	public bool is_success;
	public int id;
	public int item_id;
	public int endtime;
	public int money;
	public int star;
}
