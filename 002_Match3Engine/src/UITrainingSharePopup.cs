/*
 * Popup for sharing the current training item's share picture. Opening shows the Facebook and
 * native share buttons as the sharing settings allow, loads the picture and hides the game HUD.
 * ShareOnFacebook posts a quarter-size copy and closes the popup when the post callback arrives;
 * ShareNative writes a PNG to the sharing path, hands it to the native share and tracks the share.
 * Closing reports Accepted to the stored callback once and shows the HUD again unless a cutscene
 * is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;
using System.IO;

public class UITrainingSharePopup: UIPopupWindow
{
	public Image FotoImage;

	public GameObject SharingNativeButton;
	public GameObject SharingToFacebookButton;

	public override void OpenPopup(System.Action<PopupCallbackParameters> callback, bool queue = false)
	{
		base.OpenPopup(callback);

		GameSettings gameSettings = MonoSingleton<GameController>.Instance.GameSettings;

		SharingToFacebookButton.SetActive(gameSettings.sharingSettings.enableFBShare);
		SharingNativeButton.SetActive(gameSettings.sharingSettings.enableShare);


		FotoImage.sprite = MonoSingleton<Training.TrainingController>.Instance.currentTrainingItem.fbShareSprite.GetSource();

		// The callback is stored after the base call so that CloseWindow can invoke it.
		_callback = callback;

        if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
        {
            UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (window != null)
            {
                window.HideHUD();
            }
        }
	}

	public void ShareOnFacebook()
	{
		if (FotoImage.sprite == null)
		{
			Debug.LogError("Not Have Sprite for Share popup");
			return;
		}

		SharingItem sharingItem = MonoSingleton<SharingManager>.Instance.settings.GetItem(SharingManager.SharingType.Zoo);

		string title 	= Language.Get(sharingItem.title, "Facebook");
		string body 	= Language.Get(sharingItem.body, "Facebook");
		string snapshot = sharingItem.imagePath;

		// The texture is created at full size, then resized to a quarter of each side: a 1024 by
		// 768 picture is posted as 256 by 192.
		Texture2D texture = new Texture2D (FotoImage.sprite.texture.width, FotoImage.sprite.texture.height, TextureFormat.RGB24, false);
		texture.Resize 		(FotoImage.sprite.texture.width / 4, FotoImage.sprite.texture.height / 4);
		texture.SetPixels32	(DownscalePixels(FotoImage.sprite.texture, texture.width, texture.height));
		texture.Compress	(true);
		texture.Apply 		();

        MonoSingleton<SharingManager>.Instance.PostToFaceBook(title, body, snapshot, texture, OnPostToFacebookCallback);
	}

	/// <summary>
	/// Nearest-neighbour downscale: each target pixel takes the source pixel at the proportionally
	/// scaled row and column, using integer division. With a 1024-wide source and a 256-wide
	/// target, x = 3 samples source column 12.
	/// </summary>
	private static Color32[] DownscalePixels(Texture2D source, int width, int height)
	{
		Color32[] sourcePixels = source.GetPixels32();
		Color32[] result = new Color32[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				result[y * width + x] = sourcePixels[(y * source.height / height) * source.width + (x * source.width / width)];
			}
		}
		return result;
	}




	public void ShareNative()
	{
		if (FotoImage.sprite == null)
		{
			Debug.LogError("Not Have Sprite for Share popup");
			return;
		}

		StartCoroutine(ShaheTrainingNative());
	}

    private string fullPathNativeShare;

    /// <summary>
    /// All of the work runs within one frame; the single yield only makes this method a coroutine.
    /// </summary>
    private IEnumerator ShaheTrainingNative()
    {
        SharingItem sharingItem = MonoSingleton<SharingManager>.Instance.settings.GetItem(SharingManager.SharingType.Zoo);

        string title = Language.Get(sharingItem.title, "Facebook");
        string subject = Language.Get(sharingItem.subject, "Facebook");
        string body = string.Empty;
        string path = sharingItem.imagePath;

        Texture2D texture = new Texture2D(FotoImage.sprite.texture.width, FotoImage.sprite.texture.height, TextureFormat.RGB24, false);
        // The full-size pixels are copied into a new RGB24 texture, which drops alpha, before PNG
        // encoding.
        Color32[] pixels = FotoImage.sprite.texture.GetPixels32();

        texture.SetPixels32(pixels);

        texture.Apply();

        fullPathNativeShare = MonoSingleton<SharingManager>.Instance.GetFullPath(path);

        if (File.Exists(fullPathNativeShare))
        {
            File.Delete(fullPathNativeShare);
        }

        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(fullPathNativeShare, bytes);

        MonoSingleton<SharingManager>.Instance.Share(title, subject, body, fullPathNativeShare, null);

        TrackShareData trackData = new TrackShareData()
        {
            type = "app",
            screenSource = string.Format("animal_school_{0}", MonoSingleton<Training.TrainingController>.Instance.currentTrainingItem.key),
            triggeredBy = MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.shareAnalyticsData.trigBy
        };

        if(MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackShare(trackData);
        }

        yield return null;
    }

	/// <summary>
	/// Closing waits for the Facebook result but ignores its content, so a failed post also closes
	/// the popup.
	/// </summary>
	private void OnPostToFacebookCallback(Facebook.Unity.IGraphResult result)
    {
        CloseWindow();
    }

	public override void CloseWindow()
	{
		// The callback is cleared after it is called, so a second CloseWindow does not report
		// twice.
		if (_callback != null)
		{
			_callback(new PopupCallbackParameters() { CallbackType = PopupCallbackType.Accepted });
			
			_callback = null;
		}

		base.CloseWindow();

        // The HUD comes back only when no cutscene is running, so it stays hidden while an action
        // manager sequence is still in progress.
        if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI")
            && !MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
        {
            UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (window != null)
            {
                window.ShowHUD();
            }
        }
    }
}
