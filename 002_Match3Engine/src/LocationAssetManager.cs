/*
 * Scene component whose inspector-set list ties each bundle to atlases, sprite paths and target
 * SpriteRenderers. Awake and OnDestroy publish and clear the static Instance that
 * LocationBundlesController reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationAssetManager : MonoBehaviour
{
	public static LocationAssetManager Instance;

	public List<LocationPart> locationParts = new List<LocationPart>();

	[System.Serializable]
	public struct LocationPart
	{
		public string bundleName;
		public List<LocationSpritesAtlas> atlases;
	}

	[System.Serializable]
	public struct LocationSprites
	{
		public string spritePath;
		public List<SpriteRenderer> spriteRenderers;
	}

	[System.Serializable]
	public struct LocationSpritesAtlas
	{
		public string spriteAtlasName;
		public List<LocationSprites> assets;
	}

	public LocationPart GetPart(string bundleName)
	{
		// LocationPart is a struct, so when no name matches, Find returns a default part with a
		// null bundleName and null atlases.
		return locationParts.Find(x => x.bundleName == bundleName);
	}

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}
}
