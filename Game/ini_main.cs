/*
 * Spawns install-item windows from prefabs at screen position (320, 480): the info window at z
 * -300 and the buy window at z -340. Each window is configured right after Instantiate, and its
 * ShowWindow is called last.
 */
using UnityEngine;

using OwlDataAssetComponent;


public class ini_main : MonoBehaviour
{
    public GameObject ini_infoPanel;
    public GameObject ini_buyPanel;
    

    public void ShowInstallItemInfo(int ini_id)
    {
        GameObject infoPanel = Instantiate(ini_infoPanel, new Vector3(320, 480, -300), Quaternion.identity) as GameObject;
        ini_infowindow item_infowindow = infoPanel.GetComponent( typeof(ini_infowindow) ) as ini_infowindow;   
        item_infowindow.ShowWindow(ini_id);           
    }

    public void ShowInstallItemBuy(int ini_id, GameObject selobj)
    {
        GameObject infoPanel = Instantiate(ini_buyPanel, new Vector3(320, 480, -340), Quaternion.identity) as GameObject;
        ini_buywindow iteminfowindow = infoPanel.GetComponent( typeof(ini_buywindow) ) as ini_buywindow;   
        iteminfowindow.install_item_id = ini_id.ToString();
        iteminfowindow.select_object = selobj;
        iteminfowindow.ShowWindow();    
    }
}
