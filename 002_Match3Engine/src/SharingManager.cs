using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;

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

        settings = AssetBundlesLoader.Instance.GetSharingSettings(null, "SharingSettings");
        ogSettings = AssetBundlesLoader.Instance.GetOGSharingSettings(null, "OpenGraphSharingSettings");
    }

    public string GetFullPath(string path)
    {
        return Path.Combine(Application.persistentDataPath, path);
    }

    /// <summary>
    /// The native share sheet has no device to open on, so the callback is answered at once.
    /// </summary>
    public void Share(string title, string subject, string body, string path, Action callback)
    {
        Debug.Log("Share: " + title + " " + subject + " " + path);

        EventHelper.SafeCall(callback);
    }

    public void PostToFaceBook(string title, string body, string path, Texture2D texture, FacebookDelegate<IGraphResult> callback)
    {
        Dictionary<string, string> formData = new Dictionary<string, string>();
        formData["caption"] = title + "\n" + body;

        FB.API("me/photos", HttpMethod.POST, callback, formData);
    }

    public IEnumerator GetScreenShot(string path, Camera camera, bool saveToFile, Action<Texture2D> callback)
    {
        yield return new WaitForEndOfFrame();

        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.Apply();

        if (saveToFile)
        {
            File.WriteAllBytes(GetFullPath(path), texture.EncodeToPNG());
        }

        if (callback != null)
        {
            callback(texture);
        }
    }
}
