// Stand-in for UnityEngine.Canvas and CanvasGroup: state only, nothing drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool pixelPerfect;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        float mAlpha = 1f;

        public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
        public bool blocksRaycasts { get; set; } = true;
    }
}
