// Stand-in for the tk2d plug-in: sprites that keep their collection and sprite id, text meshes that keep their text, buttons that keep their handlers.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	/// <summary>Sprite names of the collection; a blank placeholder collection learns each name asked of it.</summary>
	public List<string> spriteNames = new List<string>();
	public Texture[] textures = new Texture[0];
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	public tk2dSpriteCollectionData collection { get { return Collection ?? (Collection = new GameObject("collection").AddComponent<tk2dSpriteCollectionData>()); } }

	public int GetSpriteIdByName(string name)
	{
		int id = collection.spriteNames.IndexOf(name);
		if (id < 0) { collection.spriteNames.Add(name); id = collection.spriteNames.Count - 1; }
		return id;
	}

	/// <summary>The name of the sprite shown, for a run to read.</summary>
	public string CurrentSpriteName { get { return spriteId >= 0 && spriteId < collection.spriteNames.Count ? collection.spriteNames[spriteId] : null; } }

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		spriteId = newSpriteId;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}

public class tk2dSpriteAnimation : MonoBehaviour { }

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimation anim;
	/// <summary>The clip playing, for a run to read.</summary>
	public string clipPlaying;
	public void Play(string name) { clipPlaying = name; }
	/// <summary>Mirrors the sprite: the sign of scale.x turns, as tk2d does.</summary>
	public void FlipX() { scale.x = -scale.x; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public void Commit() { }
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;
	public string buttonDownSprite, buttonUpSprite, buttonPressedSprite;
	public GameObject targetObject;
	public string messageName = "";

	/// <summary>A touch on the button, as the player's tap does: the handlers, then the message to the target object.</summary>
	public void Press()
	{
		if (ButtonDownEvent != null) ButtonDownEvent(this);
		if (ButtonPressedEvent != null) ButtonPressedEvent(this);
		if (targetObject != null && messageName != "") targetObject.SendMessage(messageName);
	}
}
