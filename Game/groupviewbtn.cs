/*
 * On touch, records the group id, fires the "view" event on the parent room's PlayMaker FSM and
 * registers that room with the mandrakehousemain panel. SetGroupData and ResetDragPanel turn list
 * dragging off and on around showing the group detail.
 */
using UnityEngine;

public class groupviewbtn : MonoBehaviour {

    public string Groupid;
    GameObject mPanel;


    private void touched(GameObject thisobj)
    {
        // Groupid must parse as an integer, because Convert.ToInt32 throws FormatException
        // otherwise.
        Memory.Instance.GroupDetail = System.Convert.ToInt32(Groupid);
      

        GameObject openRoom = transform.parent.gameObject;
        // The panel is the room's fourth ancestor, five levels above this button, so the scene
        // hierarchy must keep that depth.
        mPanel = openRoom.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject;
        openRoom.GetComponent<PlayMakerFSM>().Fsm.Event("view");
        mPanel.GetComponent<mandrakehousemain>().openRoom = openRoom;


        // The bell only plays when the button is not at z = -101.
        if (transform.position.z != -101.0f)
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().HouseBellBG();
        }
    }


    void SetGroupData()
    {
        GetComponent<UIDragPanelContents>().enabled = false;
        GameObject.Find("detail_ui").gameObject.GetComponent<house_groupInfo>().ShowGroupDetail();
    }

    void ResetDragPanel()
    {
        GetComponent<UIDragPanelContents>().enabled = true;
    }

}
