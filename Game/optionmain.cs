/*
 * Runs the options window: hides sub-panels on start, shows the version and account-link state,
 * opens book, mail, achievement and help panels, handles account and Facebook login, and deletes
 * the account. Facebook login goes through lib_Facebook.Login, then ResultFacebook, which posts
 * the email and token, then SetFacebookId, which records the link in Memory and refreshes the
 * button. Account deletion posts a request and on success wipes saved data and loads the first
 * scene; the Facebook and deletion-failure callbacks hide the connection indicator again.
 */
using System;
using System.Collections.Generic;
using UnityEngine; 
using OwlCodeExtensions;


public class optionmain : MonoBehaviour
{

	public GameObject version;
	public  GameObject noTouchBlock;
	public GameObject accountPanel;
	public GameObject book_mandrake_Panel;
	public GameObject book_story_Panel;
	public GameObject book_illust_Panel;
	public GameObject mail_Panel;
	public GameObject achieve_Panel;
	public GameObject help_Panel;
	public GameObject FacebookBtn;
	public GameObject FacebookPanel;
	public GameObject loginPanel;
	public GameObject out_panel1;
	public GameObject out_panel2;
	string facebook_email;
	string facebook_token;
	bool touchfacebook;

	/// <summary>
	/// Version text replaces /v in text 139 with Memory's version.
	/// </summary>
	void Start()
	{ 
		accountPanel.SetActiveRecursively( false );
		FacebookPanel.SetActiveRecursively( false );
		loginPanel.SetActiveRecursively( false );
		out_panel1.SetActiveRecursively( false );
		out_panel2.SetActiveRecursively( false );
		touchfacebook = false;
		version.GetComponent<UISysFontLabel>().Text = msystem.TextLoad( 139 ).Replace("/v", Memory.Instance.Version);
		SetFacebookIcon();
	}
        

	/// <summary>
	/// Button sprite follows Memory.facebookCheck; MakePixelPerfect resizes it to the new sprite.
	/// </summary>
	public void SetFacebookIcon(){
        if (Memory.Instance.facebookCheck == true)
        {
            FacebookBtn.GetComponent<UISprite>().spriteName = "UI_text_korean_17";
        }
        else
        {
            FacebookBtn.GetComponent<UISprite>().spriteName = "UI_text_korean_16";
        }
		
        FacebookBtn.GetComponent<UISprite>().MakePixelPerfect();
		
    }
	
