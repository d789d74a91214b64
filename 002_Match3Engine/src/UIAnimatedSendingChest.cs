/*
 * Plays an animator-driven open, close and wiggle for a reward chest and runs its reward-sending
 * sequence on coroutines. Each animation routine gets a snapshot of its busy flag plus a lambda
 * that writes the real field, so a trigger already running is not fired again. The sending
 * routines wait, stop any wiggle, open the chest, spawn a UI item per product under the gifts
 * root, and then wait for a timeout or a tap. After that they apply and destroy those items and
 * raise completion events. Disabling the object stops the animator, and re-enabling it clears
 * every busy flag.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIAnimatedSendingChest : UISendingChest
{
    public Animator animator;
    public float openDuration = 2;
    public float showDuration = 1;
    public float wiggleDuration = 1;

    public string openTrigger = "open";
    public string closeTrigger = "close";
    public string showTrigger = "show";
    public string hideTrigger = "hide";
    public string wigglingTrigger = "wiggling";
    public string idleRootTrigger = "idleRoot";
    public string productsCountParam = "productsCount";
    public string defaultSkinName;
    public string specialSkinName;

    public string tweenHideId = "Hide";
    private string tweenSendId = "SendProducts";

    private bool isSending = false;
    private bool isOpening = false;
    private bool isClosing = false;
    private bool isWiggling = false;
    public bool isForceCompleteSend = false;
    public bool dontDeleteGifts = false;

    public event Action<UIChest> OnProductsShown;
    public event Action OnChestFlightComplete;
    public event Action OnProductsFlightComplete;
    public CustomTween.DOTweenHelper productFlyHelper;
    private bool sendRewardByTap = false;
    public float animOffset = 0;
    public GameObject[] additionalImages;
    public GameObject openEffectTemplate;
    public float waitTime;
    public float waitSendRewardsTime = 2f;
    [SerializeField] private RectTransform _giftsRoot;
    [SerializeField] private Transform _effectRoot;


    public bool SendRewardByTap { get => sendRewardByTap; set => sendRewardByTap = value; }

    private void OnEnable()
    {
        if (animator)
        {
            StartCoroutine(ActivateColor());
        }
    }

    /// <summary>
    /// After an optional animOffset delay, this re-enables the animator and clears all busy flags.
    /// Flags left set by coroutines that stopped on disable would otherwise block later triggers.
    /// </summary>
    IEnumerator ActivateColor()
    {
        Color color = Color.white;
        if (!animOffset.Equals(0))
        {
            yield return new WaitForSeconds(animOffset);
        }

        animator.enabled = true;
        isOpening = false;
        isClosing = false;
        isSending = false;
        isWiggling = false;
        isForceCompleteSend = false;
    }

    private void OnDisable()
    {
        if (animator)
        {
            animator.enabled = false;
        }
    }


    public void OnForceSend()
    {
        isForceCompleteSend = true;
    }

    public void FlightComplete()
    {
        OnChestFlightComplete.SafeCall();
    }

    /// <summary>
    /// Passes base.Open as the action, so OnOpen is raised only after openDuration has elapsed.
    /// </summary>
    public override void Open()
    {
        StartCoroutine(WaitOpenAnimationRoutine(openTrigger, openDuration, base.Open, isOpening, (x) => isOpening = x));
    }

    /// <summary>
    /// A running wiggle is first sent back to idleRoot with a wait of half of wiggleDuration. The
    /// trigger is then skipped if this animation is already running or a send is in progress.
    /// </summary>
    IEnumerator WaitOpenAnimationRoutine(string trigger, float duration, Action action, bool state, Action<bool> stateSetter)
    {
        if (animator && isWiggling)
        {
            animator.SetTrigger(idleRootTrigger);
            yield return new WaitForSeconds(wiggleDuration * 0.5f);
            isWiggling = false;
        }
        if (animator && !state && !isSending)
        {
            animator.SetTrigger(trigger);
            stateSetter.SafeCall(true);
            yield return new WaitForSeconds(duration);

            action.SafeCall();
            stateSetter.SafeCall(false);
        }
    }

    public override void Close()
    {
        StartCoroutine(WaitCloseAnimationRoutine(closeTrigger, base.Close, isClosing, (x) => isClosing = x));
    }

    /// <summary>
    /// Waits one frame after the trigger so the animator reports its new state, then waits for that
    /// clip's real length. For example, a 1.5 s clip at speed 0.5 gives a 3 s wait.
    /// </summary>
    IEnumerator WaitCloseAnimationRoutine(string trigger, Action action, bool state, Action<bool> stateSetter)
    {
        if (animator && !state && !isSending)
        {
            animator.SetTrigger(trigger);
            stateSetter.SafeCall(true);
            yield return new WaitForEndOfFrame();
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);

            yield return new WaitForSeconds(info.length / info.speedMultiplier);

            action.SafeCall();
            stateSetter.SafeCall(false);
        }
    }


    public override void SendRewards()
    {
        StartCoroutine(WaitSendRoutine(isSending, (x) => isSending = x));
    }

    /// <summary>
    /// Unlike SendRewards, this has no initial wait, no open effect and no Close. It raises
    /// OnSendComplete before the tap or timeout wait and always destroys the spawned items.
    /// </summary>
    public void SimpleSendRewards()
    {
        StartCoroutine(WaitSendRoutine((x) => isSending = x));
    }

    /// <summary>
    /// Lets a caller yield until the whole send sequence and its OnProductsFlightComplete have
    /// finished.
    /// </summary>
    public IEnumerator StartSendingRoutine()
    {
        yield return WaitSendRoutine(isSending, (x) => isSending = x);
    }

    IEnumerator WaitSendRoutine(Action<bool> stateSetter)
    {
        float time = 0;
        OnProductsShown.SafeCall(this);
        Open();
        yield return new WaitForSeconds(openDuration);

        for (int i = 0; i < m_Products.Count; i++)
        {
            var uiProduct = this.InstantiateClone(m_Products[i].Source.GetUI(), _giftsRoot ?? base.transform, Sibling.SetAsLastSibling);
            
            uiProduct.Origin = m_Products[i];

            m_UIProducts.Add(uiProduct);
        }
        stateSetter.SafeCall(false);
        CompleteSend();
        isForceCompleteSend = false;
        // The timer only counts frames while this wait runs, so the total pause is
        // waitSendRewardsTime unless SendRewardByTap is set first.
        yield return new WaitUntil(() =>
        {
            time += Time.deltaTime;
            return time >= waitSendRewardsTime || SendRewardByTap;
        });
        for (int i = 0; i < m_UIProducts.Count; i++)
        {
            m_UIProducts[i].ApplyOnUI();
            Destroy(m_UIProducts[i].gameObject);
        }

        SendRewardByTap = false;
        m_UIProducts.Clear();
        OnProductsFlightComplete.SafeCall();

    }

    /// <summary>
    /// This first waits up to waitTime, or until OnForceSend sets isForceCompleteSend. The open
    /// effect is spawned under _effectRoot before the chest opens.
    /// </summary>
    IEnumerator WaitSendRoutine(bool state, Action<bool> stateSetter)
    {
        if (!state)
        {
            float time = 0;
            yield return new WaitUntil(() =>
            {
                time += Time.deltaTime;
                return time >= waitTime || isForceCompleteSend;

            });
            // This cut-off is shorter than the one in WaitOpenAnimationRoutine, a tenth of
            // wiggleDuration instead of half.
            if (animator && isWiggling)
            {
                animator.SetTrigger(idleRootTrigger);
                yield return new WaitForSeconds(wiggleDuration * 0.1f);
                isWiggling = false;
            }
            Transform effect = openEffectTemplate.InstantiateClone(openEffectTemplate.transform, _effectRoot, Sibling.SetAsLastSibling);

            OnProductsShown.SafeCall(this);
            Open();
            // Open runs its own coroutine with the same openDuration, so the products appear about
            // when the open animation ends.
            yield return new WaitForSeconds(openDuration);

            for (int i = 0; i < m_Products.Count; i++)
            {
                var uiProduct = this.InstantiateClone(m_Products[i].Source.GetUI(), _giftsRoot ?? base.transform, Sibling.SetAsLastSibling);
                uiProduct.Origin = m_Products[i];

                m_UIProducts.Add(uiProduct);
            }
            time = 0;
                    yield return new WaitUntil(() =>
        {
            time += Time.deltaTime;
            return time >= waitSendRewardsTime || SendRewardByTap;
        });
            stateSetter.SafeCall(false);
            CompleteSend();
            Close();
            isForceCompleteSend = false;
            // With dontDeleteGifts set, the spawned items stay in m_UIProducts and are not
            // applied; ResetChest can later destroy the children of _giftsRoot.
            if (!dontDeleteGifts)
            {
                for (int i = 0; i < m_UIProducts.Count; i++)
                {
                    m_UIProducts[i].ApplyOnUI();
                    Destroy(m_UIProducts[i].gameObject);
                }
                m_UIProducts.Clear();
            }

            OnProductsFlightComplete.SafeCall();

        }
    }

    public override void Wiggle()
    {
        // The flag stays true until an open or send routine switches the animator back to
        // idleRoot, or until the object is re-enabled.
        StartCoroutine(WaitWiggleAnimationRoutine(wigglingTrigger, base.Wiggle, isWiggling, (x) => isWiggling = x));
    }

    public override void ResetChest()
    {
        animator.SetTrigger(idleRootTrigger);
        foreach (Transform item in _giftsRoot)
        {
            Destroy(item.gameObject);
        }
    }

    IEnumerator WaitWiggleAnimationRoutine(string trigger, Action action, bool state, Action<bool> stateSetter)
    {
        if (animator && !state)
        {
            animator.SetTrigger(trigger);
            stateSetter.SafeCall(true);
        }
        yield break;
    }

    /// <summary>
    /// Shows or hides every extra image together; UILineRewardItem hides them before the chest
    /// flies away.
    /// </summary>
    public void SwitchActiveAdditionalImages(bool condition)
    {
        if (additionalImages.Length < 1) return;
        for (int i = 0; i < additionalImages.Length; i++)
        {
            additionalImages[i].SetActive(condition);
        }
    }

}
