/*
 * Fills a friend-list panel from SetfriendListXml, which must be set before StartFriendList runs.
 * Each child of friendlist takes one friend node's attributes in order and stores that friend's
 * fuuid on the row's friend_delete component. Rows beyond the friend count are hidden, and the
 * PlayMakerFSM then gets the start event. CloseWin hands control back to the friendsmain panel and
 * destroys this one.
 */
using UnityEngine;
using System.Xml;

public class friend_delPanel : MonoBehaviour
{
	public GameObject fpanel;
	public XmlDocument SetfriendListXml;
	public GameObject friendlist;

	public void StartFriendList()
	{
		tk2dSpriteCollectionData tmpCollectionData = Memory.Instance.mandrake_icon_collection as tk2dSpriteCollectionData;

		XmlNodeList friends = SetfriendListXml.SelectNodes("//friend");
		for (int i = 0; i < friendlist.transform.childCount; i++) {
			GameObject listobj = friendlist.transform.GetChild(i).gameObject;
			listobj.SetActiveRecursively(true);

			if (i < friends.Count)
			{
				string fuuid = friends.Item(i).Attributes.GetNamedItem("fuuid").Value;
				string friendname = WWW.UnEscapeURL(friends.Item(i).Attributes.GetNamedItem("friendname").Value);
				string friendavata = friends.Item(i).Attributes.GetNamedItem("friendavata").Value;

				string cntmandrake = friends.Item(i).Attributes.GetNamedItem("cntmandrake").Value;
				string logintime = friends.Item(i).Attributes.GetNamedItem("logintime").Value;

				listobj.GetComponent<friend_delete>().fuuid = fuuid;
				listobj.transform.FindChild("name").gameObject.GetComponent<UISysFontLabel>().Text = friendname;//친구이름
				listobj.transform.FindChild("mcount").gameObject.GetComponent<UILabel>().text = cntmandrake;//친구만드라고라카운트

				// 몬스터아바타
				var avataName = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("iconlist_Mandrake", "icon_name", friendavata);
				GameObject iconAvata = listobj.transform.FindChild("avata").gameObject;
				iconAvata.GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(tmpCollectionData, 0);
				var spriteId = iconAvata.GetComponent<tk2dBaseSprite>().GetSpriteIdByName(avataName);
				iconAvata.GetComponent<tk2dBaseSprite>().spriteId = spriteId;
				
				int day = 0;
				float fday = System.Convert.ToSingle(logintime);
				
				string strLogin = string.Empty;
				
				// logintime is divided by 60 and by 24, then floored to a day count; e.g. 2000
				// gives 1. Under 1 uses text 257, 1 to 7 puts the count in place of /c in text
				// 258, and 8 or more uses text 371, each after text 251.
				day = Mathf.FloorToInt( fday/60/24 );
				if( day < 1 )
				{
					strLogin = string.Format("{0}{1}" , msystem.TextLoad(251) , msystem.TextLoad(257) );
				}
				else if( day >= 1 && day < 8 )
				{
					strLogin = string.Format("{0}{1}" , msystem.TextLoad(251) , msystem.TextLoad(258).Replace("/c" , day.ToString()));
				}
				else
				{
					strLogin = string.Format("{0}{1}" , msystem.TextLoad(251) , msystem.TextLoad(371) );
				}
					
				listobj.transform.FindChild("logintime").gameObject.GetComponent<UISysFontLabel>().Text = strLogin;//접속시간
			}
			else
			{
				listobj.SetActiveRecursively(false);
			}
		}
		GetComponent<PlayMakerFSM>().Fsm.Event("start");
	}

	private void CloseWin()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		// The friends panel is restarted before this panel is destroyed, with the connection
		// indicator already shown for it.
		fpanel.GetComponent<friendsmain>().StartFriends();
		Destroy(this.gameObject);
	}
	
}