	void OpenWin()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        GetComponent<PlayMakerFSM>().Fsm.Event("showWin");
		
	}
	
	void ViewAccount()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
	 	accountPanel.SetActiveRecursively( true );
		accountPanel.GetComponent<account>().StartOption();
	}
	void ShowMandrakeList()
	{	 
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		// book_cate is written to Memory before each book panel is created; story and illust lists
		// set 2, the mandrake list 3.
		Memory.Instance.book_cate = 3;
	 	Instantiate(book_mandrake_Panel , new Vector3(3200,0,-340) , Quaternion.identity);
	}
	
	void ShowStoryList()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		Memory.Instance.book_cate = 2;
	 	Instantiate(book_story_Panel , new Vector3(3200,0,-340) , Quaternion.identity);
		
	}
	
	void ShowIllustList()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		
		Memory.Instance.book_cate = 2;
	 	Instantiate(book_illust_Panel , new Vector3(3200,0,-340) , Quaternion.identity);
		
	}
	
	void ShowMailPanel()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
	 	Instantiate(mail_Panel , new Vector3(3200,0,-340) , Quaternion.identity);
	}
	
	void ShowAchieve()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
	 	Instantiate(achieve_Panel , new Vector3(3200,0,-340) , Quaternion.identity);
	}
	
	void ShowHelp()
	{
		
		 GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
	 	GameObject helpObj = Instantiate(help_Panel , new Vector3(3200,0,-440) , Quaternion.identity) as GameObject;
		helpObj.GetComponent<help_main>().StartHelp();
	}
	
	
	//### Login
	void AccountLogin()
    {
        // Login and Facebook panels open only while no Facebook link is recorded.
        if (Memory.Instance.facebookCheck == false)
        {
            loginPanel.SetActiveRecursively(true);
            loginPanel.GetComponent<login_panel>().windowmode = 0;
            loginPanel.GetComponent<login_panel>().ShowLoginWindow();
        }
    }
	void FacebookLogin()
	{
        if (Memory.Instance.facebookCheck == false)
        {
            FacebookPanel.SetActiveRecursively(true);
            loginPanel.SetActiveRecursively(false);
        }
	}
	
	void CloseFacebook(){
		FacebookPanel.SetActiveRecursively( false );
	}
	/// <summary>
	/// touchfacebook blocks repeat logins until ResultFacebook clears it.
	/// </summary>
	void AgreeFacebook(){
		
		if(!touchfacebook)
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
			lib_Facebook.Login();
			
			touchfacebook = true;
		}		
	}
	
	//페이스북 로긴 후 
	void ResultFacebook(string result){
		touchfacebook = false;
		// LoginFailed and Logout end with alerts; any other result is split on '?', taking field 1
		// as the email and 2 as the token, e.g. A?B?C gives B and C.
		if( result == "LoginFailed" )
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(196,null);
			
			
		}else if( result == "Logout" )
		{
		 	GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(195,null);
			
		}else
		{	
			string[] data1 = result.Split('?');
			facebook_email = data1[1];
			facebook_token = data1[2];

			string strUrl = Memory.Instance.serverUrl + "ajax_RegistAccount.aspx";

            Dictionary<string,string> keyValueField = new Dictionary<string, string>();
            keyValueField.Add( "id" , facebook_email );
            keyValueField.Add( "type" , "1" );
            keyValueField.Add( "uuid" , Memory.Instance.uuid );
            keyValueField.Add( "token" , facebook_token );
            // Registers the account with type 1; SetFacebookId handles the reply.
            GetComponent<HttpRequester_ForStructure>().Request_None_Data( strUrl, keyValueField, SetFacebookId);
		}
	}
	
	void SetFacebookId(int result, string message)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever ();
		
		// On success the email becomes Memory.userid and facebookCheck is set, which makes
		// AccountLogin and FacebookLogin do nothing afterwards; the icon is refreshed either way.
		if( result == (int)GlobalConsts.ErrorNumber.Success )
		{		
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(194,null);
			
			Memory.Instance.userid = facebook_email;
			Memory.Instance.facebookCheck = true;
			
			CloseFacebook();
		}else
		{
			GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(196,null);
		}		
		
		SetFacebookIcon();
	}


	void AgreeOut()
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().ShowConnectionSever();
		
		string strUrl = Memory.Instance.serverUrl + "ajax_DeleteAccount.aspx";
		
		Dictionary<string,string> keyValueField = new Dictionary<string, string>();
		keyValueField.Add( "uuid" , Memory.Instance.uuid );
		keyValueField.Add( "user_key" , Memory.Instance.userkey );
		// DeleteUserAccount handles a reply and Fail_Delaccount a failed request.
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured< DeleteAccountResult >( strUrl, keyValueField, DeleteUserAccount,Fail_Delaccount);
	}

	void Fail_Delaccount(int result,string msg)
	{
		GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();

		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysAlertSE();
		GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38,null);
	
	}

	void DeleteUserAccount(DeleteAccountResult result)
	{
		// Success clears all saved data and user IDs and restarts from the 0_logo scene; any other
		// result gets the same alert as a failed request.
		if (result.result == (int)GlobalConsts.ErrorNumber.Success)
		{
			 Save.DeleteAll();
            Memory.Instance.userid = null;
            Memory.Instance.userkey = null;		
            Application.LoadLevelAsync("0_logo");

		} else
		{
			Fail_Delaccount(0,"0");
		}
	}



}
