/*
 * A quest notification that slides into a top corner. ShowNotification sets the icon and localized
 * title and picks the right or left path. Each path anchors the panel to its corner, tweens it
 * from the hidden to the active position, waits _duration seconds in a coroutine, tweens it back,
 * and deactivates it. _tweener always holds the latest tween, so IsTweenerPlaying reports only
 * whether the current slide is moving.
 */
using System.Collections;
using Assets.Scripts.Quests;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestNotification : MonoBehaviour
{
    public Image questIconImage;
    public TMP_Text textElement;

    public Vector2 rightActivePosition;
    public Vector2 rightHiddenPosition;

    public Vector2 leftActivePosition;
    public Vector2 leftHiddenPosition;

    public RectTransform elementRectTransform;
    
    public float animDuration;
    
    private Tweener _tweener;
    private float _duration;
    
    public void ShowNotification(Quest quest, float duration, bool right)
    {
        gameObject.SetActive(true);
        
        // The icon is loaded from the "commonresources" bundle's UI/QuestIcons folder, using the
        // name the quest provides.
        questIconImage.sprite = AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "UI/QuestIcons", 
                                                                                        quest.GetQuestIconName(), "png"); 
        // The title key is the quest id plus ".Title". For example, id q1 gives the key q1.Title
        // in the "Quests" table.
        textElement.text = Language.Get($"{quest.Id}.Title", "Quests");

        // The hold time is stored here because the hide coroutines read it after the slide-in
        // completes.
        _duration = duration;

        if (right)
        {
            ShowNotificationRight();
        }
        else
        {
            ShowNotificationLeft();
        }
    }

    public bool IsTweenerPlaying()
    {
        // This is false during the hold between slide-in and slide-out, because the slide-in tween
        // has completed and no new tween exists yet.
        return _tweener != null && _tweener.IsPlaying();
    }

    void ShowNotificationRight()
    {
        // Vector2.one anchors the panel to the top-right corner, so the right positions are
        // offsets from that corner.
        elementRectTransform.anchorMin = Vector2.one;
        elementRectTransform.anchorMax = Vector2.one;
        elementRectTransform.anchoredPosition = rightHiddenPosition;
        
        _tweener = DOTween.To(() => { return elementRectTransform.anchoredPosition; },
                    v2 => { elementRectTransform.anchoredPosition = v2; },
                    rightActivePosition, animDuration).OnComplete(() =>
        {
            // The hide waits until the slide-in completes, so the hold time counts from when the
            // panel is fully visible.
            StartCoroutine(HideNotificationRightCoroutine());
        });
    }

    void ShowNotificationLeft()
    {
        // Vector2.up, which is (0, 1), anchors the panel to the top-left corner for the left
        // positions.
        elementRectTransform.anchorMin = Vector2.up;
        elementRectTransform.anchorMax = Vector2.up;
        elementRectTransform.anchoredPosition = leftHiddenPosition;
        
        _tweener = DOTween.To(() => { return elementRectTransform.anchoredPosition; },
                            v2 => { elementRectTransform.anchoredPosition = v2; },
                            leftActivePosition, animDuration).OnComplete(() =>
        {
            StartCoroutine(HideNotificationLeftCoroutine());
        });
    }

    IEnumerator HideNotificationRightCoroutine()
    {
        // WaitForSeconds uses scaled time, so the hold stretches or pauses with Time.timeScale.
        yield return new WaitForSeconds(_duration);
        
        HideNotificationRight();
    }

    IEnumerator HideNotificationLeftCoroutine()
    {
        yield return new WaitForSeconds(_duration);
        
        HideNotificationLeft();
    }
    
    void HideNotificationRight()
    {
        _tweener = DOTween.To(() => { return elementRectTransform.anchoredPosition; },
                            v2 => { elementRectTransform.anchoredPosition = v2; },
                            rightHiddenPosition, animDuration).OnComplete(SetGameObjectNotActive);
    }

    void HideNotificationLeft()
    {
        _tweener = DOTween.To(() => { return elementRectTransform.anchoredPosition; },
                            v2 => { elementRectTransform.anchoredPosition = v2; },
                            leftHiddenPosition, animDuration).OnComplete(SetGameObjectNotActive);
    }

    private void SetGameObjectNotActive()
    {
        gameObject.SetActive(false);
    }
}
