// Stand-in for UnityEngine.Rendering.GraphicsDeviceType (values as in Unity; Null = no graphics, as here).
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Direct3D9 = 1, Direct3D11 = 2, Null = 4, Metal = 16, Direct3D12 = 18 }
}
