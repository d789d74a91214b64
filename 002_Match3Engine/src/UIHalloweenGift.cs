/*
 * A multi-gift variant of the animated gift. Init places one prefab per pack entry at the matching
 * placement, the spawn stage is skipped, and the end stage flies every placed gift to its UI
 * target at the same time. When all flights finish, the close trigger fires and each gift is
 * applied and then destroyed. Hide deactivates the object only if Init was never called.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Gifts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIHalloweenGift : UIAnimatedGift
{
    #region VARIABLES

    /// <summary>
    /// This array needs at least as many entries as the pack passed to Init, because gift i goes to
    /// placements[i].
    /// </summary>
    public Transform[] placements;
    public TMP_Text    level;
			
    private bool   m_init = false;
    private List<GiftNode>   list;
    /// <summary>
    /// Views made by Init, in pack order; SendGiftEnd flies them, applies them and destroys them.
    /// </summary>
    private List<UIBaseGift> m_gifts = new List<UIBaseGift>();
    
    #endregion

    #region METHODS
    
    public override IEnumerator SendGiftStart()
    {
        // The gifts are already placed by Init, so this stage only waits one frame.
        yield return null;
    }

    public override IEnumerator SendGiftEnd()
    {
        Sequence sequence = DOTween.Sequence();
        // Gifts are applied only after every flight tween has finished, and each one is then
        // destroyed.
        sequence.OnComplete(() =>
        {
            animController.SetTrigger(CLOSE_GIFT_ANIMATION);
            for (int i = 0; i < m_gifts.Count; i++)
            {
                m_gifts[i].Origin.ApplyGift();
                Destroy(m_gifts[i].gameObject);
            }
        });

        for(int i = 0; i < m_gifts.Count; i++)
        {
            // Each gift starts from its own position. Currency gifts go to their counter, booster
            // gifts go to the booster target, and the rest go to the heart notification.
            if (m_gifts[i].Origin is ICurrencyGift currencyGift)
            {
                var tween = m_gifts[i].gameObject.FlyToPoint(m_gifts[i].gameObject,
                    GameObjectExtensions.GetCurrencyItemOnGameUI(currencyGift.ValueType),
                    FLY_TO_POINT_DURATION, DG.Tweening.PathType.CatmullRom).SetDelay(FLY_TO_POINT_DELAY);

                sequence.Join(tween);
            }
            else if (m_gifts[i].Origin is IBoosterGift boosterGift)
            {
                var tween = m_gifts[i].gameObject.FlyToPoint(m_gifts[i].gameObject,
                    GameObjectExtensions.GetBoosterTargetItemOnGameUI(),
                    FLY_TO_POINT_DURATION, DG.Tweening.PathType.CatmullRom).SetDelay(FLY_TO_POINT_DELAY);
					
                sequence.Join(tween);
            }
            else
            {
                var tween = m_gifts[i].gameObject.FlyToPoint(m_gifts[i].gameObject,
                    GameObjectExtensions.GetItemOnGameUI(GameObjectExtensions.TargetObject.HEART_NOTIFICATION),
                    FLY_TO_POINT_DURATION, DG.Tweening.PathType.CatmullRom).SetDelay(FLY_TO_POINT_DELAY);
                    
                sequence.Join(tween);
            }

            // Reparenting before the sequence plays detaches each gift from its placement during
            // the flight.
            m_gifts[i].transform.SetParent(UIMainController.Instance.transform);
        }
        
        sequence.Play();
        yield return new WaitUntil(() => !sequence.IsPlaying());
    }
    
    public void Init(GiftsPack gift)
    {
        m_init = true;
        // This keeps a reference to the pack's own list, not a copy.
        list   = gift.giftList;

        for (int i = 0; i < list.Count; i++)
        {
            var value         = placements[i].InstantiateClone(list[i].GetPrefab(), placements[i], Sibling.SetAsLastSibling);
            value.Origin      = list[i];
            
            m_gifts.Add(value);
        }
    }

    public void Hide()
    {
        // Init marks the view as in use; a view that was never initialised is hidden.
        if (!m_init)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
}
