/*
 * Chest reward popup. On open it builds one product view per chest reward, collapses the views to
 * the group origin, plays the chest animation and schedules the opening. Opening makes the chest
 * animation call the gift animation, which flies each gift to a target point and grows the collect
 * button. Closing reports acceptance and destroys the gift views; disabling resets the opened flag
 * and the button scale.
 */
using System.Collections.Generic;
using DG.Tweening;
using Products;
using UnityEngine;

public class UIRewardChestPopup : UIPopupWindow
{
    public UIChestAnimation ChestAnimationController;

    public Transform giftsGroup;

    public AnimationCurve giftAppeareEase;

    public GameObject OpenAdditionalButton, CloseAdditionalButton, GetGiftButton;

    private bool isOpened;

    [SerializeField] Vector3[] giftTargetPoints;

    Sequence giftIdle, giftOpen;

    private List<Product> reward = new List<Product>();

    public override void OpenPopup()
    {
        reward = MonoSingleton<Match3ChestRewardController>.Instance.GetRewards();
        // Opens the chest automatically after a delay of 5 passed to the invoke helper, unless it
        // is already opened or the popup is inactive by then.
        InvokeHelper.Invoke(() => { OpenGift(); }, 5);
        for (int i = 0; i < reward.Count; i++)
        {
            var reportBox = this.InstantiateClone<UIBaseProduct>(
                reward[i].Source.GetUI(),
                giftsGroup ?? transform,
                Sibling.SetAsLastSibling
            );
            reportBox.Origin = reward[i];
        }

        // Gifts start at the group origin with zero scale so the appear animation can grow them
        // and move them outward.
        foreach (Transform child in giftsGroup)
        {
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.zero;
        }

        base.OpenPopup();
        SwitchAdditionalButtons();
        ChestAnimationController.StartPlaying();
    }

    public override void CloseWindow()
    {
        _callback?.Invoke(new PopupCallbackParameters() { CallbackType = PopupCallbackType.Accepted });
        base.CloseWindow();
        // Destroy is deferred to the end of the frame, so childCount and the indexes stay valid
        // through this loop.
        for (int i = 0; i < giftsGroup.childCount; i++)
        {
            var child = giftsGroup.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    private void SwitchAdditionalButtons()
    {
        OpenAdditionalButton.SetActive(!isOpened);
        CloseAdditionalButton.SetActive(isOpened);
    }

    private void OnDisable()
    {
        RestoreGiftDefaults();
    }

    #region OpenAnimationOfSpecialPack

    public void OpenGift()
    {
        if (isOpened || !gameObject.activeInHierarchy)
            return;
        isOpened = true;
        ChestAnimationController.SetOpenAction(GiftAppeareAnimation, 1f);
    }

    private void RestoreGiftDefaults()
    {
        isOpened = false;
        GetGiftButton.transform.localScale = Vector3.zero;
    }

    private void EnableCompleteButton()
    {
        this.GetGiftButton.transform.DOScale(1, .5f);
        SwitchAdditionalButtons();
    }

    private void GiftAppeareAnimation()
    {
        foreach (Transform giftObj in giftsGroup)
        {
            var path = new Vector3[]
            {
                giftObj.localPosition,
                Vector3.zero,
                GetGiftFinishPosition(giftsGroup.childCount, giftObj)
            };
            var longestSideLenght = path[2].x * Mathf.Sin(45f) / 2;
            var longestSideHeight = path[2].y != 0
                ? path[2].y / 2 * (1 + Mathf.Sin(45f) / 2)
                : path[2].y / 2;
            var longestSideDepth = path[2].z;

            path[1] = new Vector3(longestSideLenght, longestSideHeight, longestSideDepth);

            giftObj.DOScale(1, 0.75f).SetEase(giftAppeareEase);
            // EnableCompleteButton runs once per gift when its path ends, so the collect button is
            // re-tweened to full scale each time.
            giftObj.DOLocalPath(path, 1f, pathMode: PathMode.Full3D).SetEase(giftAppeareEase).Play().OnComplete(
                () => { EnableCompleteButton(); });
        }

        // Rewards are processed and confirmed as soon as the animation starts, not when it
        // finishes.
        MonoSingleton<Match3ChestRewardController>.Instance.ProcessRewards();
        MonoSingleton<Match3ChestRewardController>.Instance.ConfirmReward();
    }

    /// <summary>
    /// One gift goes to point 1, two gifts go to points 0 and 2 by sibling order, and otherwise
    /// each gift uses the point at its sibling index.
    /// </summary>
    private Vector3 GetGiftFinishPosition(int count, Transform giftObj)
    {
        if (count == 1)
        {
            return giftTargetPoints[1];
        }
        else if (count == 2)
        {
            return giftObj.GetSiblingIndex() == 0 ? giftTargetPoints[0] : giftTargetPoints[2];
        }

        return giftTargetPoints[giftObj.GetSiblingIndex()];
    }

    #endregion
}
