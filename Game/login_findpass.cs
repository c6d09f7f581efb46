/*
 * Starts password recovery by checking the user id from login_select_title and asking the server
 * for that account's security question. An id that is empty or shorter than four characters gets
 * alert 99. On success the returned question text is placed on the answer panel and the login
 * panel is hidden, which hands off to login_answer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class login_findpass : MonoBehaviour {

      
    private login_select_title _mmain;
    
     private void FindPassword(){
        
		// _mmain is set here and both callbacks use it, so FindPassword must run before any
		// response arrives.
		_mmain = GetComponent( typeof(login_select_title) ) as login_select_title;	
		string owl_userid = GetComponent<login_select_title>().setuserid;
        if(string.IsNullOrEmpty(owl_userid))
        {
            Debug.Log("1");
            _mmain.Alert(99);
			return;
		}
		
		if(owl_userid.Length < 4)
        {
            Debug.Log("3");
			 _mmain.Alert(99);
			return;
		}		

        LoadDataUserQuestion(owl_userid, 2);
	}

    //------------------------------------------------------ 
	// 질문을 불러오기랄 아뒤가있는지
	//------------------------------------------------------ 
    void LoadDataUserQuestion(string owl_userid, int type){
        _mmain.mainPanel.GetComponent<title_main>().ShowConnectionSever();		
		
        string url =  Memory.Instance.serverUrl+"ajax_GetQuestion.aspx";
		Dictionary<string, string> req_param = new Dictionary<string, string>();
		req_param.Add("id",owl_userid);
		req_param.Add("type","2");

		GetComponent<HttpRequester_ForStructure>().Request_For_Structured<SimpleResult>( url,req_param,GetQuestion_Complete, GetQuestionFaile);
      
	}
    void GetQuestionFaile(int result, string msg)
    {      
        Debug.Log(result + msg);
        _mmain.mainPanel.GetComponent<title_main>().HideConnectionSever();
    }

	// 질문 요청 후
    void GetQuestion_Complete(SimpleResult result){
        _mmain.mainPanel.GetComponent<title_main>().HideConnectionSever();

        // When is_success is false, alert 278 is shown and the current panel stays.
        if(result.is_success == false){
			_mmain.Alert(278);
		}else{
			_mmain.owlogin_panel.SetActiveRecursively(false);
            _mmain.answer_panel.SetActiveRecursively(true);
            _mmain.answer_question.GetComponent<UISysFontLabel>().Text = result.result_text;
        }
	}
	
   
}
