/*
 * Sends a chest's products to the game UI with DOTween. Each product's UI item is spawned at the
 * spawn point and flown to a placement while it grows. It then flies to the product's item on the
 * game UI and is destroyed. All products move in parallel in one sequence, whose start raises
 * OnSendStart and whose end raises OnSendComplete and closes the chest.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class UISendingChest : UIChest
{
    [SerializeField] protected RectTransform m_TooltipPosition;
    [SerializeField] protected RectTransform m_ProductsRoot;
    [SerializeField] protected RectTransform m_SpawnPosition;
    [SerializeField] protected List<RectTransform> m_Placements = new List<RectTransform>();
    
    protected Sequence sequence;

    public float startMoveDuration = 0.3f;
    public float endMoveDuration = 1f;
    
    public event Action<UIChest> OnSendStart;
    public event Action<UIChest> OnSendComplete;

    public RectTransform TooltipPosition
    {
        get { return m_TooltipPosition; }
    }

    public RectTransform ProductsRoot
    {
        get { return m_ProductsRoot; }
        set
        {
            m_ProductsRoot = value;
        }
    }

    public RectTransform SpawnPosition
    {
        get { return m_SpawnPosition; }
    }

    public List<RectTransform> Placements
    {
        get { return m_Placements; }
    }

    public virtual void StartSend()
    {
        OnSendStart.SafeCall(this);
    }

    public virtual void CompleteSend()
    {
        OnSendComplete.SafeCall(this);
    }

    /// <summary>
    /// Each product takes startMoveDuration + endMoveDuration. Since the sub-sequences are joined,
    /// the whole send takes about that long regardless of the product count.
    /// </summary>
    public virtual void SendRewards()
    {
        sequence = DOTween.Sequence();
        for (int i = 0; i < m_Products.Count; i++)
        {
            Products.Product product = m_Products[i];
            UIBaseProduct uiProduct = this.InstantiateClone(product.Source.GetUI(), m_ProductsRoot.transform, Sibling.SetAsLastSibling);
            uiProduct.transform.position = m_SpawnPosition.position;
            uiProduct.transform.localScale = Vector3.one * 0.1f;
            m_UIProducts.Add(uiProduct);
            uiProduct.Origin = product;
            // Products beyond the placement count pick a random placement with an exclusive upper
            // bound of Count - 1. With 3 placements, the fifth product lands on placement 0 or 1.
            RectTransform placement = i < m_Placements.Count ? m_Placements[i] : m_Placements[UnityEngine.Random.Range(0, m_Placements.Count - 1)];

            Sequence subSequence = DOTween.Sequence();
            Tween tween = uiProduct.gameObject.FlyToPoint(m_SpawnPosition.gameObject, placement.gameObject, startMoveDuration);
            Tween scaleTween = uiProduct.transform.DOScale(Vector3.one, startMoveDuration);
            subSequence.Join(tween);
            subSequence.Join(scaleTween);

            Tween sendTween = uiProduct.gameObject.FlyToPoint(placement.gameObject, product.Source.GetItemOnGameUIByProductSource(), endMoveDuration);

            subSequence.Append(sendTween);
            subSequence.OnComplete(() => { Destroy(uiProduct.gameObject); });

            sequence.Join(subSequence);
        }
        sequence.OnPlay(() =>
        {
            StartSend();

        }).OnComplete(() =>
        {
            CompleteSend();
            Close();
        });
        sequence.Play();
    }

    /// <summary>
    /// Picks among all placements, because Range's integer upper bound is exclusive.
    /// </summary>
    public RectTransform GetRandomPlacement()
    {
        if (m_Placements == null)
        {
            return null;
        }

        return m_Placements[UnityEngine.Random.Range(0, m_Placements.Count)];
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Kill(false) stops the sequence without running its completion callbacks, so no
        // CompleteSend or Close runs on a destroyed chest.
        sequence.Kill(false);
    }
}
