/*
 * In Start, turns the shine effect off when the setting table's weather_shine value is "0", and
 * leaves on only the weather effect matching weather_setting.
 */
using UnityEngine;

public class main_weather : MonoBehaviour
{

	public GameObject shine_fx;
	public GameObject[] weather_fx	=	new GameObject[0];
	// Use this for initialization
	void Start () {
		if(OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "weather_shine")[0]["value"]=="0") {
			shine_fx.SetActiveRecursively(false);
		} else {
			shine_fx.SetActiveRecursively(true);
		}
		
		// Counting starts at 1, so a weather_setting of "2" leaves only weather_fx[1] active.
		for(int i=1; i<=weather_fx.GetLength(0); i++) {
			weather_fx[i-1].SetActiveRecursively(false);
			if(OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("setting", "name", "weather_setting")[0]["value"]==i.ToString()) {
				weather_fx[i-1].SetActiveRecursively(true);
			}
		}
	}
}
