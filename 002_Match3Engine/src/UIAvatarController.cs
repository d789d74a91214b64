/*
 * Fills a scroll content with avatar choices. When Facebook login is active, the first entry has
 * id -1 and its picture is downloaded from the Graph API. Then comes one entry per sprite in the
 * Avatars database, with ids 0 upward. Init rebuilds the list only on its first call or after the
 * login state changes, and then marks the entry whose id matches the stored "aid" user input.
 * SetSelected highlights one element, deselects the rest and raises OnSelect.
 */
using Assets.Scripts.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIAvatarController : MonoBehaviour
{
	
    [SerializeField] RectTransform _content;
    [SerializeField] UIAvatarElement _avatarPrefab;
    public Action OnSelect;
	bool _inited = false;
    bool _fbLogged = false;
    static readonly string IMG_URL = "https://graph.facebook.com/{0}/picture?height=64&width=64";

    List<UIAvatarElement> _avatarElements = new List<UIAvatarElement>();
    public SpriteDataBase Avatars
    {
        get
        {
            return MonoSingleton<AssetBundlesLoader>.Instance
                .GetSpriteDataBase(string.Empty, "Avatars");
        }
    }

    public void Init()
	{
        // The content is reset to the origin on every call, even when the existing list is kept.
        _content.transform.localPosition = new Vector3(0, 0, 0);
        // Logging in or out adds or removes the Facebook entry, so a change in login state forces
        // a rebuild.
        if (_inited && _fbLogged.Equals(FacebookActions.IsFacebookLoggedIn()))
			return;
        
        _fbLogged = FacebookActions.IsFacebookLoggedIn();
        _inited = true;
        SpawnAvatars();
        ShowSelected();
    }

    [ContextMenu("SpawnAvatars")]
    void SpawnAvatars()
    {
        ClearAvatars();
        if (FacebookActions.IsFacebookLoggedIn())//facebook
        {
            UIAvatarElement elem = Instantiate(_avatarPrefab, _content);
            // A null sprite and id -1 mark the Facebook entry. Its image is filled in later by the
            // coroutine.
            elem.Init(null, -1);
            StartCoroutine(GetUserSpriteCoroutine(elem.avatarImage));
            _avatarElements.Add(elem);
        }
        var sprites = Avatars.GetList();
        for (int i = 0; i < sprites.Count; i++)
        {
            UIAvatarElement elem = Instantiate(_avatarPrefab, _content);
            elem.Init(sprites[i], i);
            _avatarElements.Add(elem);
        }
    }

    [ContextMenu("ClearAvatars")]
    void ClearAvatars()
    {
        for (int i = 0; i < _avatarElements.Count; i++)
            Destroy(_avatarElements[i].gameObject);
        _avatarElements.Clear();
    }

    IEnumerator GetUserSpriteCoroutine(Image image)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(string.Format(IMG_URL, FacebookActions.GetUserId()));
        // On a network error the entry keeps its prefab image.
        yield return www.Send();
        if (!www.isNetworkError)
        {
            var texture = DownloadHandlerTexture.GetContent(www);
            // The sprite covers the whole texture with a centred pivot.
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }


    void ShowSelected()
    {
        if (!MonoSingleton<GameController>.Instance.UserInputHasKey("aid"))
        {
            foreach (var avatar in _avatarElements)
                avatar.Deselect();
            return;
        }


        int id;
        try
        {
            // Text that is not a number, or is outside the Int16 range, makes the conversion
            // throw, and the id falls back to 0, the first database sprite.
            id = Convert.ToInt16(MonoSingleton<GameController>.Instance.GetUserInput("aid"));
        }
        catch
        {
            id = 0;
        }


        // A stored -1 means the Facebook avatar. Without login that entry is not built, so element
        // 0 is selected instead, which is the first database sprite.
        if (id.Equals(-1) && !FacebookActions.IsFacebookLoggedIn())
        {
            SetSelected(_avatarElements[0]);
            return;
        }


        // Elements before the match are deselected here, and SetSelected deselects the rest. If no
        // id matches, every element ends up deselected and OnSelect is not raised.
        foreach (var avatar in _avatarElements)
        {
            if (avatar.id.Equals(id))
            {
                SetSelected(avatar);
                break;
            }
            else
                avatar.Deselect();
        }

    }

    public void SetSelected(UIAvatarElement avatar)
    {
        foreach (var ava in _avatarElements)
        {
            if (ava == avatar)
                ava.Select();
            else
                ava.Deselect();
        }
        // OnSelect is also raised when ShowSelected calls this during Init, not only on taps.
        EventHelper.SafeCall(OnSelect);
    }
}
