/*
 * Cutscene action whose start and finish are those of ActionBase; ForceFinish resets the camera's
 * target transform and then restarts the action through Start.
 */
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionAddQuest : ActionBase
	{
		public override void Start()
		{
			base.Start();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			CameraController cameraController = CameraController.Instance;
			cameraController.ResetTargetTransform();
			Start();
		}
	}
}
