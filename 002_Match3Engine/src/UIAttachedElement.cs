/*
 * Pins a UI element over a world-space target. Each LateUpdate projects the target plus
 * targetOffset through the main camera to the screen, converts that point into the parent's local
 * space through the canvas camera, clamps it inside the border rect, then pushes it out of the
 * death zone. Until a CameraController exists, LateUpdate reruns Init and skips positioning.
 * Subclasses change the result by overriding UpdatePosition and DeathZone.
 */
using UnityEngine;

public class UIAttachedElement : MonoBehaviour
{
	public RectTransform borderRectTransform;
	public RectTransform deathZoneRectTransform;
	public bool overrideOffset = false;
	public Vector2 offsetXYMin;
	public Vector2 offsetXYMax;

	public Transform _target;    
    public Vector3 targetOffset;

	private CameraController _cachedCameraController;
    protected RectTransform _rectTransform;
    protected RectTransform _parentRect;
	public Canvas canvas;
	public Camera canvasCamera;

    protected virtual void Start()
    {
        Init();
    }

    private void Init()
    {
        _rectTransform = transform as RectTransform;
        _parentRect = _rectTransform.parent as RectTransform;
		// Unity's bool conversion treats a destroyed instance as false, so a destroyed controller
		// is stored as null and LateUpdate retries Init.
		_cachedCameraController = CameraController.Instance ? CameraController.Instance : null;
		canvas = canvas ? canvas : MonoSingleton<UIMainController>.Instance.GetMainCanvas();
		// Uses the first camera on the canvas or its children; null when there is none, which the
		// screen-to-local conversion treats as an overlay canvas.
		canvasCamera = canvas.GetComponentInChildren<Camera>();
    }

    private void LateUpdate()
    {
        if (!_cachedCameraController)
        {
            Init();
			return;
        }

		if (_target)
        {
            UpdatePosition();
        }
    }

    protected virtual void UpdatePosition()
    {
        var screenPos = _cachedCameraController.MainCamera.WorldToScreenPoint(_target.position + targetOffset);
		Vector2 localPoint;

		RectTransformUtility.ScreenPointToLocalPointInRectangle(_parentRect,
			screenPos,
			canvasCamera,
			out localPoint);

		_rectTransform.anchoredPosition = localPoint;

		// Unless overrideOffset is set, the offsets follow the element's own rect each frame, so
		// the clamp keeps the whole rect inside the border. Example: a rect from x -50 to 50 with
		// border offsets -500 and 500 clamps x to [-450, 450].
		if (!overrideOffset)
		{
			offsetXYMin.x = _rectTransform.rect.xMin;
			offsetXYMin.y = _rectTransform.rect.yMin;

			offsetXYMax.x = _rectTransform.rect.xMax;
			offsetXYMax.y = _rectTransform.rect.yMax;
		}

		var clampedX = Mathf.Clamp(_rectTransform.anchoredPosition.x,
			borderRectTransform.offsetMin.x - offsetXYMin.x,
			borderRectTransform.offsetMax.x - offsetXYMax.x);

		var clampedY = Mathf.Clamp(_rectTransform.anchoredPosition.y,
			borderRectTransform.offsetMin.y - offsetXYMin.y,
			borderRectTransform.offsetMax.y - offsetXYMax.y);

		_rectTransform.anchoredPosition = new Vector2(clampedX, clampedY);
		DeathZone();
		
    }    

	protected virtual void DeathZone()
    {
		var anchoredPosition = _rectTransform.anchoredPosition;

		if (deathZoneRectTransform)
		{
			// A point inside the death zone moves to the nearest zone edge on one axis, and ties
			// favour X. Example: at (10, 40) with offsets (-100, -50) to (100, 50), the distances
			// are left 110, right 90, bottom 90 and top 10. Since 90 > 10, y becomes 50, giving
			// (10, 50).
			if (deathZoneRectTransform.rect.Contains(anchoredPosition))
			{
				var distToLeftBorder = Mathf.Abs(anchoredPosition.x - deathZoneRectTransform.offsetMin.x);
				var distToRightBorder = Mathf.Abs(anchoredPosition.x - deathZoneRectTransform.offsetMax.x);
				var distToBottomBorder = Mathf.Abs(anchoredPosition.y - deathZoneRectTransform.offsetMin.y);
				var distToTopBorder = Mathf.Abs(anchoredPosition.y - deathZoneRectTransform.offsetMax.y);
				var minXBorder = Mathf.Min(distToLeftBorder, distToRightBorder);
				var minYBorder = Mathf.Min(distToBottomBorder, distToTopBorder);

				var _newPos = minXBorder <= minYBorder ? new Vector2((distToLeftBorder < distToRightBorder)
                                                                    ? deathZoneRectTransform.offsetMin.x
                                                                    : deathZoneRectTransform.offsetMax.x, anchoredPosition.y)
											: new Vector2(anchoredPosition.x, (distToBottomBorder < distToTopBorder)
												? deathZoneRectTransform.offsetMin.y
												: deathZoneRectTransform.offsetMax.y);

				_rectTransform.anchoredPosition = _newPos;
			}
		}
	}
}
