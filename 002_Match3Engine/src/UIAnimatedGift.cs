/*
 * Plays a gift-opening sequence on click. First the animator's Open state runs for one state
 * length. Then a spawned gift prefab moves and grows from spawnPosition to showPosition, and
 * finally it flies to a UI target chosen by gift type and is destroyed. The callback fires as soon
 * as the fly-out starts, not after it ends. isPlaying stays set until the fly-out finishes or the
 * object is disabled, which blocks repeat clicks. Subclasses override the virtual stages to change
 * each step.
 */
using System.Collections;
using DG.Tweening;
using Gifts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIAnimatedGift : MonoBehaviour
{
    public const  float  START_TWEEN_DURATION   = 1f;
    public const  float  FLY_TO_POINT_DURATION  = 0.666f;
    public const  float  FLY_TO_POINT_DELAY     = 0.1f; 
    public const  string OPENED_GIFT_ANIMATION = "Opened";
    public const  string OPEN_GIFT_ANIMATION   = "Open";
    public const  string CLOSE_GIFT_ANIMATION  = "Close";

    public Animator   animController;
    public GameObject showPosition;
    public GameObject spawnPosition;
    public Button     giftButton;
    
    /// <summary>
    /// Invoked with this object when the fly-out begins. It is called without a null check, so it
    /// has to be assigned before a click.
    /// </summary>
    public UnityAction<UIAnimatedGift> callback;
    /// <summary>
    /// Gift data that chooses the prefab in Spawn and the fly target in SendGiftEnd.
    /// </summary>
    public GiftNode Origin;

    /// <summary>
    /// The spawned visual. After SendGiftEnd destroys its object, Unity's null check reports it as
    /// missing, so the next Spawn creates a fresh one.
    /// </summary>
    public UIBaseGift gift = null;

    private bool isPlaying;

    public void OnGiftClick()
    {
        // Clicking again before the animation ends is ignored.
        if (isPlaying) return;
        isPlaying = true;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        yield return StartCoroutine(OpenGift());
        yield return StartCoroutine(SendGiftStart());
        // This is started without waiting, so the callback below runs while the gift is still
        // flying. The wrapper clears isPlaying only when the flight ends.
        StartCoroutine(SendGiftEndAndRelease());
        
        callback.Invoke(this);
    }
    
    private IEnumerator SendGiftEndAndRelease()
    {
        yield return StartCoroutine(SendGiftEnd());
        isPlaying = false;
    }

    /// <summary>
    /// Deactivating the object stops its coroutines before SendGiftEndAndRelease can clear the
    /// flag. It is reset here so clicks work again.
    /// </summary>
    private void OnDisable()
    {
        isPlaying = false;
    }

    public virtual IEnumerator SendGiftStart()
    {
        Spawn();

        var path = new Vector3[] { gift.transform.position, showPosition.transform.position };
        Tween startTween = gift.transform.DOPath(path, START_TWEEN_DURATION);
        // The scale is set to 0.5 before the sequence plays, so the gift grows from half size to
        // full size over the same second it moves.
        gift.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        Tween scaleTween = gift.transform.DOScale(Vector3.one, START_TWEEN_DURATION);
        
        Sequence sequence = DOTween.Sequence();
        
        // Joining both tweens makes the move and the scale run at the same time rather than one
        // after the other.
        sequence.Join(startTween);
        sequence.Join(scaleTween);
        
        sequence.Play();
        yield return new WaitUntil(() => !sequence.IsPlaying());
    }
    
    public virtual IEnumerator SendGiftEnd()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(() =>
        {
            Destroy(gift.gameObject);
        });

        // Currency gifts fly to that currency's counter; every other gift flies to the heart
        // notification item.
        if (Origin is ICurrencyGift currencyGift)
        {
            var tween = gift.gameObject.FlyToPoint(showPosition,
                    GameObjectExtensions.GetCurrencyItemOnGameUI(currencyGift.ValueType),
                    FLY_TO_POINT_DURATION, DG.Tweening.PathType.CatmullRom).SetDelay(FLY_TO_POINT_DELAY);
                
            sequence.Join(tween);
        }
        else
        {
            var tween = gift.gameObject.FlyToPoint(showPosition,
                GameObjectExtensions.GetItemOnGameUI(GameObjectExtensions.TargetObject.HEART_NOTIFICATION),
                FLY_TO_POINT_DURATION, DG.Tweening.PathType.CatmullRom).SetDelay(FLY_TO_POINT_DELAY);
                
            sequence.Join(tween);
        }

        // The gift is reparented before the sequence plays, so it stops being a child of
        // spawnPosition during the flight.
        gift.transform.SetParent(UIMainController.Instance.transform);
        
        sequence.Play();
        yield return new WaitUntil(() => !sequence.IsPlaying());
    }
    
    public virtual void Opened()
    {    
        animController.SetBool(OPENED_GIFT_ANIMATION, true);
    }
    
    public virtual IEnumerator OpenGift()
    {
        if (animController)
        {
            animController.Play(OPEN_GIFT_ANIMATION);
            // This waits one length of the current layer-0 state before the gift spawns. Without
            // an animator, the open step finishes at once.
            yield return new WaitForSeconds(animController.GetCurrentAnimatorStateInfo(0).length);
        }
    }
    
    public virtual void CloseGift()
    {
        if (animController)
        {
            animController.Play(CLOSE_GIFT_ANIMATION);
            // Update(0) applies the Close state immediately instead of on the next frame.
            animController.Update(0f);
        }
    }

    public virtual void Spawn()
    {
        if (!gift)
        {
            // The clone is placed under spawnPosition as its last child, so it draws above its
            // siblings.
            gift = gameObject.InstantiateClone(Origin.GetPrefab(), spawnPosition.transform, Sibling.SetAsLastSibling);
            gift.Origin                    = Origin;
            gift.transform.localScale      = Vector3.one;
            gift.transform.localEulerAngles = Vector3.one;
        }
    }

    public virtual void Clear()
    {
        if (gift)
        {
            DestroyObject(gift.gameObject);
            // The field is nulled so a later Spawn builds a new visual.
            gift = null;
        }
    }
}
