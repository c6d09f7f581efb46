/*
 * Sets a new password at the end of recovery. Both typed entries must be non-empty, be at least
 * four characters long, pass msystem.IsEnableString with the symbol set !@#$%^&*, and match. Each
 * failed check shows its alert and stops. ChangePassword posts the user id, type 2, the uuid
 * stored by login_answer and the encoded first entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using OwlDataAssetComponent;

public class login_resetpass : MonoBehaviour {

      
	private string pass1;
	private string pass2;
	private login_select_title _mmain;
    private string setuserid;

	private void Input_RESETPW1(string str){
		pass1 = str;
	}
	
	private void Input_RESETPW2(string str){
		pass2 = str;
	}

    private void ConfirmResetPass(){
		
		_mmain = GetComponent( typeof(login_select_title) ) as login_select_title;	
		setuserid = GetComponent<login_select_title>().setuserid;
        if(string.IsNullOrEmpty(pass1) || string.IsNullOrEmpty(pass2))
        {
			GetComponent<login_select_title>().Alert(100);
			return;
		}
		//보안
		if(pass1.Length < 4){
			_mmain.Alert(100);
			return;
		}
		
		if(!msystem.IsEnableString(pass1, "!@#$%^&*")){
			_mmain.Alert(101);
			return;
		}

		if(pass2.Length < 4){
			_mmain.Alert(100);
			return;
		}
		
		if(!msystem.IsEnableString(pass2, "!@#$%^&*")){
			_mmain.Alert(101);
			return;
		}
		
		if(pass1 != pass2){
			_mmain.Alert(300);
			return;
		}
        _mmain.mainPanel.GetComponent<title_main>().ShowConnectionSever();
        ChangePassword();
	}

	//------------------------------------------------------ 
	// 비밀번호를 바꾼다
	//------------------------------------------------------ 
     void ChangePassword(){
       
		string url =  Memory.Instance.serverUrl+"ajax_ChangePassword.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("id",setuserid);
		req_param.Add("type","2");
		req_param.Add("uuid",Memory.Instance.uuid);
		// Only pass1 is sent; the equality check in ConfirmResetPass guarantees pass2 holds the
		// same text.
		req_param.Add("Password",scr_PasswordEnc.GetEncPassword(pass1));
        
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<SimpleResult>( url,req_param,ResetPass_Complete, ResetPassFaile);
       
        
	}
    void ResetPassFaile(int result, string msg)
    {      
        // On failure the uuid is kept and the reset panel stays open, so the user can retry.
        _mmain.mainPanel.GetComponent<title_main>().HideConnectionSever();
        _mmain.Alert(38);
    }

    void ResetPass_Complete(SimpleResult result)
    {
        
        _mmain.mainPanel.GetComponent<title_main>().HideConnectionSever();
        // The recovery uuid is cleared whatever the result. The login panel returns even when
        // is_success is false, and alert 309 is shown only on success.
        Memory.Instance.uuid = null;
        if(result.is_success)
        {
            _mmain.Alert(309);
        }

        _mmain.owlogin_panel.SetActiveRecursively(true);
        _mmain.reset_panel.SetActiveRecursively(false);
    }
	
}
