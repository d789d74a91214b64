/*
 * Sets the orthographic size of the camera on this object once in Awake. The size is a linear
 * function of the screen's height-to-width ratio, clamped to the range 0.5–0.75.
 */
using UnityEngine;

namespace Puzzle
{
    public class PuzzleCameraFOVSetter : MonoBehaviour
    {
        private const float MIN_RESOLUTION = 0.5f;

        private const float MAX_RESOLUTION = 0.75f;

        [SerializeField]
        private float minFov = 7f;

        [SerializeField]
        private float maxFov = 10f;

        private Camera puzzleCamera;

        private Camera PuzzleCamera
        {
            get
            {
                // Caches the Camera lookup after the first call.
                return puzzleCamera = puzzleCamera != null ? puzzleCamera : GetComponent<Camera>();
            }
        }

        private void Awake()
        {
            PuzzleCamera.orthographicSize = GetCameraFOV();
        }

        private float GetCameraFOV()
        {
            // Maps the clamped ratio onto minFov..maxFov, where 0.25 is the width of the ratio
            // range. At 1920×1080 the ratio is 0.5625, giving 0.0625×3/0.25+7 = 7.75. Any ratio of
            // 0.75 or more, such as a portrait screen, gives maxFov.
            return (GetClampedScreenProportions() - 0.5f) * (maxFov - minFov) / 0.25f + minFov;
        }

        private float GetClampedScreenProportions()
        {
            float height = Screen.height;
            float width = Screen.width;
            float value = height / width;
            return Mathf.Clamp(value, 0.5f, 0.75f);
        }
    }
}
