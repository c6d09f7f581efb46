using UnityEngine;

/// <summary>
/// Only the constructor is here; this holds no logic.
/// </summary>
public class loadingscene : MonoBehaviour {
public loadingscene()
	{
		
	}
}
