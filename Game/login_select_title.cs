/*
 * Drives a login selection window that swaps between the select, account login, answer and
 * password reset panels. nowState tracks how deep the window is: 0 is the select panel and 1 the
 * account login panel. CloseWin steps back one level and destroys the window from 0. Input_ID and
 * Input_PW store typed text in setuserid and setuserpw, and Alert shows a system text in a new
 * alert window.
 */
using UnityEngine;

public class login_select_title : MonoBehaviour {

    public GameObject mainPanel;
    public GameObject alertWindow;
    public GameObject select_panel;
    public GameObject owlogin_panel;
    public GameObject answer_panel;
    public GameObject reset_panel;
    public GameObject answer_question;

    /// <summary>
    /// Starts at 0, so closing right after opening destroys the window and shows the GameStart_User
    /// menu again.
    /// </summary>
    int nowState;

    public string setuserid;
    public string setuserpw;
    public string setuseranswer;


    // Use this for initialization
    void Start() {
        // Only the select panel stays visible at start; the other three stay hidden until chosen.
        owlogin_panel.SetActiveRecursively(false);
        answer_panel.SetActiveRecursively(false);
        reset_panel.SetActiveRecursively(false);
    }



    public void Alert(int textID) {
        string sysstring = msystem.TextLoad(textID);

        GameObject alert = Instantiate(alertWindow, new Vector3(320, 480, -350), Quaternion.identity) as GameObject;
        GameObject msgObj = alert.transform.FindChild("msg").gameObject;

        msgObj.GetComponent<UISysFontLabel>().Text = sysstring;
    }



    void Login_Owlogue() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        Alert(335);
        owlogin_panel.SetActiveRecursively(true);
        select_panel.SetActiveRecursively(false);
        // State 1 lets CloseWin return to the select panel.
        nowState = 1;
    }

    void Login_Facebook() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        GameObject.Find("Facebook_Login").gameObject.GetComponent<title_fblogin>().Facebook_Login();
        // The window is destroyed right after handing off to the Facebook login object, so it
        // keeps no state for that path.
        Destroy(gameObject);
    }

    void CloseWin() {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();

        if (nowState == 0) {
            GameObject.Find("GameStart_User").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("Show");
            Destroy(gameObject);
        } else if (nowState == 1) {
            owlogin_panel.SetActiveRecursively(false);
            select_panel.SetActiveRecursively(true);
            answer_panel.SetActiveRecursively(false);
            reset_panel.SetActiveRecursively(false);
            nowState = 0;
        } else if(nowState == 2) {

            owlogin_panel.SetActiveRecursively(true);
            select_panel.SetActiveRecursively(false);
            answer_panel.SetActiveRecursively(false);
            reset_panel.SetActiveRecursively(false);
            nowState = 1;
        }
    }

    void Input_ID(string str) {
        setuserid = str;
    }

    void Input_PW(string str) {
        setuserpw = str;
    }

    /// <summary>
    /// nowState is not changed here, so closing from the answer panel acts on the current state,
    /// which is 1 after Login_Owlogue, and returns to the select panel.
    /// </summary>
    public void ShowAnswerPanel() {
        owlogin_panel.SetActiveRecursively(false);
        answer_panel.SetActiveRecursively(true);
    }

    public void ShowResetPassPanel() {
        answer_panel.SetActiveRecursively(false);
        reset_panel.SetActiveRecursively(true);
    }
}
