/*
 * Base UI chest that holds a product list and the UI items made from it, and raises click, open
 * and close events that subclasses fire after their own animations. Its properties wrap an
 * optional button, open button and canvas, and read as false when that reference is not set.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


public class UIChest : MonoBehaviour
{
    public TMP_Text progressInfo;
    public UIProgressBar progressBar;

    [SerializeField] protected Button button;
    [SerializeField] protected Button openButton;
    [SerializeField] protected Canvas m_Canvas;
    public bool useButton = true;
    protected List<Products.Product> m_Products = new List<Products.Product>();

    protected List<UIBaseProduct> m_UIProducts = new List<UIBaseProduct>();

    public bool Interactable
    {
        get { return button && button.interactable; }
        set
        {
            if (button)
            {
                button.interactable = value;
            }
        }
    }

    public bool IsOpenButtonOn
    {
        get { return openButton && openButton.gameObject.activeSelf; }
        set
        {
            if (openButton)
            {
                openButton.gameObject.SetActive(value);
            }
        }
    }

    public bool OverrideSorting
    {
        get { return m_Canvas && m_Canvas.overrideSorting; }
        set
        {
            if (m_Canvas)
            {
                m_Canvas.overrideSorting = value;
            }
        }
    }

    public event Action<UIChest> OnClick;
    public event Action<UIChest> OnOpen;
    public event Action<UIChest> OnClose;

    public List<UIBaseProduct> UIProducts
    {
        get { return m_UIProducts; }
    }

    public List<Products.Product> Products
    {
        get { return m_Products; }
    }

    /// <summary>
    /// Stores the caller's list itself, not a copy, so later changes made through either reference
    /// are shared.
    /// </summary>
    public virtual void Init(List<Products.Product> products)
    {
        m_Products = products;
    }

    /// <summary>
    /// Clears the current list in place, which also empties a list passed earlier to Init(List).
    /// </summary>
    public virtual void Init(Products.Product product)
    {
        m_Products.Clear();
        m_Products.Add(product);
    }

    public virtual void Open()
    {
        OnOpen.SafeCall(this);
    }

    public virtual void Close()
    {
        OnClose.SafeCall(this);
    }

    public virtual void Click()
    {
        OnClick.SafeCall(this);
    }

    public virtual void Wiggle()
    {
    }

    public virtual void ResetChest()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
