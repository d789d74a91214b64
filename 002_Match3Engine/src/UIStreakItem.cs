/*
 * One streak cup in the UI. Init clones the UI of each product in a pack onto the matching point
 * slot, once per instance. The other members toggle the active effect, switch the material through
 * the material changer, and play or cut the open animation. They also animate a grayscale effect
 * through a private material copy applied to every child image.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class UIStreakItem : MonoBehaviour
{
    private const string IDLE_ANIMATION = "idle";
    public bool InAnimation { get; protected set; }

    public Material grayscale;

    public RectTransform[] points;

    public UIWindowAnimation tweenAnimation;

    public UIImageMaterialChanger materialChanger;
    public GameObject activeEffectObject;
    
    protected bool m_IsInited;
    [NonSerialized] protected UnityEngine.UI.Image[] m_Images;
    [NonSerialized] protected Material m_MaterialCopy;

    public Vector3 spawnOffset;

    public void Init(Products.ProductsPack pack)
    {
        // Only the first pack is used; later calls return at once, so a cup cannot be rebound to
        // another pack.
        if (m_IsInited)
        {
            return;
        }

        m_IsInited = true;
        // points needs at least as many entries as the pack has products.
        for (int i = 0; i < pack.Products.Count; i++)
        {
            UIBaseProduct origin = pack.Products[i].Source.GetUI();
            UIBaseProduct cloneProduct = this.InstantiateClone(origin, points[i], Sibling.SetAsLastSibling, true);
            cloneProduct.Origin = pack.Products[i];
            cloneProduct.transform.localPosition = Vector3.zero;
            cloneProduct.transform.localRotation = Quaternion.identity;
        }
    }

    public void SetActiveEffectCondition(bool isActive)
    {
        if (activeEffectObject != null)
        {
            activeEffectObject.SetActive(isActive);
        }
    }

    public void SetViewParams(bool isActive)
    {
        // Unity's overloaded bool check also treats a destroyed changer as missing.
        if (!materialChanger)
        {
            return;
        }

        materialChanger.FillData();
        materialChanger.SetMaterial(isActive);
    }

    private const string MATERIAL_PROPERTY = "_Sat";

    public void StartAnimate()
    {
        InAnimation = true;
        tweenAnimation.PlayOpenAnimation();
    }

    public void StopAnimate()
    {
        // InAnimation is cleared only when a tween or clip is still playing; otherwise it keeps
        // its value.
        if (!tweenAnimation.IsAnimationPlaying())
        {
            return;
        }

        InAnimation = false;
        tweenAnimation.HideImmediately();
    }

    public void Deactivate(float time, float delay = 0f)
    {
        AnimateGrayScale(0f, time, delay);
    }

    public void Activate(float time, float delay = 0f)
    {
        AnimateGrayScale(1f, time, delay);
    }

    public void AnimateGrayScale(float endValue, float time, float delay)
    {
        if (m_Images == null)
        {
            m_Images = GetComponentsInChildren<UnityEngine.UI.Image>();
        }

        if (m_MaterialCopy == null)
        {
            // Each item gets its own copy, so the shared grayscale material does not change for
            // other cups.
            m_MaterialCopy = new Material(grayscale);
        }

        for (int i = 0; i < m_Images.Length; i++)
        {
            m_Images[i].material = m_MaterialCopy;
        }

        // _Sat starts at the opposite end and tweens to endValue: Deactivate goes from 1 to 0, and
        // Activate goes from 0 to 1.
        m_MaterialCopy.SetFloat(MATERIAL_PROPERTY, 1 - endValue);
        var tween = m_MaterialCopy.DOFloat(endValue, MATERIAL_PROPERTY, time);
        if (delay > 0)
        {
            tween.SetDelay(delay);
        }

        tween.Play();
    }
}
