/*
 * Animates a gift box with DOTween: an idle pulse loop and an opening sequence that flies the lid
 * off, slides the front and back, and sends each child of giftsGroup along a path. The sequence
 * then scales in the collect button and raises OnCompleteBattonReady. isOpened blocks a second
 * opening, and doMove records that the front and back were shifted so that a reset undoes the
 * shift once. Disabling the object restores the lid, the sides and the button scale.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

public class UIGiftPopup : UIPopupWindow
{
    public GameObject GetGiftButton;
    public Transform gift; //common gift
    public Transform giftTop; //top part of gift
    public Transform giftsGroup; //container for gifts
    public Transform giftFront; //front layer of opened gift
    public Transform giftBack;  //back of the gift
    public AnimationCurve giftAppeareEase; //motion style for opened materials

    public event Action OnCompleteBattonReady;

    [SerializeField]
    protected Vector3 giftTopFlyAwayPosition; //top for gift after open animation

    [SerializeField]
    protected Vector3 giftTopPosition;

    [SerializeField]
    protected Vector3[] giftTargetPoints; //base path for gifts after open animation

    [SerializeField]
    protected Vector3 giftFrontNewPosition; //move direction for front and back gift sides

    protected bool isClosed;

    protected bool isOpened;

    protected Sequence giftIdle; //common gift idle animation

    protected Sequence giftOpen; //anim for click on gift and opening it

    private bool doMove;

    public virtual void OpenGift()
    {
        // A call made after opening and before RestoreGiftDefaults does nothing, and so does a
        // call while the object is inactive in the hierarchy.
        if (isOpened || !gameObject.activeInHierarchy)
        {
            return;
        }

        isOpened = true;

        // Kill(false) stops the idle loop without completing it. Its OnKill callback sets the gift
        // scale back to one.
        giftIdle.Kill(false);

        giftOpen = DOTween.Sequence();
        giftOpen.Append(giftTop.DOLocalMove(giftTopFlyAwayPosition, 0.5f));
        giftOpen.Join(giftTop.DORotate(new Vector3(0f, 0f, -90f), 0.5f));

        giftOpen.Join(giftFront.DOLocalMove(giftFront.localPosition + giftFrontNewPosition, 0.3f));
        giftOpen.Join(giftBack.DOLocalMove(giftBack.localPosition + giftFrontNewPosition, 0.3f));

        // At 0.25 seconds, while the 0.3 second side slide is still running, the gifts start
        // flying out.
        giftOpen.InsertCallback(0.25f, delegate
        {
            GiftAppearAnimation();
        });

        giftOpen.OnComplete(delegate
        {
            giftTop.gameObject.SetActive(false); // Disable top part of gift
            EnableCompleteButton();
        });
        giftOpen.Play().SetEase(giftAppeareEase);

        doMove = true;
    }

    public virtual void OnDisable() 
    {
        RestoreGiftDefaults();
    }

    public virtual void OnEnable()
    {
    }

    protected virtual void ResetGiftTopTransform()
    {
        if(giftTop == null)
        {
            return;
        }
        giftTop.localPosition = giftTopPosition;
        giftTop.localEulerAngles = Vector3.zero;

        giftTop.gameObject.SetActive(true);

        // This undoes the giftFrontNewPosition shift added in OpenGift, and only if that shift
        // happened, so repeated resets do not push the sides further each time.
        if (doMove)
        {
            giftFront.transform.localPosition -= giftFrontNewPosition;
            giftBack.transform.localPosition -= giftFrontNewPosition;
            doMove = false;
        }
    }    

    protected virtual void RestoreGiftDefaults()
    {
        isClosed = false;
        isOpened = false;

        ResetGiftTopTransform();

        // The button starts at zero scale, and EnableCompleteButton grows it to 1 over 0.5
        // seconds.
        GetGiftButton.transform.localScale = Vector3.zero;
    }

    protected virtual void EnableCompleteButton()
    {
        GetGiftButton.transform.DOScale(1f, 0.5f).OnComplete(delegate
        {
            // The event is raised only after the button has reached full scale.
            OnCompleteBattonReady.SafeCall();
        });
    }

    protected virtual void SetGiftIdle()
    {
        giftIdle = DOTween.Sequence();
        giftIdle.Append(gift.DOScale(1.1f, 0.5f));
        giftIdle.Append(gift.DOScale(1f, 0.5f));
        giftIdle.OnKill(delegate { gift.localScale = Vector3.one; });
        // SetLoops(-1) repeats without end: scale up to 1.1, then back to 1, at one second per
        // cycle.
        giftIdle.SetLoops(-1);

        giftIdle.Play();
    }    

    protected virtual void GiftAppearAnimation()
    {
        foreach (Transform gift in giftsGroup)
        {
            //prepare animation steps
            Vector3[] path = new Vector3[3];
            path[0] = gift.localPosition;
            path[1] = Vector3.zero;
            path[2] = GetGiftFinishPosition(giftsGroup.childCount, gift);

            // The midpoint comes from the finish point f. Mathf.Sin takes 45 as radians, which is
            // about 0.851, so x = fx·0.851/2 and y = fy/1.4·1.425 (0 when fy is 0). For example, f
            // = (200, 100, 0) gives a midpoint of about (85, 102, 0).
            float x = path[2].x * Mathf.Sin((float)45) / 2;
            float y = path[2].y != 0 ? (path[2].y / 1.4f) * (1 + Mathf.Sin((float)45) / 2) : path[2].y / 1.4f;
            float z = path[2].z;

            path[1] = new Vector3(x, y, z);

            // Each gift grows to 1.5 times its x scale while it moves from its start, through the
            // midpoint, to its finish over one second.
            gift.DOScale(gift.localScale.x * 1.5f, 0.75f).SetEase(giftAppeareEase);
            gift.DOLocalPath(path, 1f, PathType.Linear).SetEase(giftAppeareEase).Play();
        }
    }    

    protected virtual Vector3 GetGiftFinishPosition(int count, Transform giftObj)
    {
        // With one gift the finish is slot 1. With two gifts, sibling 0 takes slot 0 and the other
        // takes slot 2. Otherwise each gift takes the slot at its sibling index, so
        // giftTargetPoints needs two entries for one gift, three for two, and at least the child
        // count beyond that.
        if(count == 1)
            return giftTargetPoints[1];
        
        if(count == 2)
        {
            if(giftObj.GetSiblingIndex() == 0)
                return giftTargetPoints[0];
            else
                return giftTargetPoints[2];            
        }
        else
        {
            return giftTargetPoints[giftObj.GetSiblingIndex()];
        }
    }
}
