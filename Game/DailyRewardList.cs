/*
 * Holds a list of daily reward entries with an integer result code and a version string; Result
 * maps two codes onto GlobalConsts.ErrorNumber values.
 */
using System.Collections.Generic;
public struct DailyRewardList
{
	public class DailyReward
	{
		public short day;
		public int item_id;
		public short item_type;
		public int item_count;
	}
	public enum Result{
		Success = (int)GlobalConsts.ErrorNumber.Success,
		DAILYREWARD_SAME_VERSION = (int)GlobalConsts.ErrorNumber.DAILYREWARD_SAME_VERSION
	}
	
	public List<DailyReward> rewardList;
	public int result;
	public string version;
}
