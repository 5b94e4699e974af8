// Stand-in for 2D Toolkit's sprite and sprite collection; the art is a blank placeholder, so any name gets an id.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public static tk2dSpriteCollectionData Shared = new tk2dSpriteCollectionData();
	public List<string> spriteNames = new List<string>();
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection = tk2dSpriteCollectionData.Shared;
	public int spriteId = -1;
	public Vector3 scale = Vector3.one;
	public Color color { get; set; } = new Color(1, 1, 1, 1);

	/// <summary>The name of the sprite shown, empty before any is set.</summary>
	public string SpriteName { get { return spriteId < 0 ? string.Empty : collection.spriteNames[spriteId]; } }

	public int GetSpriteIdByName(string name)
	{
		int id = collection.spriteNames.IndexOf(name);
		if (id < 0) {
			collection.spriteNames.Add(name);
			id = collection.spriteNames.Count - 1;
		}
		return id;
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}
}
