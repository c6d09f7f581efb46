/*
 * Only writes the given install item id to the debug log.
 */
using UnityEngine;

public class main_buyinstallItem : MonoBehaviour {

   public void BuyInstallItem(string installItemId)
   {
       Debug.Log("Buy Install Item " + installItemId);
   }
}
