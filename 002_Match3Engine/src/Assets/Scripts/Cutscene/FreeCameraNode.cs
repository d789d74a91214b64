/*
 * Cutscene step that sets the camera bounds and finishes at once. When enabled, it assigns an
 * empty visible polygon; when disabled, it restores the polygon from scene settings. In both cases
 * the constraints are re-initialised after the polygon is set.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("CutScene")]
	public class FreeCameraNode : ActionNode
	{
		public bool enableFreeCamera;

		public override void Start()
		{
			base.Start();

			if (enableFreeCamera)
			{
				CameraController.Instance.CameraVisiblePoly = new Vector2[0];
				CameraController.Instance.CameraConstraints.Init(CameraController.Instance);
			}
			else
			{
				SceneSettings sceneSettings = ResourceManager.GetSceneSettings();
				CameraController.Instance.CameraVisiblePoly = sceneSettings.cameraPolygon;
				CameraController.Instance.CameraConstraints.Init(CameraController.Instance);
			}
			Finish();
		}
	}
}
