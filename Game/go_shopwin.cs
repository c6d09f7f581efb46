/*
 * Opens a prompt window when a tk2d button is pressed and fills its "msg" text with the system
 * text chosen by LoadTextMsg. goShop stores shopCate in Memory and then starts the main menu's
 * shop transition.
 */
using UnityEngine;

public class go_shopwin : MonoBehaviour {

    public GameObject showWindow;
    public int LoadTextMsg = 0;
    public int shopCate = 0;
    public bool NGUI_Object = false;


    void Start()
    {
        // NGUI objects get no tk2dButton hook, so StartEvent never runs from this script for them.
        // The handler is added only once, at Start.
        if(!NGUI_Object)
            gameObject.GetComponent<tk2dButton>().ButtonDownEvent += StartEvent;
    }

    void StartEvent(tk2dButton source)
    {
        // Nothing opens while touch input is off or while the scene target is already the shop.
        if(Memory.Instance.touch && Memory.Instance.toScene != "shop")
        {
            GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
            // The window prefab is placed at fixed world coordinates and must have a child named
            // "msg" carrying a tk2dTextMesh.
            GameObject alert = Instantiate(showWindow, new Vector3(320, 480, -270), Quaternion.identity) as GameObject;
            GameObject msgObj = alert.transform.FindChild("msg").gameObject;
            tk2dTextMesh thisMsg = msgObj.GetComponent<tk2dTextMesh>();

                thisMsg.text = msystem.TextLoad(LoadTextMsg);
                thisMsg.Commit();
        }
    }

    void goShop()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        if(Memory.Instance.touch)
        {
            // The category is written to Memory before mainmenu.goShop runs.
            Memory.Instance.shopCate = shopCate;
            GameObject.Find("main_btn").gameObject.GetComponent<mainmenu>().goShop();
        }
    }
}
