using UnityEngine;
using UnityEngine.UI;

// An invisible graphic that is used for raycasting purposes (eg. mouse clicks)
public class UIRaycastTarget : Graphic, ICanvasRaycastFilter 
{
	#region ICanvasRaycastFilter 

	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		// A disabled component never takes hits.
		if (!this.enabled) return false;
		Vector2 pos;
		// Accepts any point that can be projected onto the rect plane, not only points inside the
		// rect.
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out pos)) return false;
		return true;
	}

	#endregion

	// No fill or coloring happens
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		// Emits no vertices, so the target takes clicks without drawing anything.
		vh.Clear();
	}

	// Draw the rect form and outlines in the editor. In game, the transparent graphic is invisible, so no need to call draw
	void OnDrawGizmos()
	{
		if (this.enabled)
		{
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);
			Color cachedColor = Gizmos.color;
			Gizmos.color = color;
			for (int i=0; i<4; i++) 
			{
				for (int j=i+1; j<4; j++) 
				{
					// Draws all six edges and diagonals between the four corners, using
					// screen-space points from the main camera.
					Vector2 a = RectTransformUtility.WorldToScreenPoint(Camera.main, corners[i]);
					Vector2 b = RectTransformUtility.WorldToScreenPoint(Camera.main, corners[j]);
					Gizmos.DrawLine(a, b);
				}
			}
			Gizmos.color = cachedColor;
		}
	}
}
