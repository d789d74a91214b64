/*
 * Singleton for the board camera that sets its orthographic size from the screen aspect ratio and
 * tracks whether the board is shown. Other code waits on IsFieldShown before acting on the board.
 * ShowField and HideField run timed coroutines that set or clear that flag. The two coroutines
 * share inShow and inHide, so whichever one sees the other's flag stops early. SetIsShown marks
 * the board shown at once without a timed wait, and the static point conversions go through the
 * singleton's camera.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    public class FieldCamera : MonoSingleton<FieldCamera>
    {
        /// <summary>
        /// Caches the Camera component on first read.
        /// </summary>
        public Camera Camera
        {
            get
            {
                if (cam == null)
                {
                    cam = GetComponent<Camera>();
                }
                return cam;
            }
        }

        public bool IsFieldShown { get; private set; }

        private Camera cam;

        [SerializeField]
        private float _4x3CameraSize;

        [SerializeField]
        private float _3x2CameraSize;

        [SerializeField]
        private float _16x10CameraSize;

        [SerializeField]
        private float _16x9CameraSize;

        private bool inShow;
        private bool inHide;

        /// <summary>
        /// Picks the configured size from width over height, checking the narrowest band first.
        /// Example: 1920x1080 gives about 1.78, above 1.61, so it gets the 16:9 size; 1024x768
        /// gives 1.33, so it gets the 4:3 size; any portrait screen is below 1 and also gets the
        /// 4:3 size.
        /// </summary>
        private float GetCameraSize()
        {
            var val = (float)Screen.width / Screen.height;

            if (val <= 1.34f)
                return _4x3CameraSize;
            if (val <= 1.51f)
                return _3x2CameraSize;
            if (val <= 1.61f)
                return _16x10CameraSize;

            return _16x9CameraSize;
        }

        protected override void Init()
        {
            transform.position = new Vector3(0f, 0f, -10f);
            Camera.orthographicSize = GetCameraSize();
        }
		
        public static Vector3 ScreenToWorldPoint (Vector3 point)
		{
			return MonoSingleton<FieldCamera>.Instance.Camera.ScreenToWorldPoint (point);
		}

        public static Vector3 WorldToScreenPoint (Vector3 point)
		{
			return MonoSingleton<FieldCamera>.Instance.Camera.WorldToScreenPoint (point);
		}

        public void ShowField()
        {
            StartCoroutine(ShowFieldRoutine());
        }

        public void HideField()
        {
            StartCoroutine(HideFieldRoutine());
        }

        public void SetIsShown(PreGameStart tagrObj)
        {
            IsFieldShown = true;
        }

        public IEnumerator ShowFieldRoutine()
        {
            inShow = true;

            var t = 0f;

            var position = transform.position;

            while(t < 1f)
            {
                // The step grows with t, so progress speeds up: with rate t + 0.75, t reaches 1
                // after about 0.85 seconds of scaled time.
                t += Time.deltaTime * (t + 0.75f);
                yield return null;

                // A hide started in the meantime cancels the show, leaving IsFieldShown false.
                if(inHide)
                {
                    inShow = false;
                    yield break;
                }
            }

   
            IsFieldShown = true;
        }

        public IEnumerator HideFieldRoutine()
        {
            inHide = true;
            // Cleared at once, so anything waiting stops seeing the board as shown before the
            // timer runs.
            IsFieldShown = false;

            var t = 0f;

            while(t < 1f)
            {
                // Unscaled time lets the hide finish even while Time.timeScale is 0; with rate t +
                // 0.35 it takes about 1.35 seconds.
                t += Time.unscaledDeltaTime * (t + 0.35f);
                yield return null;

                if(inShow)
                {
                    inHide = false;
                    yield break;
                }
            }
            inHide = false;
        }
    }
}
