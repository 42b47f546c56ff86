// Stand-in for UnityEngine.Renderer and its kinds (SpriteRenderer, MeshRenderer, TrailRenderer): state only, nothing drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mMaterials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material[] materials
        {
            get => (Material[])mMaterials.Clone();
            set => mMaterials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        // As in Unity, reading material gives the renderer its own material (a blank one when none is set).
        public Material material
        {
            get
            {
                if (mMaterials.Length == 0) mMaterials = new Material[] { new Material { name = "Default-Material" } };
                return mMaterials[0];
            }
            set
            {
                if (mMaterials.Length == 0) mMaterials = new Material[1];
                mMaterials[0] = value;
            }
        }

        // World-space box: the local box scaled by the object's and its parents' scales, around its position.
        public Bounds bounds
        {
            get
            {
                Bounds local = localBounds;
                Vector3 scale = transform.LossyScale;
                Vector3 size = Vector3.Scale(local.size, scale);
                size = new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z));
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(local.center, scale), size);
            }
        }

        protected virtual Bounds localBounds => new Bounds(Vector3.zero, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        protected override Bounds localBounds => sprite == null ? base.localBounds : sprite.bounds;
    }

    // The mesh is missing: a TextMesh on the same object gives its text's extent; any other mesh is a unit quad.
    public class MeshRenderer : Renderer
    {
        protected override Bounds localBounds
        {
            get
            {
                TextMesh tm = GetComponent<TextMesh>();
                return tm != null ? tm.localBounds : new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
            }
        }
    }

    public class TrailRenderer : Renderer { }
}
