/*
 * Handles the security-answer step of password recovery. Input_ANSWER stores the typed answer and
 * mirrors it on a label. ConfirmAnswer rejects an empty answer, shows the connection overlay and
 * posts the encoded answer for the user id held by login_select_title. On success the returned
 * text is kept as Memory.Instance.uuid, which login_resetpass sends with the new password, and the
 * reset panel replaces the answer panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using OwlDataAssetComponent;
using OwlCodeExtensions;

public class login_answer : MonoBehaviour {

    public GameObject show_answer;
    
	private string setuseranswer;     
    private login_select_title _mmain;


	private void Input_ANSWER(string str){
		setuseranswer = str;
        show_answer.GetComponent<UISysFontLabel>().Text = setuseranswer;
	}

    private void ConfirmAnswer(){
		
		// _mmain is cached here and both response callbacks use it, so they rely on ConfirmAnswer
		// having run first.
		_mmain = GetComponent( typeof(login_select_title) ) as login_select_title;	
		string owl_userid = GetComponent<login_select_title>().setuserid;
        if(string.IsNullOrEmpty(setuseranswer))
        {
            GetComponent<login_select_title>().Alert(293);
			return;
		}
        
        _mmain.mainPanel.GetComponent<title_main>().ShowConnectionSever();
        IsCorrectAnswer(owl_userid);
	}

    //------------------------------------------------------ 
	// owl_userid로 검색한다
	//------------------------------------------------------ 
    void IsCorrectAnswer(string owl_userid){
		
		string url =  Memory.Instance.serverUrl+"ajax_IsItCorrectAnswer.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("id",owl_userid);
		req_param.Add("type","2");
		req_param.Add("Answer",scr_PasswordEnc.GetEncPassword(setuseranswer));
        
		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<SimpleResult>( url,req_param,CheckAnswer_Complete, CheckAnswerFaile);

	}
   void CheckAnswerFaile(int result, string msg)
    {      
        // A request failure only logs and hides the overlay; no alert is shown and the answer
        // panel stays open.
        Debug.Log(result + msg);
        _mmain.mainPanel.GetComponent<title_main>().HideConnectionSever();
    }
	
    void CheckAnswer_Complete(SimpleResult result){		
        
        _mmain.mainPanel.GetComponent<title_main>().HideConnectionSever();       
        if(result.is_success == false)
        {
            // A wrong answer shows alert 308 and leaves the panels as they are.
            _mmain.Alert(308);
        }
        else
        {
            Memory.Instance.uuid = result.result_text;
            _mmain.reset_panel.SetActiveRecursively(true);
            _mmain.answer_panel.SetActiveRecursively(false);
        }
	}

}
