/*
 * Turns raw pointer events into click and long-press callbacks for subclasses. Pointer-down
 * records the time and is ignored while more than one touch is active. A pointer-click counts as a
 * click only when it is not a drag and comes within maxClickDuration of that pointer-down. When
 * handlePressEvent is set, pointer-down also starts a coroutine that reports the elapsed press
 * time every frame until maxPressDuration has passed, then reports once more and signals the end
 * of the press. Pointer-up stops the coroutine and signals the end too.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class BaseInteractableGameobject : MonoBehaviour,
    IPointerEventsHandler
{
    public bool handlePressEvent = false;

    private float _lastPointerDownTime;
    private float _pressStartTime;
    private PointerEventData _pressPointerData;

    private IEnumerator _pressCoroutine;

    public abstract void EnableInteract();
    public abstract void DisableInteract();

    public float maxClickDuration = 0.5f;

    public float maxPressDuration = 2f;

    public virtual void OnClick(PointerEventData eventData)
    {
    }

    public virtual void OnPress(PointerEventData eventData, float pressDuration)
    {
    }

    public virtual void OnBreakPress(PointerEventData eventData)
    {
    }

    #region Pointer events handling
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!eventData.dragging) {
            var deltaTime = Time.time - _lastPointerDownTime;
            // Example: with maxClickDuration 0.5, a release 0.3 s after pointer-down is a click,
            // while one after 0.6 s is ignored.
            if (deltaTime < maxClickDuration) {
                OnClick(eventData);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsMultiTouch()) {
            return;
        }

        _lastPointerDownTime = Time.time;

        if (handlePressEvent) {
            StartPress(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (handlePressEvent) {
            BreakPress();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnPointerPress(PointerEventData eventData)
    {
        if (IsMultiTouch()) {
            return;
        }

        // The duration is measured from StartPress. On multi-touch frames the callback is skipped,
        // but the coroutine keeps running.
        OnPress(eventData, Time.time - _pressStartTime);
    }
    #endregion

    #region Press
    private void StartPress(PointerEventData eventData)
    {
        _pressPointerData = eventData;
        _pressStartTime = Time.time;

        _pressCoroutine = OnPress();
        StartCoroutine(_pressCoroutine);
    }

    private void BreakPress()
    {
        // Stays null until the first StartPress, so a pointer-up without an earlier press fires no
        // break callback.
        if (_pressCoroutine != null) {
            StopCoroutine(_pressCoroutine);

            OnBreakPress(_pressPointerData);
        }
    }

    private IEnumerator OnPress()
    {
        // Yields before each report, so the first OnPress arrives one frame after pointer-down.
        // With maxPressDuration 2, reports come every frame for about two seconds.
        while (Time.time < _pressStartTime + maxPressDuration) {
            yield return null;

            OnPointerPress(_pressPointerData);
        }

        // Once time runs out, one last report and a break are sent, so subclasses see the press
        // end even if the pointer is still down.
        OnPointerPress(_pressPointerData);
        OnBreakPress(_pressPointerData);
    }
    #endregion

    private bool IsMultiTouch()
    {
        // Any frame with two or more active touches counts as multi-touch.
        return Input.touchCount > 1;
    }
}
