/*
 * Fills a group's name panel. It shows the group title and a numbered label, which is text 132
 * with "/c" replaced by the group id. It also fills three slot labels from the columns mandrake1
 * to mandrake3, and their text and colour depend on whether each character has a book entry of
 * type 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class house_mandrakename : MonoBehaviour
{
	public GameObject	gno;
	public GameObject	title;
	
	public void ShowMandrakeName(string loadGroup)
	{
		Dictionary<string, string>	LoadGroupData = new Dictionary<string, string>();

		
		LoadGroupData = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("mandrakeGroup" , loadGroup);
		
		title.GetComponent<UISysFontLabel>().Text = LoadGroupData["title"];
		gno.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(132).Replace("/c", LoadGroupData["id"]);
		
		GameObject mName = null;
		string pass_name = string.Empty;
		
		for(int i = 1; i <= 3 ; i++)
		{
			pass_name = LoadGroupData["mandrake" + i.ToString()];
			mName = transform.FindChild("event_name_" + i.ToString()).gameObject;

			// A "null" slot is hidden.
			if (pass_name == "null")
			{
				mName.GetComponent<UISysFontLabel>().Text = pass_name;
				transform.FindChild("event_name_" + i.ToString()).gameObject.SetActiveRecursively(false);
			}
			else
			{
				Dictionary<string, string> LoadMonsterData = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("mandrakeList",Memory.Instance.mdataKey[pass_name].ToString());
				string	chr_name = LoadMonsterData["character_name"];
				// The attribute column holds a text id, which is turned into text here.
				string	attribute = msystem.TextLoad(Convert.ToInt32(LoadMonsterData["attribute"]));
				string 	no = LoadMonsterData["no"];
				
				// A found character shows its name in darker grey (0.6). An unfound one shows its
				// attribute text and number in lighter grey (0.8); for example, attribute text "X"
				// and no "12" give "X no.12".
				if (msystem.LoadBookData(0, Memory.Instance.mdataKey[pass_name]) > 0)
				{
					mName.GetComponent<UISysFontLabel>().Text = chr_name;
					mName.GetComponent<UISysFontLabel>().color = new Color(0.6f, 0.6f, 0.6f);
				}
				else
				{
					mName.GetComponent<UISysFontLabel>().Text = attribute + " no." + no;
					mName.GetComponent<UISysFontLabel>().color = new Color(0.80f, 0.80f, 0.80f);
				}
			}
		}
	}
}
