/*
 * Asset list of sprite data searched for a sprite by name, either across all entries or within one
 * atlas by its name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Location/SpriteAssetDataBase")]
public class SpriteAssetDataBase : ScriptableObject
{
	public SpriteAssetDataBase subSpriteAssetDataBase;

	public List<SpriteAssetData> spriteAssetDatas = new List<SpriteAssetData>();

	public Sprite FindSprite(string name)
	{
		// Entries are tried in list order and the first non-null sprite wins.
		foreach (SpriteAssetData spriteAssetData in spriteAssetDatas)
		{
			Sprite sprite = spriteAssetData.GetSprite(name);
			if (sprite != null)
			{
				return sprite;
			}
		}
		// Both misses log an error and return null.
		Debug.LogErrorFormat("Cant find sprite {0}", name);
		return null;
	}

	public Sprite FindSprite(string name, string atlasName)
	{
		// Only the first entry whose atlas name matches is searched.
		SpriteAssetData spriteAssetData = spriteAssetDatas.Find((SpriteAssetData x) => x.atlass.name == atlasName);
		if (spriteAssetData == null)
		{
			Debug.LogErrorFormat("Cant find sprite data base {0}", atlasName);
			return null;
		}
		Sprite sprite = spriteAssetData.GetSprite(name);
		if (sprite != null)
		{
			return sprite;
		}
		Debug.LogErrorFormat("Cant find sprite {0}", name);
		return null;
	}
}
