// Stand-in for UnityEngine.SystemInfo: the headless run has no graphics device.
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
    }
}
