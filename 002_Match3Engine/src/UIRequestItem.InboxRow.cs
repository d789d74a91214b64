/*
 * Inbox row for a lives request. Setting Origin fills the sender name, sets the arrow and the
 * accept or send label by request type, and starts downloading the sender's picture into
 * iconImage. Clicking hands the row back to its request through OnItemClick.
 */
using System.Collections;
using API.Other;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class UIRequestItem : UIObject<RequestInfo>
{
    public Image iconImage;
    public Image itemImage;
    public TMPro.TMP_Text OperationTextElement;
    public TMPro.TMP_Text NameTextElement;
    public Image arrowIconImage;

    public UILivesInboxContainer InboxContainer { get; set; }

    protected override void OnOriginSet()
    {
        NameTextElement.text = Origin.Sender.Name;

        if (Origin.Type == RequestInfo.RequestType.Gift)
        {
            arrowIconImage.rectTransform.localScale = new Vector3(1, 2, 1); // Вверх
            OperationTextElement.text = Language.Get("LivesInbox.ItemAcceptLabel", "Facebook");
        }
        else
        {
            // A negative y mirrors the arrow vertically while keeping the doubled height used for
            // gifts.
            arrowIconImage.rectTransform.localScale = new Vector3(1, -2, 1); //Вниз
            OperationTextElement.text = Language.Get("LivesInbox.ItemSendLabel", "Facebook");
        }

        // Each Origin assignment starts another download, and StartCoroutine needs the row's
        // GameObject to be active.
        StartCoroutine(GetUserImage());
    }

    public virtual GameObject GetGiftPrefabForMove()
    {
        return null;
    }

    public virtual void OnButtonClick()
    {
        Origin.OnItemClick(this);
    }

    private IEnumerator GetUserImage()
    {
        var req = UnityWebRequest.Get(Origin.Sender.PictureUrl);
        yield return req.SendWebRequest();

        if (req.isNetworkError)
        {
            Debug.LogFormat("Error: {0}", req.error);
            yield break;
        }

        // Only 403 and 404 stop here. Other HTTP error codes fall through, and their response body
        // is handed to LoadImage.
        if (req.responseCode == 404 || req.responseCode == 403)
        {
            Debug.LogFormat("Error: {0}", req.responseCode);
            yield break;
        }

        // LoadImage replaces the texture's size and format with those of the downloaded image, so
        // the sprite rect below uses the loaded width and height, not 128.
        var texture = new Texture2D(128, 128, TextureFormat.DXT1, false);
        texture.LoadImage(req.downloadHandler.data);

        iconImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
