// Stand-in for UnityEngine.RectTransform: a UI transform; size, anchors and pivot are held, anchoredPosition is the local x/y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Here this is simply the local x and y. Unity measures it from the anchors' reference
        /// point, so the two differ unless the anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // Local rectangle around the pivot; stretched anchors add the parent's size share.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (mParent is RectTransform p && anchorMin != anchorMax)
                {
                    Vector2 ps = p.rect.size;
                    size = new Vector2(size.x + ps.x * (anchorMax.x - anchorMin.x), size.y + ps.y * (anchorMax.y - anchorMin.y));
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        internal override void CopyPlacement(Transform source)
        {
            base.CopyPlacement(source);
            if (!(source is RectTransform r)) return;
            sizeDelta = r.sizeDelta;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            pivot = r.pivot;
        }
    }
}
