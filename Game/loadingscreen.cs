using UnityEngine;

/// <summary>
/// Only the constructor is here; this holds no logic.
/// </summary>
public class loadingscreen : MonoBehaviour {
public loadingscreen()
	{
		
	}
}
