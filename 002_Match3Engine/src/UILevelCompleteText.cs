/*
 * A level-complete label that starts itself. Start caches the text and its color, builds a fully
 * transparent copy of that color, sets the localized text and calls ShowElement. ShowElement pops
 * a pooled particle effect at the label's position, fades the text in, holds it, fades it out, and
 * then destroys the object through HideElement. ShowElement relies on Start having set myText and
 * both colors.
 */
using DG.Tweening;
using Match3Engine;
using Match3Engine.ObjectPool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILevelCompleteText : UIElementBaseAnimation {

    private TMP_Text myText;
    private Color myTextColor;
    private Color myTextColorFade;
    private bool isAnimating;

    [SerializeField] private float fadeOnTime;
    [SerializeField] private float fadeOffTime;
    [SerializeField] private float delayTime;
    [SerializeField] private string localizationKey;

    private Sequence _appearSequence;

    private void Start() {
        myText = GetComponentInChildren<TMP_Text>();
        myTextColor = myText.color;
        // Same RGB with alpha 0, so the tweens change only the transparency.
        myTextColorFade = new Color(myTextColor.r, myTextColor.g, myTextColor.b, 0);
        myText.color = myTextColorFade;
        myText.text = Language.Get(localizationKey, "Match3");
        ShowElement();
    }
    
    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default) {
        isAnimating = true;

        // The Memento passes the spawn position and an identity rotation to the pooled effect.
        MonoSingleton<SessionAssistant>.Instance.Pool.Pop("LevelCompleteParticle",
            new AutoPushParticleEffect.Memento {
                position = transform.position,
                rotation = Quaternion.identity
            });

        _appearSequence = DOTween.Sequence();
        _appearSequence.Append(myText.DOColor(myTextColor, fadeOnTime));
        // SetDelay on the appended tween makes the text stay fully visible for delayTime. The
        // total length is fadeOnTime + delayTime + fadeOffTime; for example, 0.3 + 1 + 0.5 = 1.8s.
        _appearSequence.Append(myText.DOColor(myTextColorFade, fadeOffTime).SetDelay(delayTime));
        // Finishing the sequence destroys the label, so each instance plays only once.
        _appearSequence.OnComplete(() => { HideElement(); });
    }

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default) {
        isAnimating = false;
        Destroy(gameObject);
    }

    public override bool IsAnimationPlaying() {
        return isAnimating;
    }

    private void OnDestroy() {
        _appearSequence.Kill(true);
    }
}
