/*
 * Applies a font asset and material to a text element. When fallback is enabled and the "settings"
 * asset bundle is not loaded yet, it uses the fallback pair instead. Otherwise the material
 * receives the font's atlas as its texture. ApplyFont then fills in a missing atlas from the
 * bundle's atlas settings when it can, and assigns the font and material only once an atlas
 * exists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextStyleFontAsset : TextStyleBase
{
    public TMP_FontAsset fontAsset;
    public Material material;

    public bool usefallback;
    public TMP_FontAsset fallbackFontAsset;
    public Material fallbackMaterial;

    private Material _editorMaterial;
    private TextStyleAtlassesSettings settings;

    public override void ApplyStyle(TMP_Text textElement)
    {
        if (usefallback && !IsFontBundlesLoaded())
        {
            ApplyFont(textElement, fallbackFontAsset, fallbackMaterial);
        }
        else
        {
            // Only an empty texture is filled here, but ApplyFont sets the atlas on the material
            // again anyway whenever an atlas exists.
            if (material.mainTexture == null)
            {
                material.mainTexture = fontAsset.atlas;
            }
            ApplyFont(textElement, fontAsset, material);
        }
    }

    private void ApplyFont(TMP_Text textElement, TMP_FontAsset pFontAsset, Material pMat)
    {
        if (pFontAsset.atlas == null && MonoSingleton<AssetBundlesLoader>.HasInstance && MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded("settings"))
        {
            settings = MonoSingleton<AssetBundlesLoader>.Instance.GetTextStyleAtlassesSettings(null, "TextStyleAtlassesSettings");

            var atlass = settings.CurrentAtlass;
            atlass.LoadAtlass();

            // Writes onto the font asset object itself, so later calls find the atlas already set
            // and skip this lookup.
            pFontAsset.atlas = settings.CurrentAtlass.asset.atlas;
        }

        if (pFontAsset.atlas != null)
        {
            textElement.font = pFontAsset;
            if(pMat != null)
            {
                pMat.mainTexture = pFontAsset.atlas;
                textElement.fontSharedMaterial = pMat;
            }
        }
    }

    private bool IsFontBundlesLoaded()
    {
        return MonoSingleton<AssetBundlesLoader>.HasInstance && MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded("settings");
    }
}
