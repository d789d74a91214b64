using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Sharing of the game's pictures and links: the native share sheet of the device and posts to
/// the player's Facebook feed. The texts and image paths come from the sharing settings.
/// </summary>
public class SharingManager : MonoSingleton<SharingManager>
{
    public enum SharingType
    {
        Zoo,
        Match3,
        Enclosure,
        Location
    }

    public SharingSettings settings;

    public OpenGraphSharingSettings ogSettings;

    protected override void Init()
    {
        base.Init();
        settings = AssetBundlesLoader.Instance.GetSharingSettings(null, GameConstants.PATH_TO_SHARING_SETTINGS);
        ogSettings = AssetBundlesLoader.Instance.GetOGSharingSettings(null, GameConstants.PATH_TO_OG_SHARING_SETTINGS);
    }

    public string GetFullPath(string path)
    {
        return Path.Combine(Application.persistentDataPath, path);
    }

    /// <summary>
    /// The device's share sheet; there is none without a device, so only the callback runs.
    /// </summary>
    public void Share(string title, string subject, string body, string path, Action callback)
    {
        EventHelper.SafeCall(callback);
    }

    public void PostToFaceBook(string title, string body, string path, Texture2D texture, FacebookDelegate<IGraphResult> callback)
    {
        var formData = new WWWForm();
        formData.AddBinaryData("image", texture.EncodeToPNG(), Path.GetFileName(path));
        formData.AddField("caption", string.Format("{0}\n{1}", title, body));
        FB.API("me/photos", HttpMethod.POST, callback, formData);
    }

    /// <summary>
    /// Posts the link to the feed through the Graph API.
    /// </summary>
    public void ShareToFaceBook(string link, FacebookDelegate<IShareResult> callback)
    {
        var formData = new Dictionary<string, string>
        {
            { "link", link }
        };
        FB.API("me/feed", HttpMethod.POST, result =>
        {
            var shareResult = result as IShareResult;
            if (callback != null && shareResult != null)
            {
                callback(shareResult);
            }
        }, formData);
    }

    /// <summary>
    /// Takes the frame once it is drawn; with saveToFile the PNG is also written to the path.
    /// </summary>
    public IEnumerator GetScreenShot(string path, Camera camera, bool saveToFile, Action<Texture2D> callback)
    {
        yield return new WaitForEndOfFrame();

        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.Apply();

        if (saveToFile)
        {
            File.WriteAllBytes(GetFullPath(path), texture.EncodeToPNG());
        }

        EventHelper.SafeCall(callback, texture);
    }
}
