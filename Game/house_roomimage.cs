/*
 * Draws one room from the flags that house_room sets. ShowRoomImage first hides both illustration
 * icons and switches the sprite to the shared room collection. When roomImage is "null" it hides
 * the whole room. Otherwise it shows each icon allowed by its show flag, and picks "room_basic" as
 * the background until msystem.CheckEvent category 2 reports the group, then switches to
 * roomImage.
 */
using System;
using UnityEngine;

public class house_roomimage : MonoBehaviour
{
	public string		roomImage;
	public string		groupID;
	public GameObject	illusticon1;
	public GameObject	illusticon2;
	
	public bool			illust1_show;
	public bool			illust2_show;
	public bool			illust1;
	public bool			illust2;
	
	public void ShowRoomImage()
	{
		// Icons start hidden, so only the ones enabled below appear.
		illusticon1.SetActiveRecursively(false);
		illusticon2.SetActiveRecursively(false);
		
		tk2dSpriteCollectionData house_room_collection = Memory.Instance.house_room_collection as tk2dSpriteCollectionData;


		GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(house_room_collection, 0);
		
		if (roomImage != "null")
		{
			if (illust1_show)
			{
				illusticon1.SetActiveRecursively(true);
				
				// "UI_btn_illu_01" marks an owned illustration and "UI_btn_illu_02" an unowned
				// one.
				if (illust1)
				{
					illusticon1.GetComponent<tk2dBaseSprite>().spriteId = illusticon1.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("UI_btn_illu_01");
				}
				else
				{
					illusticon1.GetComponent<tk2dBaseSprite>().spriteId = illusticon1.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("UI_btn_illu_02");
				}
			}
			
			if (illust2_show)
			{
				illusticon2.SetActiveRecursively(true);
				
				if (illust2)
				{
					illusticon2.GetComponent<tk2dBaseSprite>().spriteId = illusticon2.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("UI_btn_illu_01");
				}
				else
				{
					illusticon2.GetComponent<tk2dBaseSprite>().spriteId = illusticon2.GetComponent<tk2dBaseSprite>().GetSpriteIdByName("UI_btn_illu_02");
				}
			}
			
			// groupID must parse as an integer here, otherwise Convert.ToInt32 throws
			// FormatException.
			if (msystem.CheckEvent(2, Convert.ToInt32(groupID)) == false)
			{
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName("room_basic");
			}
			else
			{
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(roomImage);
			}
		}
		else
		{
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
