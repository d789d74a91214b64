/*
 * Match3 share window. On open, it shows or hides the share buttons according to the game's
 * sharing settings. It also sets the title and turns the stored texture into a sprite. Closing it
 * closes windows through AutoCloseAllWindow and opens LevelComplete.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIMatch3ShareWindow : UIShareWindow
{
	public TMP_Text titleText;
	public GameObject sharingButton;
	public GameObject sharingToFacebookButton;

	protected override void OnOpenWindow()
	{
		base.OnOpenWindow();

		var gameSettings = MonoSingleton<GameController>.Instance.GameSettings;

		sharingButton.SetActive(gameSettings.sharingSettings.enableShare);
		sharingToFacebookButton.SetActive(gameSettings.sharingSettings.enableFBShare);

		titleText.text = title;
		// Needs texture set through SetData beforehand. The sprite covers the whole texture, has a
		// centered pivot and uses 100 pixels per unit; for example, a 512×256 texture becomes
		// 5.12×2.56 units.
		mainImage.sprite = Sprite.Create(texture,
			new Rect(0, 0, (float) texture.width, (float) texture.height), Vector2.one * 0.5f, 100);
	}

	protected override void OnCloseWindow()
	{
		base.OnCloseWindow();

		MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
		MonoSingleton<UIMainController>.Instance.GetWindow("LevelComplete").OpenWindow();
	}
}
