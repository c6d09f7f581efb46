/// <summary>
/// Answer of ajax_GainHeartForCoolTime.aspx: the hearts gained.
/// </summary>
public struct GainHeartForCoolTimeResult
{
	public bool is_success;
	public int gain_heart;
}
