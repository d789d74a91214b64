/*
 * Pooled button for one building skin option: SetSkin stores the option, disables the button for
 * locked skins and loads the skin sprite from the commonresources bundle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomizeBuildingElement : MonoBehaviour, IPoolableObject
{
	#region Unity

	public Image mainSprite;
	public Button button;
	
	#endregion
	
	#region Properties

	public BuildingSkinOption SkinOption { get; private set; }

	#endregion
	
	public void SetSkin(BuildingSkinOption skinOption)
	{
		SkinOption = skinOption;

		button.interactable = SkinOption.status != Shop.Status.locked;

		mainSprite.sprite = AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "Customization", SkinOption.UISprite, "png");
	}
	
	#region Pooling
	public void Reset()
	{
	}

	public void InitPool()
	{
	}
	#endregion
}
