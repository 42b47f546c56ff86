// Stand-in for UnityEngine.UI Graphic, MaskableGraphic, Text and Image: they hold what they would show; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform ?? GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public class Image : MaskableGraphic
    {
        float mFillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
    }
}
