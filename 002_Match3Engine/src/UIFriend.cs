/*
 * One friend row. Setting its Friend origin shows the name and starts a coroutine that downloads
 * the profile picture into the icon. Active is a selection flag mirrored by the checkbox icon: a
 * click toggles it, and Check sets it directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIFriend : UIObject<Friend>
{
    public Image iconImage;
    public TMPro.TMP_Text nameTextElement;
    public GameObject iconCheckbox;

    public bool Active = true;

    protected override void OnOriginSet()
    {
        nameTextElement.text = Origin.UserInfo.Name;
        StartCoroutine(GetUserImage());
    }

    public void OnButtonClick()
    {
        Active = !Active;
        iconCheckbox.SetActive(Active);
    }

    public void Check(bool op)
    {
        Active = op;
        iconCheckbox.SetActive(op);
    }

    private IEnumerator GetUserImage()
    {
        UnityWebRequest req = UnityWebRequest.Get(Origin.UserInfo.PictureUrl);

        yield return req.SendWebRequest();

        if (req.isNetworkError)
        {
            Debug.LogFormat("Error: {0}", req.error);
        }
        else
        {
            // A 404 or 403 response stops the coroutine without touching the icon, so the current
            // sprite stays.
            if (req.responseCode == 404 || req.responseCode == 403)
            {
                Debug.LogFormat("Error: {0}", req.responseCode);
                yield break;
            }

            // LoadImage replaces the texture's size with that of the decoded image, so the sprite
            // rect below reads the width and height after loading.
            Texture2D texture = new Texture2D(128, 128, TextureFormat.RGBA32, false);

            texture.LoadImage(req.downloadHandler.data);

            iconImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
