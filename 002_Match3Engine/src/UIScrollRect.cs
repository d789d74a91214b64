/*
 * Paged horizontal scroller. A drag moves a target offset, delta, and the end of a drag snaps
 * delta to a whole page. Each frame, Update smooth-damps the content toward startPos.x - delta and
 * drives the page dots. The page count comes from active children, and AddTab fills an empty page
 * and then recounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class UIScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum MovementType
    {
        Elastic,
        Clamped
    }

    [Tooltip("Damp time while drag.")] public float dampTimeDrag = 0.1f;

    [Tooltip("Damp time after drop.")] public float dampTimeDrop = 0.5f;

    [Range(0f, 1f)] public float magnitudeForNext = 0.1f;

    [Tooltip("Number of tabs.")] protected int size;

    [Tooltip("Current tab indicator.")] public List<UIScrollRectPageDot> dots = new List<UIScrollRectPageDot>();

    public List<RectTransform> pages;
    public RectTransform content;
    public MovementType movementType;
    public RectTransform emptyPage;
    private float delta;
    private float dampTime;
    private Vector3 velocity;
    private Vector3 startPos;
    private float tabWidth;
    private float contentWidth;
    private int current;
    private float widthRatio;
    [HideInInspector] public bool movement = false;
    [HideInInspector] public float floatValue;

    void Start()
    {
        dampTime = dampTimeDrop;
        tabWidth = emptyPage.rect.width;
        startPos = content.anchoredPosition;

        // Converts screen pixels to canvas units; e.g. a 1080-wide canvas on a 2160-pixel screen
        // gives 0.5.
        widthRatio = MonoSingleton<UIMainController>.Instance.GetComponent<RectTransform>().rect.width / Screen.width;

        Init();
    }

    public virtual void Init()
    {
        size = 0;
        foreach (Transform item in transform)
            if (item.gameObject.activeInHierarchy)
                size++;

        SetCurrent(0);

        // Dots show only for existing pages, and only when there is more than one page.
        for (int i = 0; i < dots.Count; i++) dots[i].SetActive(i < size && size > 1);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        dampTime = dampTimeDrag;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        // Dragging left (negative x) increases delta, moving toward later pages; Clamped keeps
        // delta between the first page and the last.
        delta -= eventData.delta.x * widthRatio;
        if (movementType == MovementType.Clamped) delta = Mathf.Clamp(delta, 0, tabWidth * (size - 1));
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        dampTime = dampTimeDrop;
        // Snaps by a fraction of a page. With tabWidth 500 and magnitudeForNext 0.1, a delta above
        // 50 on page 0 moves to page 1; otherwise the page stays and delta is reset to it.
        if (delta > (current + magnitudeForNext) * tabWidth && current < size - 1)
            current++;
        else if (delta < (current - magnitudeForNext) * tabWidth && current > 0) current--;
        SetCurrent(current);
    }

    public virtual void Update()
    {
        // Approximately stops the damping once the content sits on its target, so the dots are
        // updated only while it moves.
        movement = !Mathf.Approximately(content.anchoredPosition.x, startPos.x - delta);

        if (movement)
        {
            content.anchoredPosition = Vector3.SmoothDamp(content.anchoredPosition,
                new Vector2(startPos.x - delta, content.anchoredPosition.y), ref velocity, dampTime);
            floatValue = content.anchoredPosition.x / tabWidth;
            if (dots.Count != 0)
                for (int i = 0; i < dots.Count; i++)
                {
                    // With start x at 0 and the content at page 2, floatValue is -2, so dot 2 gets
                    // 1 and its neighbours get 0 or less.
                    var value = 1 - Mathf.Abs(floatValue + i);
                    dots[i].SetValue(value);
                }
        }
    }

    public virtual void AddTab(Transform item, int pageNumber)
    {
        // Only pages 1 through pages.Count - 3 can be filled by number, and only while the page is
        // inactive.
        if (pageNumber < pages.Count - 2 && pageNumber > 0)
        {
            var pageObject = pages[pageNumber];
            if (!pageObject.gameObject.activeInHierarchy)
            {
                item.transform.SetParent(pageObject);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(true);
                pageObject.gameObject.SetActive(true);
                // Init recounts the pages and resets the current page to 0.
                Init();
            }
        }
    }

    public virtual void AddTab(Transform item)
    {
        // Fills the first page without children, searching all pages but the last two.
        for (int i = 0; i < pages.Count - 2; i++)
        {
            var pageObject = pages[i];
            if (pageObject.childCount == 0)
            {
                item.transform.SetParent(pageObject);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(true);
                pageObject.gameObject.SetActive(true);
                Init();
                break;
            }
        }
    }

    public virtual int GetSize()
    {
        return size;
    }

    public virtual void SetCurrent(int i)
    {
        // Out-of-range indexes are ignored, so NextTab on the last page and PreviousTab on the
        // first do nothing.
        if (i >= 0 && i < size)
        {
            delta = i * tabWidth;
            current = i;
        }
    }

    public virtual void SetCurrentImmediately(int i)
    {
        if (i >= 0 && i < size)
        {
            delta = i * tabWidth;
            current = i;
        }

        // Moving the content straight to the target leaves Update nothing to damp.
        content.anchoredPosition = new Vector2(startPos.x - delta, content.anchoredPosition.y);
    }

    public virtual void NextTab()
    {
        SetCurrent(current + 1);
    }

    public virtual void PreviousTab()
    {
        SetCurrent(current - 1);
    }

    public virtual void SetLast(bool immediately)
    {
        if (immediately)
        {
            SetCurrentImmediately(size - 1);
            return;
        }

        SetCurrent(size - 1);
    }

    public virtual void SetSecondFromEnd(bool immediately)
    {
        if (immediately)
        {
            SetCurrentImmediately(size - 2);
            return;
        }

        SetCurrent(size - 2);
    }
}
