// Stand-in for UnityEngine.Material, Font and AudioClip: assets that hold state only (the art and sound are missing).
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Font : Object
    {
        Material mMaterial;

        public Material material { get => mMaterial ?? (mMaterial = new Material { name = "Font Material" }); set => mMaterial = value; }
    }

    public class AudioClip : Object
    {
        // Nominal length in seconds: the sound files are missing.
        public float length { get; set; } = 1f;
    }
}
