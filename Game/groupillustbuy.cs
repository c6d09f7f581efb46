/*
 * Runs the first illustration slot of the open group. It reads the group row for
 * Memory.Instance.GroupDetail and follows its illust_info1 column to an illustInfo row. It then
 * shows either the illustration's icon, title and artist, or a locked button with a progress
 * counter. Unlock state comes from the group's three event1_ columns, each checked with
 * msystem.CheckEvent category 1; a value of "null" marks an unused slot. SetIllustIcon must run
 * first, because it fills LoadGroupData, LoadIllustData, illustID and illustPriceOBJ, which the
 * other methods read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class groupillustbuy : MonoBehaviour
{
	public GameObject	illustDiscriptObj;
	public GameObject	alertWindow;
	public GameObject	loadingScreen;
	public GameObject	connectServer;
	private GameObject	connectObj;
	
	public GameObject	illustObj;
	private int			illustID;
	
	private bool	loadIllust;
	private PlayMakerFSM _msgWin;
	
	private Dictionary<string, string>	LoadGroupData = new Dictionary<string, string>();
	private Dictionary<string, string>	LoadIllustData = new Dictionary<string, string>();
	private GameObject					illustPriceOBJ;
	
	/// <summary>
	/// Can be called again at any time, because it reloads every field it uses; MoveIllustScene
	/// does this to refresh the slot.
	/// </summary>
	public void SetIllustIcon()
	{
		tk2dSpriteCollectionData loadCollection = Memory.Instance.illust_icon_collection as tk2dSpriteCollectionData;
        GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(loadCollection, 0);
		
		illustPriceOBJ = transform.FindChild("illust_price").gameObject;
		LoadGroupData = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("mandrakeGroup" , Memory.Instance.GroupDetail.ToString());
		
		illustID = Convert.ToInt32(LoadGroupData["illust_info1"]);
		LoadIllustData = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("illustInfo" , illustID.ToString());
		
		string	discriptValue = string.Empty;
		
		// Text entry 134 is the default description, and it is kept only when the slot stays
		// locked.
		discriptValue = msystem.TextLoad(134);
		
		// A show value of "0" hides the whole parent object, and the description label is then
		// left untouched.
		if (LoadIllustData["show"] == "0")
		{
			this.transform.parent.gameObject.SetActiveRecursively(false);
		}
		else
		{
			if (unLockCheck() == true)
			{
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(LoadIllustData["illust_icon"]);
				
				discriptValue = LoadIllustData["title"] + Environment.NewLine + msystem.TextLoad(88) + " " + LoadIllustData["artist"];
				
				illustPriceOBJ.SetActiveRecursively(false);
			}
			else
			{
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName("illust_btn_buy_1");
				
				// Progress reads cleared/required.
				illustPriceOBJ.GetComponent<tk2dTextMesh>().text = string.Format("{0}/{1}" , getUnLockCount() , getUnLockTotalCount());
				illustPriceOBJ.GetComponent<tk2dTextMesh>().Commit();
			}
			
			illustDiscriptObj.GetComponent<UISysFontLabel>().Text = discriptValue;
		}
	}
	
	/// <summary>
	/// A slot counts as met when it is "null" or its event is cleared, and the result is true only
	/// when all three count. Example: event1_1 "null", event1_2 cleared and event1_3 not cleared
	/// give 2, so the result is false.
	/// </summary>
	private bool	unLockCheck()
	{
		bool	returnValue = false;
		int		chkCount = 0;
		
		for(int i = 1 ; i <= 3 ; i++)
		{
			if (LoadGroupData["event1_" + i] == "null")
			{
				chkCount = chkCount + 1;
			}
			else
			{
				if(msystem.CheckEvent(1, Convert.ToInt32(LoadGroupData["event1_" + i])))
				{
					chkCount = chkCount + 1;
				}
			}
		}
		
		if (chkCount == 3)
		{
			returnValue = true;
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Only non-"null" slots with a cleared event count. For the example above this returns 1 and
	/// getUnLockTotalCount returns 2, so the label reads 1/2. A group with all slots "null" never
	/// shows a counter, since unLockCheck is then true.
	/// </summary>
	private int	getUnLockCount()
	{
		int	returnValue = 0;
		
		for(int i = 1 ; i <= 3 ; i++)
		{
			if (LoadGroupData["event1_" + i] != "null")
			{
				if(msystem.CheckEvent(1, Convert.ToInt32(LoadGroupData["event1_" + i])))
				{
					returnValue = returnValue + 1;
				}
			}
		}
		
		return returnValue;
	}
	
	private int	getUnLockTotalCount()
	{
		int	returnValue = 0;
		
		for(int i = 1 ; i <= 3 ; i++)
		{
			if (LoadGroupData["event1_" + i] != "null")
			{
				returnValue = returnValue + 1;
			}
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// The touch sound plays on every tap, but the viewer opens only when the illustration is
	/// unlocked.
	/// </summary>
	private void	GetIllust()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		if (unLockCheck())
		{
			MoveIllustScene();
		}
	}
	
	private void	MoveIllustScene()
	{	
		// The id is stored before the viewer is created and started.
		Memory.Instance.ShowIllust = illustID;
		
		GameObject	viewObj = Instantiate(illustObj, new Vector3(800, 0, -450), Quaternion.identity) as GameObject;
		viewObj.GetComponent<illustscene>().IllustViewStart();
		
		// Refreshes this slot, then has the house rebuild its whole view.
		SetIllustIcon();
		
		GameObject.Find("house(Clone)").gameObject.GetComponent<mandrakehousemain>().ViewUserState();
	}
}
