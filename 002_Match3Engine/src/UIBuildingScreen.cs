/*
 * Shows and hides a letterbox screen made of two blinds and an optional localized caption. Awake
 * stores the blinds' initial anchors. Show restores those anchors, slides the top blind down and
 * the bottom blind up by 690 units over animDuration, and reveals the caption once the bottom
 * tween completes. Hide hides the caption, tweens the anchors toward the screen edges, and
 * deactivates the object when that tween finishes.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIBuildingScreen: MonoBehaviour 
{
    public TMP_Text textElement;
    public RectTransform bottomBlind;
    public RectTransform topBlind;

    private Tweener _topTweener;

    private Vector2 _topAnchorMin;
    private Vector2 _bottomAnchorMax;

    private void Awake()
    {
        _topAnchorMin = topBlind.anchorMin;
        _bottomAnchorMax = bottomBlind.anchorMax;
    }

    public float animDuration = 1;

    public void Show(string textKey)
    {
        gameObject.SetActive(true);
        if (!String.IsNullOrEmpty(textKey))
        {
            // The caption stays hidden while the blinds move; ShowTextElement switches it on
            // afterwards only if its text is not empty.
            textElement.gameObject.SetActive(false);
            textElement.text = Language.Get(textKey, "Dialogues");
        }
        else
        {
            textElement.text = String.Empty;
        }

        // Restoring the anchors saved in Awake undoes the anchor tweens of an earlier Hide before
        // the slide begins.
        topBlind.anchorMin = _topAnchorMin;
        bottomBlind.anchorMax = _bottomAnchorMax;
        topBlind.anchoredPosition = new Vector2(0, 0);
        DG.Tweening.DOTween.To(() => topBlind.anchoredPosition,
            v2 =>topBlind.anchoredPosition = v2,
            new Vector2(0, -690), animDuration);

        bottomBlind.anchoredPosition = new Vector2(0, 0);
        _topTweener = DG.Tweening.DOTween.To(() => bottomBlind.anchoredPosition,
            v2 => bottomBlind.anchoredPosition = v2,
            new Vector2(0, 690), animDuration);
        _topTweener.OnComplete(ShowTextElement);
    }

    public void Hide()
    {
        textElement.gameObject.SetActive(false);
        DG.Tweening.DOTween.To(() =>topBlind.anchorMin,
            v2 => topBlind.anchorMin = v2,
            new Vector2(0, 1), animDuration);
        _topTweener = DG.Tweening.DOTween.To(() => bottomBlind.anchorMax,
            v2 => bottomBlind.anchorMax = v2,
            new Vector2(1, 0), animDuration);

        _topTweener.OnComplete(SetGameObjectNotActive);
    }

    private void ShowTextElement()
    {
        if(!String.IsNullOrEmpty(textElement.text))
            textElement.gameObject.SetActive(true);
    }

    private void SetGameObjectNotActive()
    {
        gameObject.SetActive(false);
    }

}
