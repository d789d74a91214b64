/*
 * Re-applies a TMP_Text style at start and on each language switch, and per language can swap a
 * font asset's atlas texture for one loaded from the "settings" asset bundle.
 */
using System;
using TMPro;
using UnityEngine;
using static GameSettings;

[RequireComponent(typeof(TMP_Text))]
public class LocalizedTextStyleComponent : TextStyleComponent, ILocalize {
    public void OnLanguageSwitch() {
        ApplyStyle();
    }

    private void Start() {
        ApplyStyle();
    }    
}

[Serializable]
public struct TextStyleAtlass {
	public LanguageCode code;
	public TMP_FontAsset asset;
	public string atlassPath;
	public string atlassBundle;
	public string atlassName;

	public void LoadAtlass() {
		Texture2D atlass = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<Texture2D>("settings", atlassPath, true);
		// A missing or destroyed texture leaves the font's atlas and material unchanged.
		if (atlass) {
			asset.atlas = atlass;
			asset.material.mainTexture = atlass;
		}
	}
}
