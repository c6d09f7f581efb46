/*
 * Sets up the shop's category tabs: it hides those turned off by settings, marks the others as
 * normal, highlights the current category and relayouts the grid.
 */
using UnityEngine;
using OwlDataAssetComponent;

public class shopcatemenu : MonoBehaviour {

	
	public GameObject Grid;
	public GameObject[] CetaMenu = new GameObject[5];
	
	public void StartCategory()
	{
		
		
		for(int i = 0; i < CetaMenu.GetLength(0) ; i ++)
		{
            // Tab 3 is hidden when "shop_newseed_open" is "0", tab 1 when "shop_heart_open" is
            // "0", and tab 4 always.
            if(i == 3 && OwlDataAssetManager.Instance.FindData("setting","name","shop_newseed_open")[0]["value"] == "0")
            {
                CetaMenu[i].SetActiveRecursively(false);
            }
            else if(i == 1 && OwlDataAssetManager.Instance.FindData("setting","name","shop_heart_open")[0]["value"] == "0")
            {
                CetaMenu[i].SetActiveRecursively(false);
            }
            else if (i == 4)
            {
                CetaMenu[i].SetActiveRecursively(false);
            }
			else
            {
                CetaMenu[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "UI_btn_normal_02";
            }
		}
		
		// Applied after the loop so that the highlight overrides the reset;
		// Memory.Instance.shopCate must be a valid index into CetaMenu.
		CetaMenu[Memory.Instance.shopCate].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "UI_btn_normal_03";
		Grid.GetComponent<UIGrid>().repositionNow = true;
	}
}
