/*
 * Grants a reward once the level block reaches its maximum and shows it through the gift
 * animation. As the first handler in the popup's queue, its completion flag holds back the next
 * handler. UpdateProgress grants the reward and starts the opening. Product clones are spawned
 * during the lid flight and applied and removed when the opening ends. The handler is marked
 * complete when the reset animation's callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UIGiftEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public UIGiftAnimation giftAnimatedObject;

    private bool isCompleted;
    private bool isProcessing;
    private UIInfinityLevelsPopup popup;
    private InfinityLevelEventPart levelPart;
    private InfinityLevelRewardPart rewardPart;
    private List<Products.Product> _reward;
    private List<UIBaseProduct> gifts = new List<UIBaseProduct>();

    private Sequence _giftsFlyAnim;

    protected virtual void Awake()
    {
        popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInfinityLevelsPopup>("InfinityLevelsPopup");
        // InsertHandler puts this handler at the front, so CallWithQueue runs it first and the
        // next handler waits for its OnCallComplete.
        popup.eventSystem.InsertHandler(this);
    }

    public override bool OnCallComplete()
    {
        return isCompleted;
    }

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        levelPart = item.GetPart<InfinityLevelEventPart>();
        rewardPart = item.GetPart<InfinityLevelRewardPart>();
        if (levelPart)
        {
            var levelBlock = levelPart.GetBlock();
            // The reward list is fetched only while _reward is null; ApplyRewardOnUI sets it back
            // to null once the gifts are shown.
            if (_reward == null && rewardPart)
            {
                _reward = rewardPart.Reward;
            }

            if (CheckLevel(levelBlock))
            {
                // isProcessing stops a second UpdateProgress from granting again while the
                // animation runs. In that case, or below the maximum, the handler counts as
                // complete only when nothing is processing.
                if (rewardPart && !isProcessing)
                {
                    isProcessing = true;
                    ApplyReward();
                    StartSendGifts(() => {
                        isCompleted = true;
                        isProcessing = false;
                    });
                }
                else
                {
                    isCompleted = TryCompleteCall();
                }
            }
            else
            {
                isCompleted = TryCompleteCall();
            }
        }
    }

    private bool TryCompleteCall()
    {
        return !isProcessing;
    }

    private void OnDestroy()
    {
        _giftsFlyAnim.Kill(false);
        popup.eventSystem.RemoveHandler(this);
    }

    public virtual bool CheckLevel(LevelBlock levelBlock)
    {
        return levelBlock.currentLevel >= levelBlock.maxLevel;
    }

    public void ShowRewardTooltip()
    {
        if (rewardPart)
        {
        }
    }

    private void StartSendGifts(System.Action callback)
    {
        giftAnimatedObject.animCompleteCallback = callback;
        // CreateGifts runs at the lid-flight callback and ApplyRewardOnUI when the opening ends,
        // so the clones exist before they are applied. The callback becomes animCompleteCallback,
        // which is called after the reset animation.
        giftAnimatedObject.GiftProcessing(ApplyRewardOnUI, () => CreateGifts());
    }

    private void CreateGifts()
    {
        for (int i = 0; i < _reward.Count; i++)
        {
            // Clones each reward product's UI under giftAppeareRoot, or under this transform, and
            // links the clone back to its product through Origin.
            var giftObj = base.gameObject.InstantiateClone<UIBaseProduct>(_reward[i].Source.GetUI(), giftAnimatedObject.giftAppeareRoot ?? this.transform, Sibling.SetAsLastSibling);
            giftObj.Origin = _reward[i];
            gifts.Add(giftObj);
        }
    }

    private TweenCallback GiftTweenCallback(UIBaseProduct gift)
    {
        return () =>
        {
            gift.Origin.Use();
            Destroy(gift.gameObject);
        };
    }
    public void ApplyReward()
    {
        for (int i = 0; i < _reward.Count; i++)
        {
            // Each reward is used and tracked here, before any animation runs.
            _reward[i].Use();
            _reward[i].Track();
            _reward[i].TrackProductMovement("rewarded", _reward[i].ParentProductsPack.Key, _reward[i].ParentProductsPack.SourceId);
        }
    }

    public void ApplyRewardOnUI()
    {
        _reward = null;
        for (int i = 0; i < gifts.Count; i++)
        {
            gifts[i].ApplyOnUI();
            Destroy(gifts[i].gameObject);
        }
        gifts.Clear();
    }
}
