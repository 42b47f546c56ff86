// Stand-in for UnityEngine.UI.ScrollRect: dragging moves the content by the pointer's delta (vertically too unless turned
// off); after release it glides and slows down. The content is kept within the view (the ScrollRect's own rect).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        // Unity's default: the velocity left after one second.
        const float DecelerationRate = 0.135f;
        bool mDragging;

        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }
        public bool vertical { get; set; } = true;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            velocity = Vector2.zero;
            mDragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!mDragging || !IsActive() || content == null) return;
            Vector2 d = Move(eventData.delta);
            if (Time.deltaTime > 0f) velocity = d / Time.deltaTime;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { mDragging = false; }

        public virtual void StopMovement() { velocity = Vector2.zero; }

        protected virtual void LateUpdate()
        {
            if (mDragging || content == null || velocity == Vector2.zero) return;
            float dt = Time.deltaTime;
            velocity *= Mathf.Pow(DecelerationRate, dt);
            if (velocity.magnitude < 1f) velocity = Vector2.zero;
            Move(velocity * dt);
        }

        // Moves the content by delta on the axes allowed, no further than the view's edges; returns the move made.
        Vector2 Move(Vector2 delta)
        {
            if (!vertical) delta.y = 0f;
            Vector2 before = content.anchoredPosition;
            content.anchoredPosition = before + delta + Offset(delta);
            return content.anchoredPosition - before;
        }

        // The move that brings the content, shifted by delta, back within the view on the axes allowed.
        Vector2 Offset(Vector2 delta)
        {
            Rect view = ((RectTransform)transform).rect, r = content.rect;
            Vector3 a = transform.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
            Vector3 b = transform.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
            return new Vector2(
                AxisOffset(Math.Min(a.x, b.x) + delta.x, Math.Max(a.x, b.x) + delta.x, view.xMin, view.xMax, content.pivot.x),
                vertical ? AxisOffset(Math.Min(a.y, b.y) + delta.y, Math.Max(a.y, b.y) + delta.y, view.yMin, view.yMax, content.pivot.y) : 0f);
        }

        // One axis of Offset: a content shorter than the view counts as the view's length, grown around its pivot.
        static float AxisOffset(float min, float max, float viewMin, float viewMax, float pivot)
        {
            float excess = viewMax - viewMin - (max - min);
            if (excess > 0f)
            {
                min -= excess * pivot;
                max += excess * (1f - pivot);
            }
            if (viewMin - min < -0.001f) return viewMin - min;
            if (viewMax - max > 0.001f) return viewMax - max;
            return 0f;
        }
    }
}
