using UnityEngine;

/// <summary>
/// Closes the alert by destroying its own GameObject.
/// </summary>
public class alertWin : MonoBehaviour {
public alertWin()
	{
		
	}
	private void CloseWin()
	{
		Destroy(gameObject);
	}
}
