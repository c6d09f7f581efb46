/*
 * Runs the mail window: it requests one page of mails from the server and lays them out on the
 * fixed rows under listObj. Each row's mail_list gets the mail's data and this object as its
 * panel. Pages run from 1 to 3, and every page change or ShowList call sends a new request.
 * SetMailList fills the rows, updates the summary text and page label, and hides the connection
 * indicator. A failed request closes the window, while CloseWin returns to the main screen after
 * ingame checks the mail.
 */
using UnityEngine;

public class mail_main : MonoBehaviour {

    public GameObject alertWindow;
    public GameObject listObj;
    public GameObject msg2;
    public GameObject listPageObj;

    int MailCount;
    int MailCountMax;
    /// <summary>
    /// The page sent to the server, kept between 1 and 3 by PagePrev and PageNext.
    /// </summary>
    int MailPage;

    GameObject ShowConnectServer;

    // Use this for initialization
    void Start() {

        // Page 1 is set before the label is drawn and the first request is sent, so the two agree.
        MailPage = 1;
        SetPageObject();
        ShowList();
    }

    void CloseWin() {


        GameObject.Find("main").gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("move_in");
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
        GameObject.Find("main").gameObject.GetComponent<ingame>().MainCheckMail();
        Destroy(gameObject);
    }

    public void ShowList()
    {
        GetMailList();
    }

    public void GetMailList()
    {
        string url = Memory.Instance.serverUrl + "ajax_GetMailList_v2.aspx";

        System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
        dic.Add("uuid", Memory.Instance.uuid);
        dic.Add("page", MailPage.ToString());
        GetComponent<HttpRequester_ForStructure>().Request_For_Structured<MailList>(url, dic, SetMailList, Fail_GetMailList);

    }

    void Fail_GetMailList(int result, string message)
    {
        GameObject.Find("main").GetComponent<PlayMakerFSM>().Fsm.Event("move_in");
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        GameObject.Find("main").gameObject.GetComponent<ingame>().Alert(38, null);
        // On failure the main screen moves back in and this window is destroyed, so there is no
        // retry here.
        Destroy(gameObject);
    }

