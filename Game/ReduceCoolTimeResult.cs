/// <summary>
/// Answer of ajax_ReduceCoolTime.aspx. money and star are the amounts charged.
/// </summary>
public struct ReduceCoolTimeResult
{
	public bool is_success;
	public int id;
	public int item_id;
	public int money;
	public int star;
}
