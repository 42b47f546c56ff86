// Stand-in for UnityEngine.Screen: a portrait phone screen, 720x1280 pixels unless the host sets another size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }
}
