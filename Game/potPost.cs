/*
 * Shows the price sign for an unbought pot and opens the purchase window when touched. LoadPotPost
 * must run after potId is set, as pot does.
 */
using UnityEngine;

public class potPost : MonoBehaviour
{
    public int potId;
    public GameObject potbuyWin;
    string priceID;

    public void LoadPotPost()
    {
        priceID = string.Format("pot{0}_buy_price", potId);
        // The title text key is potId + 7, e.g. pot 2 reads key 9.
        transform.FindChild("title").gameObject.GetComponent<UISysFontLabel>().Text = msystem.TextLoad(potId + 7);
        transform.FindChild("price").gameObject.GetComponent<UILabel>().text = msystem.GetPriceData(priceID)[1].ToString();

        // Price entry [0] picks the icon, 1 for coin and otherwise eru; [1] is the amount shown.
        if (msystem.GetPriceData(priceID)[0] == 1)
        {
            transform.FindChild("price_icon").gameObject.GetComponent<UISprite>().spriteName = "UI_coin_so";
        }
        else
        {
            transform.FindChild("price_icon").gameObject.GetComponent<UISprite>().spriteName = "UI_eru_so";
        }
    }

    void PotTouched()
    {
        GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
        GameObject goWindow = (GameObject)Instantiate(potbuyWin, new Vector3(320, 480, -350), Quaternion.identity);
        goWindow.GetComponent<potbuybtn>().setPotID(potId, gameObject);
    }
}
