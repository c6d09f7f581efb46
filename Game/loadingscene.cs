using UnityEngine;

/// <summary>
/// This holds no logic.
/// </summary>
public class loadingscene : MonoBehaviour {
}