    void SetMailList(MailList getMail)
    {
        // The mail count decides how many rows are filled; mails beyond the number of child rows
        // get no row.
        int mailcount = getMail.mails.Count;
        int autorecv_mailcnt = 0;

        for (int i = 0; i < listObj.transform.GetChildCount(); i++) {
            GameObject listItem = listObj.transform.GetChild(i).gameObject;
            GameObject listItemNone = listItem.transform.FindChild("false").gameObject;
            GameObject listItemDetail = listItem.transform.FindChild("true").gameObject;
            // Both halves are switched on first so every pass starts from the same state, and each
            // branch then hides the half it does not use.
            listItemDetail.SetActiveRecursively(true);
            listItemNone.SetActiveRecursively(true);


            // Row i shows mail i. The remaining rows become empty rows with mailid 0, which
            // mail_list answers with an alert instead of a request.
            if(i < mailcount)
            {
                listItem.transform.FindChild("bg").gameObject.GetComponent<UISprite>().alpha = 1.0f;
                listItemNone.SetActiveRecursively(false);

                mail_list thismail = listItem.GetComponent<mail_list>();
                thismail.mailid = System.Convert.ToInt32(getMail.mails[i].idx);
                thismail.itemid = getMail.mails[i].item_id;
                thismail.itemType = System.Convert.ToInt32(getMail.mails[i].item_type);
                thismail.itemCount = getMail.mails[i].item_count;
                thismail.mailPanel = gameObject;
                thismail.itemrecv = getMail.mails[i].is_item_recv;

                // delta_time is treated as minutes: under 60 shows the minutes, e.g. 150
                // gives 2 in the hour unit, and 1500 gives 25 hours, then 1 in the day unit.
                int inttime = Mathf.FloorToInt(System.Convert.ToSingle(getMail.mails[i].delta_time));
				// 173, 174 and 175 are the unit texts chosen by the checks below, and a later
				// check replaces the earlier unit.
				int strtime = 173;
                float ftime = System.Convert.ToSingle(getMail.mails[i].delta_time);
                if(ftime >= 60)
                {
                    inttime = Mathf.FloorToInt(ftime/60);
                    strtime = 174;
                }

                if(inttime >= 24)
                {
                    inttime = Mathf.FloorToInt(inttime/24);
                    strtime = 175;
                }

                listItemDetail.transform.FindChild("time").gameObject.GetComponent<UISysFontLabel>().Text = inttime.ToString() +  msystem.TextLoad(strtime);

                listItemDetail.transform.FindChild("title").gameObject.GetComponent<UISysFontLabel>().Text = getMail.mails[i].mail_title;
                listItemDetail.transform.FindChild("text").gameObject.GetComponent<UISysFontLabel>().Text = getMail.mails[i].message;

                // The icon comes from the mail_icon data, matched by an fid made of item_type
                // followed by item_id; for example, type 2 and id 15 give "215". The first match's
                // icon is used.
                string groupimg = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("mail_icon", "fid", string.Format("{0}{1}", getMail.mails[i].item_type, getMail.mails[i].item_id))[0]["icon"];

				listItemDetail.transform.FindChild("icon").GetComponent<UISprite>().spriteName = groupimg;
				listItemDetail.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();

                // Claimed mails show a faded icon with no count and no claim button.
                if (getMail.mails[i].is_item_recv)
                {
                    listItemDetail.transform.FindChild("icon").GetComponent<UISprite>().color = new Color(1.0f,1.0f,1.0f,0.4f);
                    listItemDetail.transform.FindChild("count").gameObject.SetActiveRecursively(false);
                    listItemDetail.transform.FindChild("Button").gameObject.SetActiveRecursively(false);
                }
                else
                {
                    // Unclaimed mails are counted for the /r value in the summary text.
                    autorecv_mailcnt++;
                    listItemDetail.transform.FindChild("icon").GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					listItemDetail.transform.FindChild("count").gameObject.GetComponent<UILabel>().text = getMail.mails[i].item_count.ToString();
                    listItemDetail.transform.FindChild("Button").gameObject.SetActiveRecursively(true);
                }
            }
            else
            {
                mail_list thismail = listItem.GetComponent<mail_list>();
                thismail.mailid = 0;
                thismail.itemrecv = false;
                thismail.mailPanel = gameObject;
				// Empty rows get the UI_btn_seed background at half alpha, while filled rows set
				// alpha back to 1.
				listItem.transform.FindChild("bg").gameObject.GetComponent<UISprite>().spriteName = "UI_btn_seed";
				listItem.transform.FindChild("bg").gameObject.GetComponent<UISprite>().alpha = 0.5f;

                listItemDetail.SetActiveRecursively(false);
            }
        }

        // Text 265 has /c replaced by the number of mails returned and /r by the number still
        // unclaimed; for example, 5 mails with 2 unclaimed fill in 5 and 2.
        string msg = msystem.TextLoad(265).Replace("/c",mailcount.ToString());
        msg = msg.Replace("/r",autorecv_mailcnt.ToString());

        msg2.GetComponent<UISysFontLabel>().Text = msg;

        GetComponent<PlayMakerFSM>().Fsm.Event("start");
        // The grid is repositioned after rows change their active state, and the page label is
        // redrawn for the current page.
        listObj.GetComponent<UIGrid>().repositionNow = true;
        SetPageObject();
        GameObject.Find("main").gameObject.GetComponent<ingame>().HideConnectionSever();
        
    }

    void PagePrev()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        // A page change sends the new request at once and springs the scroll panel to y 432, so
        // each page opens from the same scroll position.
        if (MailPage > 1)
        {
            MailPage--;
            ShowList();
            listObj.transform.parent.gameObject.GetComponent<SpringPanel>().target.y = 432;
            listObj.transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
        }
    }

    void PageNext()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        // The upper limit of 3 is fixed here and must match the total shown by SetPageObject.
        if(MailPage < 3)
        {
            MailPage++;
            ShowList();
            listObj.transform.parent.gameObject.GetComponent<SpringPanel>().target.y = 432;
                listObj.transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
                    
        }
    }

    void SetPageObject()
    {
        // The total of 3 is fixed text that matches the limit in PageNext.
        listPageObj.transform.FindChild("friend_page").gameObject.GetComponent<UILabel>().text = MailPage.ToString() + " / 3";
    }

}
