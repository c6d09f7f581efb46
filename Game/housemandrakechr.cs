/*
 * Shows one mandrake standing in a room and opens its detail card on tap. ShowHouseMandrake hides
 * the object when spriteName is "null" or when the character has no book entry of type 0.
 * Otherwise it plays the character's anime_default clip from the shared house animation and may
 * mirror it.
 */
using UnityEngine;

public class housemandrakechr : MonoBehaviour
{
	public string	spriteName;
	
	public void ShowHouseMandrake()
	{
		if (spriteName != "null")
		{			
			tk2dAnimatedSprite	housesprite = GetComponent<tk2dAnimatedSprite>();
			
			int mkey = Memory.Instance.mdataKey[spriteName];
			
			if (msystem.LoadBookData(0, mkey) > 0)
			{
				string mAnimeName;
				
				mAnimeName = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetDataById("mandrakeList", "anime_default", mkey.ToString());
				
				housesprite.anim = Memory.Instance.house_chara_ani as tk2dSpriteAnimation;
				housesprite.Play(mAnimeName);
				
				// With ints, Range(0,2) returns 0 or 1, so roughly half the characters face the
				// other way; key 1 is never flipped.
				int	chk_random = UnityEngine.Random.Range(0,2);
				
				if ((chk_random == 0) && (mkey != 1))
				{
					housesprite.FlipX();
				}
				
				// onair인 캐릭터 이면서 more인 경우만 이펙트 표시함
				// 이펙트 스프라이트 애니는 onair+more 일때만 표시됨 onair에서만 있는경우는 없음
				if (msystem.LoadBookData(1, mkey) < 1)
				{
					transform.FindChild("rare_fx").gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				transform.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			transform.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void	ViewMandrake()
	{
		GameObject	parentsObject = transform.parent.gameObject;
		
		// Reacts only while the parent sits at z -250; at any other depth the tap is ignored.
		if (parentsObject.transform.position.z == -250)
		{
			GameObject.Find("soundControl").gameObject.GetComponent<soundControl>().SysTouchSE();
			Memory.Instance.mandrakeDetail = spriteName;
			// mandrakeRare is reset to 0 before the card is created at (800, 0, -340) and started.
			Memory.Instance.mandrakeRare = 0;
			
			GameObject	mainObject = GameObject.Find("house(Clone)").gameObject;
			GameObject	mandrakeCard = mainObject.GetComponent<mandrakehousemain>().mandrakeDetail;
			GameObject	cardObject = Instantiate(mandrakeCard, new Vector3(800, 0, -340), Quaternion.identity) as GameObject;
			cardObject.GetComponent<mandrakeDetail>().ViewMandrakeStart();
		}
	}
}
