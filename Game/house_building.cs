/*
 * Shows a fixed house grid image: ViewImage switches to the shared room sprite collection, which
 * must already be in Memory, and selects the sprite named image_file.
 */
using UnityEngine;

public class house_building : MonoBehaviour
{
	public string image_file;
	
	public void ViewImage()
	{
		tk2dBaseSprite tmpSprite = GetComponent<tk2dBaseSprite>();
		tk2dSpriteCollectionData house_room_collection = Memory.Instance.house_room_collection as tk2dSpriteCollectionData;
		tmpSprite.SwitchCollectionAndSprite(house_room_collection, 0);
		tmpSprite.spriteId = tmpSprite.GetSpriteIdByName(image_file);
	}
}
