/*
 * Sets the attached label to a tip taken from the "tip" table rows whose "show" column equals
 * Tip_Type. With type "1", a random row is shown with a "[TIP] " prefix. With any other type,
 * Start shows row 0 and ShowTip shows a random row.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;

public class tip_script : MonoBehaviour {
	
	public string Tip_Type;
	Dictionary< int,  Dictionary < string , string >> getTip = new Dictionary< int,  Dictionary<string,string>>();
	
	void Start () {
		getTip = OwlDataAssetManager.Instance.FindData("tip","show",Tip_Type);
		string getstr = string.Empty;
		if(Tip_Type == "1"){
			// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
			// An empty lookup result makes this line throw.
			getstr = "[TIP] "+getTip[Random.Range(0,getTip.Count)]["tip"];
		}else{
			getstr = getTip[0]["tip"];
		}
		GetComponent<UISysFontLabel>().Text = getstr;
	}

	private void ShowTip(){
		getTip = OwlDataAssetManager.Instance.FindData("tip","show",Tip_Type);
		string getstr = string.Empty;
		if(Tip_Type == "1"){
			getstr = "[TIP] "+getTip[Random.Range(0,getTip.Count)]["tip"];
		}else{
			getstr = getTip[Random.Range(0,getTip.Count)]["tip"];
		}
		GetComponent<UISysFontLabel>().Text = getstr;
	}
}
