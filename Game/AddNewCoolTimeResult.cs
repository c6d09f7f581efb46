/// <summary>
/// Answer of ajax_AddNewCoolTime.aspx. money and star are the amounts charged; endtime is in seconds.
/// </summary>
public struct AddNewCoolTimeResult
{
	public bool is_success;
	public int id;
	public int item_id;
	public int endtime;
	public int money;
	public int star;
}
