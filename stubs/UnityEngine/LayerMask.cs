// Stand-in for UnityEngine.LayerMask (Unity's built-in layer names only; the project has no tag manager here).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : System.Array.IndexOf(builtin, layerName);
    }
}
