/*
 * A two-blind blackout overlay. Show drops the top blind's lower anchor from 1 to 0.45 and raises
 * the bottom blind's upper anchor from 0 to 0.55, so the blinds overlap across the middle, and
 * then reveals the localized text. Hide reverses both blinds and deactivates the object. All
 * tweens target this component, so DOTween.Kill(this) stops any show or hide already running.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIBlackoutScreen : MonoBehaviour
{
    public TMP_Text textElement;

    public RectTransform bottomBlind;
    public RectTransform topBlind;
    public float animDuration = 1f;
    
    private Tweener _topTweener;

    public void Show(string textKey)
    {
        gameObject.SetActive(true);

        if (!string.IsNullOrEmpty(textKey))
        {
            // The text stays hidden while the blinds move. ShowTextElement reveals it when the
            // bottom tween completes.
            textElement.gameObject.SetActive(false);    
            textElement.text = Language.Get(textKey, "Dialogues");    
        }
        else
        {
            // With empty text, ShowTextElement leaves the element hidden.
            textElement.text = string.Empty;
        }

        DOTween.Kill(this);
        // The anchor snaps to its start value, so each Show runs the full distance even if a Hide
        // was interrupted.
        topBlind.anchorMin = new Vector2(0, 1);
        DOTween.To(() => { return topBlind.anchorMin; },
                    v2 => { topBlind.anchorMin = v2; },
                    new Vector2(0, 0.45f), animDuration).SetTarget(this);

        bottomBlind.anchorMax = new Vector2(1, 0);
        // Only the bottom tween has a completion callback. Both tweens use animDuration, so they
        // finish together.
        _topTweener = DOTween.To(() => { return bottomBlind.anchorMax; },
                    v2 => { bottomBlind.anchorMax = v2; },
                    new Vector2(1, 0.55f), animDuration).SetTarget(this).OnComplete(ShowTextElement);
    }

    public void Hide()
    {
        // The text is hidden before the blinds open again.
        textElement.gameObject.SetActive(false);
        DOTween.Kill(this);
        DOTween.To(() => { return topBlind.anchorMin; },
                    v2 => { topBlind.anchorMin = v2; },
                    new Vector2(0, 1), animDuration).SetTarget(this);

        _topTweener = DOTween.To(() => { return bottomBlind.anchorMax; },
                    v2 => { bottomBlind.anchorMax = v2; },
                    new Vector2(1, 0), animDuration).SetTarget(this).OnComplete(SetGameObjectNotActive);
    }

    void ShowTextElement()
    {
        if (!string.IsNullOrEmpty(textElement.text))
        {
            textElement.gameObject.SetActive(true);
        }
    }
    private void SetGameObjectNotActive()
    {
        gameObject.SetActive(false);
    }
}
