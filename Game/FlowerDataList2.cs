using System.Collections.Generic;

/// <summary>
/// Answer of ajax_GetFlowerList.aspx: the growing flower of each pot. Times are in seconds.
/// </summary>
public struct FlowerDataList2
{
	public class FlowerData
	{
		public long pod_key;
		public int podid;
		public int mandrakeid;
		public int rare;
		public int seedtype;
		public int endtime_scalar;
		public int endtime_scalar_origin;
		public int resttime;
	}

	public List<FlowerData> flowerDatas;
}
