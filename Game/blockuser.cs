/*
 * Offers two actions: open a fixed web page in the browser, or destroy this window.
 */
using UnityEngine;

public class blockuser : MonoBehaviour
{

		void OpenHomepage ()
		{
				Application.OpenURL ("http://homepage.example/");
		}

	void CloseWin ()
	{
		Destroy (this.gameObject, 0f);
	}

}
