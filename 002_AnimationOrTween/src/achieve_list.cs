using UnityEngine;

/// <summary>
/// One row of the achievements window: its achievement id and state (0 locked, 1 claimable, 2 claimed).
/// </summary>
public class achieve_list : MonoBehaviour {
	public string achieveId;
	public int state;
}
