// Stand-in for UnityEngine's plain enums (values as in Unity).
namespace UnityEngine
{
    /// <summary>
    /// Unity defines many more languages; here only two.
    /// </summary>
    public enum SystemLanguage { English = 10, Vietnamese = 39 }

    public enum KeyCode { Escape = 27 }

    public enum TextAnchor { UpperLeft = 0, MiddleRight = 5 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public enum FilterMode { Point, Bilinear }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4 }

}
