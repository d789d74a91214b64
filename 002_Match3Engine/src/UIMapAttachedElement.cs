using UnityEngine;

/// <summary>
/// UI element kept over a point of the map: a target transform plus an offset, or a fixed world
/// point when the target is null. With _useBordersRect it stays inside bordersRect.
/// </summary>
public class UIMapAttachedElement : MonoBehaviour
{
    public RectTransform bordersRect;

    // The rect the position is computed in; the parent's when unset.
    public RectTransform parentRectTransform;

    [SerializeField]
    protected bool _useBordersRect;

    protected Transform _target;
    protected Vector3 _offset;

    public void SetTarget(Transform target, Vector3 offset = default(Vector3))
    {
        _target = target;
        _offset = offset;
        UpdateState();
    }

    public virtual void LateUpdate()
    {
        UpdateState();
    }

    protected virtual void UpdateState()
    {
        var rectTransform = transform as RectTransform;
        var parentRect = parentRectTransform != null ? parentRectTransform : transform.parent as RectTransform;
        var camera = Camera.main;
        if (rectTransform == null || parentRect == null || camera == null)
        {
            return;
        }
        Vector3 worldPoint = _target != null ? _target.position + _offset : _offset;
        Vector2 screenPoint = camera.WorldToScreenPoint(worldPoint);
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPoint, null, out localPoint);
        if (_useBordersRect && bordersRect != null)
        {
            Rect borders = bordersRect.rect;
            Rect own = rectTransform.rect;
            localPoint.x = Mathf.Clamp(localPoint.x, borders.xMin - own.xMin, borders.xMax - own.xMax);
            localPoint.y = Mathf.Clamp(localPoint.y, borders.yMin - own.yMin, borders.yMax - own.yMax);
        }
        rectTransform.anchoredPosition = localPoint;
    }
}
