// Stand-in for Unity's Camera: an orthographic camera looking along +z. The screen's centre shows the camera's
// position and its height spans twice orthographicSize world units; the camera's rotation is not applied.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;

        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                    if (cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        private float UnitsPerPixel { get { return Screen.height > 0 ? 2f * orthographicSize / Screen.height : 0f; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float k = UnitsPerPixel;
            return k == 0 ? Vector3.zero : new Vector3(d.x / k + Screen.width * 0.5f, d.y / k + Screen.height * 0.5f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = UnitsPerPixel;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width * 0.5f) * k, p.y + (position.y - Screen.height * 0.5f) * k, p.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }
}
