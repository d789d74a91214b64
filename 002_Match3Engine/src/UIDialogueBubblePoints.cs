/*
 * A speech-bubble variant of the attached element. After the base positions and clamps it, the
 * bubble snaps to the nearer horizontal edge of the death zone whenever one is set. It then finds
 * which border edge it touches to choose a rotation and a horizontal flip. ElementSide starts as
 * None and keeps its last value while the bubble is off every edge.
 */
using UnityEngine;

public class UIDialogueBubblePoints : UIAttachedElement
{
	[System.Serializable]
	public struct FlipValue
	{
		public int topLeft;
		public int topRight;
		public int bottomLeft;
		public int bottomRight;
	}

	[System.Serializable]
	public struct RotateSideValue
	{
		public float bottom;
		public float left;
		public float top;
		public float right;
	}

	public bool autoRotate;
	public RotateSideValue rotateSideValue;
	public FlipValue flipValue;

	public enum Side
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}

	public Side ElementSide;

    protected override void Start()
    {
        base.Start();
		// Runs after base.Start, so the side is unknown until the first position update sets it.
		ElementSide = Side.None;
	}

	public void SetTarget(Transform targetTransform)
    {
		_target = targetTransform;
    }

	protected override void UpdatePosition()
	{
		base.UpdatePosition();
		LookAt();
		FlipImage();
	}

	/// <summary>
	/// Unlike the base version, there is no containment test: with a death zone set, y always moves
	/// to the nearer of its bottom or top offsets and x is kept. Example: y 20 with offsets -30 and
	/// 60 gives distances 50 and 40, so y becomes 60.
	/// </summary>
	protected override void DeathZone()
    {
		var anchoredPosition = _rectTransform.anchoredPosition;

		if (deathZoneRectTransform)
		{
			var distToBottomBorder = Mathf.Abs(anchoredPosition.y - deathZoneRectTransform.offsetMin.y);
			var distToTopBorder = Mathf.Abs(anchoredPosition.y - deathZoneRectTransform.offsetMax.y);
			var minYBorder = Mathf.Min(distToBottomBorder, distToTopBorder);

			var _newPos = new Vector2(anchoredPosition.x, (distToBottomBorder < distToTopBorder)
				? deathZoneRectTransform.offsetMin.y
				: deathZoneRectTransform.offsetMax.y);

			_rectTransform.anchoredPosition = _newPos;
		}
	}

	private void LookAt()
    {
		SetSide();
		if (autoRotate)
		{
			var angleRad = Mathf.Atan2(borderRectTransform.transform.position.y - _rectTransform.transform.position.y, borderRectTransform.transform.position.x - _rectTransform.transform.position.x);
			// Converts radians to degrees, then rounds to the nearest multiple of 90. Example: 50°
			// gives RoundToInt(0.56) = 1, so 90°. 135° gives 1.5, which Mathf.RoundToInt rounds to
			// the even 2, so 180°.
			var angleDeg = 57.29578f * angleRad;
			var angle90mult = Mathf.RoundToInt(angleDeg / 90);
			var angle90 = (float)(angle90mult * 90);

			transform.localRotation = Quaternion.Euler(0, 0, angle90);
		}
		else
		{
			if(ElementSide == Side.Bottom)
				_rectTransform.localRotation = Quaternion.Euler(0, 0, rotateSideValue.bottom);

			else if(ElementSide == Side.Left)
				_rectTransform.localRotation = Quaternion.Euler(0, 0, rotateSideValue.left);

			else if (ElementSide == Side.Top)
				_rectTransform.rotation = Quaternion.Euler(0, 0, rotateSideValue.top);

			else if (ElementSide == Side.Right)
				_rectTransform.localRotation = Quaternion.Euler(0, 0, rotateSideValue.right);
		}
	}

	private void FlipImage()
    {
		// placeFlag is true when the bubble is right of the border's horizontal midpoint. Only Top
		// and Bottom write the flip value into scale x, so -1 would mirror the bubble; Left and
		// Right leave the scale as it was.
		var centerBorder = (borderRectTransform.offsetMin.x + borderRectTransform.offsetMax.x) / 2;
		var placeFlag = _rectTransform.anchoredPosition.x > centerBorder;

		if (ElementSide == Side.Top)
        {
			if (placeFlag)
				_rectTransform.localScale = new Vector3(flipValue.topRight, _rectTransform.localScale.y, _rectTransform.localScale.z);
			else
				_rectTransform.localScale = new Vector3(flipValue.topLeft, _rectTransform.localScale.y, _rectTransform.localScale.z);
		}
		else if (ElementSide == Side.Bottom)
        {
			if (placeFlag)
				_rectTransform.localScale = new Vector3(flipValue.bottomRight, _rectTransform.localScale.y, _rectTransform.localScale.z);
			else
				_rectTransform.localScale = new Vector3(flipValue.bottomLeft, _rectTransform.localScale.y, _rectTransform.localScale.z);
		}
	}

    private void SetSide()
    {
        // Exact float comparisons against the border offsets, tested in the order bottom, left,
        // top, right, so a corner resolves to bottom first.
        if (_rectTransform.anchoredPosition.y == borderRectTransform.offsetMin.y)
			ElementSide = Side.Bottom;

        else if (_rectTransform.anchoredPosition.x == borderRectTransform.offsetMin.x)
			ElementSide = Side.Left;

        else if (_rectTransform.anchoredPosition.y == borderRectTransform.offsetMax.y)
			ElementSide = Side.Top;

        else if (_rectTransform.anchoredPosition.x == borderRectTransform.offsetMax.x)
			ElementSide = Side.Right;
    }
}
