/*
 * Works like groupillustbuy but for the group's second illustration. The illustration comes from
 * the illust_info2 column, and unlock state comes from the three event3_ columns checked with
 * msystem.CheckEvent category 3. "null" again marks an unused event slot. SetIllustIcon must run
 * before the other methods, because it loads the rows and the price label that they read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class groupillustbuy2 : MonoBehaviour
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
	/// Reloads every field it uses, so repeated calls just redraw the slot from current data.
	/// </summary>
	public void SetIllustIcon()
	{
		tk2dSpriteCollectionData loadCollection = Memory.Instance.illust_icon_collection as tk2dSpriteCollectionData;
        GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(loadCollection, 0);
		
		illustPriceOBJ = transform.FindChild("illust_price").gameObject;
		LoadGroupData = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("mandrakeGroup" , Memory.Instance.GroupDetail.ToString());
		
		illustID = Convert.ToInt32(LoadGroupData["illust_info2"]);
		LoadIllustData = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataRow("illustInfo" , illustID.ToString());
		
		string	discriptValue = string.Empty;
		
		discriptValue = msystem.TextLoad(134);
		
		// A show value of "0" hides the slot's parent and skips the description update.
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
				
				// Shows cleared over required events. Example: event3_1 cleared, event3_2 not
				// cleared and event3_3 "null" give "1/2".
				illustPriceOBJ.GetComponent<tk2dTextMesh>().text = string.Format("{0}/{1}" , getUnLockCount() , getUnLockTotalCount());
				illustPriceOBJ.GetComponent<tk2dTextMesh>().Commit();
			}
			
			illustDiscriptObj.GetComponent<UISysFontLabel>().Text = discriptValue;
		}
	}
	
	/// <summary>
	/// Returns true only when each of the three slots is either "null" or cleared in event category
	/// 3; a row with all three "null" is unlocked at once.
	/// </summary>
	private bool	unLockCheck()
	{
		bool	returnValue = false;
		int		chkCount = 0;
		
		for(int i = 1 ; i <= 3 ; i++)
		{
			if (LoadGroupData["event3_" + i] == "null")
			{
				chkCount = chkCount + 1;
			}
			else
			{
				if(msystem.CheckEvent(3, Convert.ToInt32(LoadGroupData["event3_" + i])))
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
	
	private int	getUnLockCount()
	{
		int	returnValue = 0;
		
		for(int i = 1 ; i <= 3 ; i++)
		{
			if (LoadGroupData["event3_" + i] != "null")
			{
				if(msystem.CheckEvent(3, Convert.ToInt32(LoadGroupData["event3_" + i])))
				{
					returnValue = returnValue + 1;
				}
			}
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Counts the event slots that are not "null", from 0 to 3; this is the denominator of the
	/// progress label.
	/// </summary>
	private int	getUnLockTotalCount()
	{
		int	returnValue = 0;
		
		for(int i = 1 ; i <= 3 ; i++)
		{
			if (LoadGroupData["event3_" + i] != "null")
			{
				returnValue = returnValue + 1;
			}
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// The tap sound always plays, but a locked illustration opens nothing.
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
		// The viewer is created at (800, 0, -450) only after ShowIllust holds this slot's id.
		Memory.Instance.ShowIllust = illustID;
		
		GameObject	viewObj = Instantiate(illustObj, new Vector3(800, 0, -450), Quaternion.identity) as GameObject;
		viewObj.GetComponent<illustscene>().IllustViewStart();
		
		SetIllustIcon();
		
		GameObject.Find("house(Clone)").gameObject.GetComponent<mandrakehousemain>().ViewUserState();
	}
}
