/*
 * Lays out the house grid. Child 0 is the building, and each later child is a room that is either
 * filled from the next "house" row whose get column is "0", or destroyed. Afterwards it
 * repositions the grid, hides the connection indicator and sends "next" to the parent's PlayMaker
 * FSM.
 */
using UnityEngine;
using System.Collections.Generic;

public class house_view : MonoBehaviour
{
	
	Dictionary<int, Dictionary<string, string>> loadHouse = new Dictionary<int, Dictionary<string, string>>();
	
	public void ViewHouseStart()
	{
		loadHouse = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("house", "get", "0");
		
		GameObject	gridPanel = transform.FindChild("grid").gameObject;
		
		// 1번은 건물. 2번부터 객실.
		gridPanel.transform.GetChild(0).gameObject.GetComponent<house_building>().ViewImage();
		// Destroy takes effect at the end of the frame, so childCount and the GetChild indices
		// stay stable during this loop. Example: with 2 rows and room children 1 to 4, children 1
		// and 2 get rows 0 and 1, and children 3 and 4 are destroyed unless named "house_2".
		for(int i = 1; i < gridPanel.transform.childCount; i++)
		{
			gridPanel.transform.GetChild(i).gameObject.GetComponent<house_building>().ViewImage();
			
			if ((i <= loadHouse.Count) || (gridPanel.transform.GetChild(i).gameObject.name == "house_2"))
			{
				// A child named "house_2" is kept but is never given a row.
				if (gridPanel.transform.GetChild(i).gameObject.name != "house_2")
				{
					gridPanel.transform.GetChild(i).gameObject.GetComponent<house_room>().roomID = loadHouse[i-1]["id"];
					gridPanel.transform.GetChild(i).gameObject.GetComponent<house_room>().ProcessRoom();
				}
			}
			else
			{
				Destroy(gridPanel.transform.GetChild(i).gameObject);
			}
		}
		
		gridPanel.GetComponent<UIGrid>().repositionNow = true;
		
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
		transform.parent.gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("next");
	}
	
	private void	ResetPosition()
	{
		// Resets the panel's clip area to 640×960 centred on the panel.
		GetComponent<UIPanel>().clipRange = new Vector4(0,0,640,960);
	}
}
