/*
 * Button handlers for a review prompt: each plays a touch or cancel sound, then passes the choice
 * to the mandrakehousemain component cached from mainPanel.
 */
using UnityEngine;

public class goto_review : MonoBehaviour {
	public GameObject mainPanel;
	private mandrakehousemain _mPanel;
	
	void Start () {
		_mPanel = mainPanel.GetComponent<mandrakehousemain>();
	}
	
	void AgreedReview()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
		_mPanel.SaveReviewAward();
	}
	
	void CloseWin()
	{
		GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysCancelSE();
		_mPanel.NotThisTime();
	}
}
