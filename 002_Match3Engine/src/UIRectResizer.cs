/*
 * Picks a scale and a child offset for the current screen aspect from four inspector slots and
 * applies them once in Start. The chosen Size vector becomes this object's localScale. When
 * repositionChildren is set, the matching delta is added to each direct child's local position.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIRectResizer : MonoBehaviour
{
	[Header("4x3")]
	[SerializeField] private Vector2 _4x3RectSize;
	[SerializeField] private Vector2 _4x3RectChildPositionDelta;
	[Header("3x2")]
	[SerializeField] private Vector2 _3x2RectSize;
	[SerializeField] private Vector2 _3x2RectChildPositionDelta;
	[Header("16x10")]
	[SerializeField] private Vector2 _16x10RectSize;
	[SerializeField] private Vector2 _16x10RectChildPositionDelta;
	[Header("16x9 (Default)")]
	[SerializeField] private Vector2 _16x9RectSize;
	[SerializeField] private Vector2 _16x9RectChildPositionDelta;
    [SerializeField] private bool repositionChildren = true;

    private void Start()
    {
        Vector2 delta = new Vector2();
        Vector2 scale = GetRectScale(out delta);

        // A slot left at zero skips both the scaling and the child offsets.
        if(scale != Vector2.zero)
        {
            // The Vector2 converts to a Vector3 with z set to 0.
            gameObject.GetComponent<RectTransform>().localScale = scale;
            if (repositionChildren)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    RectTransform rt = transform.GetChild(i).GetComponent<RectTransform>();
                    rt.localPosition += new Vector3(delta.x, delta.y, 0);
                }
            }
        }
    }

    private Vector2 GetRectScale(out Vector2 delta)
    {
        // The ratio is width over height. 1024x768 gives 1.33 and the 4x3 slot; 1280x800 gives 1.6
        // and 16x10; 1920x1080 gives 1.78 and falls through to 16x9. Portrait screens fall below 1
        // and take 4x3.
        float screenRatio = (float) Screen.width / Screen.height;
        if (screenRatio <= 1.34f)
        {
            delta = _4x3RectChildPositionDelta;
            return _4x3RectSize;
        }

        if (screenRatio <= 1.51f)
        {
            delta = _3x2RectChildPositionDelta;
            return _3x2RectSize;
        }

        if (screenRatio <= 1.61f)
        {
            delta = _16x10RectChildPositionDelta;
            return _16x10RectSize;
        }

        delta = _16x9RectChildPositionDelta;
        return _16x9RectSize;
    }

    [ContextMenu("Copy Default Values")]
	private void CopyDefaultValues() {
		_16x9RectSize = gameObject.GetComponent <RectTransform>().sizeDelta;
	}
}
