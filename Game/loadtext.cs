/*
 * At Start, fills this object's label with text textID. Only the first set flag is used, checked
 * as tk2dtext, nGUItext, then nGUISysFont.
 */
using UnityEngine;

public class loadtext : MonoBehaviour {
	public bool tk2dtext;
	public bool nGUItext;
	public bool nGUISysFont;
	public int textID;
	void Start () {
		if(tk2dtext)
		{
		GetComponent<tk2dTextMesh>().text = msystem.TextLoad(textID);
		GetComponent<tk2dTextMesh>().Commit();
		}
		else
		if(nGUItext)
		{
		GetComponent<UILabel>().text = msystem.TextLoad(textID);	
		}
		else
		if(nGUISysFont)
		{
		GetComponent<UISysFontLabel>().Text = msystem.TextLoad(textID);	
		}
	}
}
