// Stand-in for UnityEngine.Canvas and CanvasGroup: state only, nothing drawn; a root Screen Space - Camera canvas
// keeps itself planeDistance in front of its camera (which looks down +z), as Unity lays it out.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public bool pixelPerfect;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public Camera worldCamera;
        public RenderMode renderMode { get; set; }
        public float planeDistance { get; set; } = 100f;

        void LateUpdate()
        {
            if (renderMode != RenderMode.ScreenSpaceCamera || worldCamera == null || transform.parent != null) return;
            transform.position = worldCamera.transform.position + Vector3.forward * planeDistance;
        }
    }

    public class CanvasGroup : Behaviour
    {
        float mAlpha = 1f;

        public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
        public bool blocksRaycasts { get; set; } = true;
    }
}
