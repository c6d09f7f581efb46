/*
 * Validates the typed id and password held by login_select_title, then passes them to
 * title_gamestart.LoadDataFacebook with type 2 and this object. The checks run in order and stop
 * at the first failure: id empty or short (99), id characters (102), password empty or short
 * (100), password characters (101).
 */
using UnityEngine;

using OwlDataAssetComponent;

public class login_owlogin : MonoBehaviour {

    private login_select_title _mmain;
    

    private void ConfirmOwlogin(){
        
		_mmain = GetComponent( typeof(login_select_title) ) as login_select_title;	
		string owl_userid = GetComponent<login_select_title>().setuserid;
        string owl_userpw = GetComponent<login_select_title>().setuserpw;

       //ID VALIDITY CHECK
        if(string.IsNullOrEmpty(owl_userid))
        {
			_mmain.Alert(99);
			return;
		}
		
		if(owl_userid.Length < 4){
			_mmain.Alert(99);
			return;
		}
		
		if(!msystem.IsEnableString(owl_userid, string.Empty))
        {
			_mmain.Alert(102);
			return;
		}
		

       //PASSWORD VALIDITY CHECK
		if(string.IsNullOrEmpty(owl_userpw)){
			_mmain.Alert(100);
			return;
		}
		if(owl_userpw.Length < 4){
			_mmain.Alert(100);
			return;
		}
		
		if(!msystem.IsEnableString(owl_userpw, "!@#$%^&*")){
			_mmain.Alert(101);
			return;
		}
		
		_mmain.mainPanel.GetComponent<title_gamestart>().LoadDataFacebook(owl_userid, owl_userpw, 2, gameObject);
	}

    
}
