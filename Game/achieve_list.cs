using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

/// <summary>
/// One row of the achievements window: its achievement id and state (0 locked, 1 claimable, 2 claimed).
/// </summary>
public class achieve_list : MonoBehaviour {
	public string achieveId;
	public int state;

	/// <summary>The row's reward button: a claimable row claims its reward through the window (achieve_main.GetAchieveReward), marked by its save_id tutorial.</summary>
	void GetReward()
	{
		if (state != 1) return;
		Dictionary<string, string> row = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("achieve", achieveId);
		transform.root.GetComponent<achieve_main>().GetAchieveReward(row["item_type"], row["item_count"].ToInt(), row["item_id"].ToInt(), row["save_id"].ToInt());
	}
}
