/*
 * Places an inner image from a mask properties object and converts its world corners for a mesh
 * and for a cut-out image's raycast border. Each corner is shifted by the main UI's anchored
 * position and divided by the cut-out image's x scale. SetProperties lays out the image, stores
 * the converted corners and calls UpdateImage. UpdateImage refreshes the mesh and the border, and
 * it runs again whenever the inner image's vertices become dirty while the component is enabled.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Match3Engine.FUE
{
	[Serializable]
	public class UIFUEMaskController : MonoBehaviour
	{
		public Image innerImage;

		public CutOutImage outImage;
		public UIFueMesh outImageMesh;

		public FUEMaskProperties maskProperties;


		Vector3 offset;

		private void OnEnable()
		{
			innerImage.RegisterDirtyVerticesCallback(UpdateImage);

			// The offset is read once per enable, so a later move of the main UI is not seen until
			// the component is enabled again.
			offset = UIMainController.Instance.transform.GetComponent<RectTransform>().anchoredPosition;
		}

		private void OnDisable()
		{
			innerImage.UnregisterDirtyVerticesCallback(UpdateImage);
		}



		public void UpdateImage ()
		{
			outImageMesh.UpdateImage();

			// This assumes GetWorldCorners order: corners[0] is bottom-left and corners[2] is
			// top-right. For example, (10,20) and (110,70) give a 100 by 50 rect at (10,20).
			outImage.SetTargetRect(new Rect(outImageMesh.corners[0], outImageMesh.corners[2] - outImageMesh.corners[0]));
		}

		public void SetProperties()
		{
			innerImage.sprite = maskProperties.sprite;

			innerImage.rectTransform.localScale = maskProperties.scale;
			innerImage.rectTransform.position = maskProperties.position;
			innerImage.rectTransform.pivot = maskProperties.pivot;

			// Swapping the layout axes goes with the 90 degree rotation below. sizeDelta is
			// assigned afterwards, so the final size comes unswapped from the properties.
			if (maskProperties.flipXY)
				RectTransformUtility.FlipLayoutAxes(innerImage.rectTransform, true, false);
			innerImage.rectTransform.eulerAngles = !maskProperties.flipXY ? Vector3.zero : new Vector3(0, 0, 90);

			bool sliced = maskProperties.slice != Vector4.zero;
			innerImage.type = sliced ? Image.Type.Sliced : Image.Type.Simple;
			innerImage.rectTransform.sizeDelta = maskProperties.size;
			innerImage.preserveAspect = false;

			// Scale is set a second time so that mirroring negates one axis. For example, scale
			// (1,2) with mirrorY gives (1,-2).
			innerImage.rectTransform.localScale = new Vector2(!maskProperties.mirrorX ? maskProperties.scale.x : -maskProperties.scale.x,
			!maskProperties.mirrorY ? maskProperties.scale.y : -maskProperties.scale.y);

			Vector3[] corners = new Vector3[4];

			innerImage.rectTransform.GetWorldCorners(corners);

			outImageMesh.corners = ConvertPoints(corners);

			UpdateImage();
		}

		Vector3 ConvertPoint(Vector3 point)
		{
			// Subtracts the offset, then divides every axis by the x lossy scale. For example,
			// (200,100) with a zero offset and scale 2 gives (100,50).
			return (point - offset) / outImage.transform.lossyScale.x;
		}

		Vector3[] ConvertPoints(Vector3[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				// Overwrites the given array in place and returns that same array.
				points[i] = ConvertPoint(points[i]);
			}

			return points;
		}
	}
}
