/// <summary>
/// Holds one wild flower slot's gauge, bonus, timing and acquired values, and the State enum gives
/// names to the values 0 to 3 for the short state field.
/// </summary>
public class WildFlower
{
	public enum State {
		Disable = 0,
		Empty = 1,			
		Exist = 2,		
		RequestedHelping = 3,		
	}
	public long wild_flower_key;
	public int seed_id;
	public short slot;
	public short need_min_gauge;
	public short bonus_from_mandrake;
	public short bonus_from_illust;
	public short current_gauge;
	public short max_gauge;
	public int expire;
	public int next_start;
	public short state;
	public int acquired_mandrake_id;
	public int acquired_rare;
}
