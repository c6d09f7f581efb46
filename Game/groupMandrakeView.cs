/*
 * Sets up one button in a mandrake group view: the GameObject's name picks a column of the
 * "mandrakeGroup" table for Memory.Instance.GroupDetail, which gives a sprite name. A "null" entry
 * destroys the object. A mandrake with no book record shows the "mandrake_empty" sprite and gets
 * no press handler. A recorded one shows its own sprite and opens its detail scene when pressed.
 */
using UnityEngine;

public class groupMandrakeView : MonoBehaviour {

	public GameObject loadScr;

	private string spriteName;
	
	void Start () {
	
		tk2dBaseSprite tk2dSprite1 = GetComponent<tk2dBaseSprite>();
		
		spriteName = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("mandrakeGroup", gameObject.transform.name, Memory.Instance.GroupDetail.ToString());

		
		// The sprite is set before the "null" check; when the check fails the object is destroyed
		// right after.
		tk2dSprite1.spriteId = tk2dSprite1.GetSpriteIdByName(spriteName);
				
		if(spriteName != "null")
		{
			// Memory.Instance.mdataKey maps the sprite name to the key for the book lookup; a
			// value of 0 or less counts as not yet recorded.
			if(msystem.LoadBookData(0, Memory.Instance.mdataKey[spriteName]) <= 0)
			{
				GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName("mandrake_empty");
				GetComponent<tk2dButton>().buttonPressedSprite = "mandrake_empty";
				GetComponent<tk2dButton>().buttonDownSprite = "mandrake_empty";
				GetComponent<tk2dButton>().buttonUpSprite = "mandrake_empty";
			}
			else
			{
				GetComponent<tk2dButton>().buttonPressedSprite = spriteName;
				GetComponent<tk2dButton>().buttonDownSprite = spriteName;
				GetComponent<tk2dButton>().buttonUpSprite = spriteName;
				
				GetComponent<tk2dButton>().ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(ShowMandrakeInfo);
			}
				
		}
		else{
			GameObject.DestroyObject(gameObject.transform.gameObject);}
	}

	void ShowMandrakeInfo(tk2dButton source)
	{
		//To TemporaryArea
        Memory.Instance.toScene = "mandrake";
        Memory.Instance.fromScene = "group";
		Memory.Instance.mandrakeDetail = spriteName;
		Memory.Instance.mandrakeRare = 0;
		Instantiate(loadScr, new Vector3(320f, 480f, -190f), Quaternion.identity);		
	}
}
