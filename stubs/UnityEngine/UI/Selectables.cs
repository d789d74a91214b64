// Stand-in for UnityEngine.UI controls: Selectable, Button, Toggle, Slider, ScrollRect and SpriteState.
// They hold their values and fire their events; a click (OnPointerClick) acts only while the control is interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        [field: SerializeField] public Sprite highlightedSprite { get; set; }
        [field: SerializeField] public Sprite pressedSprite { get; set; }
        [field: SerializeField] public Sprite disabledSprite { get; set; }
    }

    /// <summary>
    /// targetGraphic and spriteState are only stored; no colour tint or sprite swap follows state
    /// changes, unlike Unity's Selectable.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        [field: SerializeField] public SpriteState spriteState { get; set; }

        // As in Unity, a CanvasGroup above the control can switch its interaction off.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, in Toggle too; Unity's Button and Toggle react only
            // to the left button.
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;

        /// <summary>
        /// Only stored: the handle is never moved, unlike Unity's Slider, which places it from the
        /// normalized value.
        /// </summary>
        [field: SerializeField] public RectTransform handleRect { get; set; }

        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, false); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, false); } }

        public virtual float value { get { return m_Value; } set { Set(value, true); } }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    // The content's anchored position follows the normalized position over the part of the content the viewport hides.
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        /// <summary>
        /// The position is only the last value set: the getters never read it back from the
        /// content, and nothing drags, scrolls or adds inertia, unlike Unity's ScrollRect, which
        /// derives it from where the content lies.
        /// </summary>
        private Vector2 m_NormalizedPosition = new Vector2(0, 1);

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        [field: SerializeField] public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { SetNormalizedPosition(value, 0); } }

        public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { SetNormalizedPosition(value, 1); } }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_NormalizedPosition[axis] == value) return;
            m_NormalizedPosition[axis] = value;
            if (m_Content != null)
            {
                RectTransform view = m_Viewport != null ? m_Viewport : (RectTransform)transform;
                float hidden = m_Content.rect.size[axis] - view.rect.size[axis];
                Vector2 pos = m_Content.anchoredPosition;
                pos[axis] = axis == 0 ? -value * hidden : (1 - value) * hidden;
                m_Content.anchoredPosition = pos;
            }
            onValueChanged.Invoke(m_NormalizedPosition);
        }
    }
}
