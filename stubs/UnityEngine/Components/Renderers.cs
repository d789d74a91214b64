// Stand-in for Unity's renderer family (Renderer, SpriteRenderer, MeshRenderer, MeshFilter, SkinnedMeshRenderer,
// LineRenderer, TrailRenderer, ParticleSystemRenderer) and TextMesh. Nothing is drawn: they hold their settings.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";

        // Unity hands out an own copy of the shared material the first time `material` is read.
        public Material material
        {
            get
            {
                if (m_Material != null && m_Material == sharedMaterial) return m_Material;
                if (sharedMaterial == null) return null;
                m_Material = new Material(sharedMaterial);
                sharedMaterial = m_Material;
                return m_Material;
            }
            set { sharedMaterial = m_Material = value; }
        }

        [field: SerializeField] public Material sharedMaterial { get; set; }

        /// <summary>
        /// Only one material is kept: the setter stores the first and drops the rest, where Unity
        /// keeps each.
        /// </summary>
        public Material[] materials { get { return material != null ? new[] { material } : new Material[0]; } set { material = value != null && value.Length > 0 ? value[0] : null; } }

        // Shown whenever it is on and in an active object; there is no camera culling.
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

        /// <summary>
        /// A zero-size box at the transform position; Unity gives the world bounds of what is
        /// drawn, so MeshRenderer here ignores its mesh.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool flipX { get; set; }
        [field: SerializeField] public bool flipY { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.TransformPoint(local.center);
                // The size is scaled but not rotated, while Unity's bounds grow to enclose a
                // rotated sprite.
                return new Bounds(center, Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z))));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        [field: SerializeField] public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];

        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;

        public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, m_Positions, Mathf.Min(positions.Length, m_Positions.Length));
        }
    }

    public sealed class TrailRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; }
    }
}
