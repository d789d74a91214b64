/*
 * Draws a wavering lightning line from one transform to another. Awake sets up a transparent
 * LineRenderer with `bend` points. Each Update places the object at the start, turns its local Y
 * axis toward the end, eases the length, scrolls a phase to animate the wave and fades the line
 * in. When either end is missing or inactive, FadeOut fades the line and destroys the object.
 * Create takes an instance from ContentAssistant and binds the two ends.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    public class SmoothLightning : MonoBehaviour
    {
        [SerializeField] private LineRenderer myLineRenderer;

        public int bend = 10;
        public Transform start;
        public Transform end;
        public Vector3[] bendPoint;
        public float speed = 10;
        public float minLength = 2;
        public float fadeSpeed = 1;
        public float moveSpeed = 5;

        public Color startColor;
        public Color endColor;
        public Color additionalColorStart;
        public Color additionalColorEnd;
        public AnimationCurve lineCurve;
        public AnimationCurve factorCurve;

        public string sortingLayer;
        public int sortingOrder;
        public bool setColors;

        private LineRenderer line;
        private float distance;
        private bool destroing;

        void Awake()
        {
            line = GetComponent<LineRenderer>();
            bendPoint = new Vector3[bend];

            line.SetVertexCount(bend);
            line.SetPositions(bendPoint);
            // Alpha starts at 0 so that the line fades in through Update.
            startColor.a = 0;
            endColor.a = 0;
            line.SetColors(startColor, endColor);
            line.sortingLayerName = sortingLayer;
            line.sortingOrder = sortingOrder;
            distance = 1;
        }

        Vector3 a;
        Vector3 b;
        float angleZ;
        Vector3 direction;
        float shift;

        void Update()
        {
            if (end == null || !end.gameObject.activeSelf || start == null || !start.gameObject.activeSelf)
            {
                // Called on every frame while an end is gone; only the first call fades, because
                // FadeOut checks destroing.
                StartCoroutine("FadeOut");
            }

            // While fading, a and b keep their last values, so the line stays in place.
            if (!destroing)
            {
                a = start.position;
                b = end.position;
            }

            direction = b - a;
            // Example: distance 1, a real length of 5, deltaTime 0.02 and moveSpeed 5 give t = 0.1
            // and a new distance of 1.4.
            distance = Mathf.Lerp(distance, direction.magnitude, Time.deltaTime * moveSpeed);
            // The Atan2 angle in radians is converted to degrees, then 90 is subtracted so that
            // local +Y, along which the points run, faces the end. An end straight to the right
            // gives -90.
            angleZ = (Mathf.Atan2(direction.y, direction.x) * 57.29578f) - 90f;
            Vector3 angle = transform.localEulerAngles;
            angle.z = angleZ;
            transform.position = new Vector3(a.x, a.y, 100);
            transform.localEulerAngles = angle;
            shift += Time.deltaTime * speed;
            if (shift > 1)
            {
                shift %= 1f;
            }

            // The wave width shrinks for short lines: distance 1 with minLength 2 gives 0.5, and
            // from 2 upward it is 1.
            float lineFactor = Mathf.Clamp01(distance / minLength);
            for (int i = 0; i < bend; i++)
            {
                // factor runs from 0 to (bend-1)/bend, so with bend 10 the last point sits at 0.9
                // of the distance.
                float factor = i / (float)bend;
                float fac = shift + factor;
                fac %= 1f;
                bendPoint[i] = new Vector3(lineCurve.Evaluate(fac) * lineFactor * factorCurve.Evaluate(factor), factor * distance);
            }

            if (startColor.a < 1 && !destroing)
            {
                startColor.a = endColor.a = endColor.a + (Time.deltaTime * fadeSpeed);
                line.SetColors(startColor, endColor);
            }
            line.SetPositions(bendPoint);
        }

        private IEnumerator FadeOut()
        {
            if (!destroing)
            {
                destroing = true;
                while (startColor.a > 0.01f)
                {
                    startColor.a = endColor.a = endColor.a - (Time.deltaTime * fadeSpeed);
                    line.SetColors(startColor, endColor);
                    yield return null;
                }
                Destroy(gameObject);
            }
            yield break;
        }

        public void Fade()
        {
            StartCoroutine(FadeOut());
        }

        public static SmoothLightning Create(Transform start, Transform end, bool isBooster = false)
        {
            var lightning = ContentAssistant.main.GetItem<SmoothLightning>("SmoothLightning");
            lightning.start = start;
            lightning.end = end;
            lightning.transform.position = start.position;
            if (isBooster)
            {
                lightning.startColor = lightning.additionalColorStart;
                lightning.endColor = lightning.additionalColorEnd;
                lightning.line.SetColors(lightning.startColor, lightning.endColor);
            }
            return lightning;
        }
    }
}
