// Stand-in for UnityEngine.UI.ScrollRect: dragging moves the content with the pointer (vertically too unless turned
// off); after release it glides and slows down. The content is kept within the view (the ScrollRect's own rect) as
// Unity's default Elastic movement does: it stretches past the edge while dragged and springs back after.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        // Unity's defaults: the velocity left after one second; the time an elastic content takes to spring back.
        const float DecelerationRate = 0.135f;
        const float Elasticity = 0.1f;
        bool mDragging;
        Vector2 mContentStart;
        Vector2 mPointerDelta;

        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }
        public bool vertical { get; set; } = true;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            velocity = Vector2.zero;
            mContentStart = content.anchoredPosition;
            mPointerDelta = Vector2.zero;
            mDragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!mDragging || !IsActive() || content == null) return;
            mPointerDelta += eventData.delta;
            Vector2 before = content.anchoredPosition;
            Vector2 position = mContentStart + mPointerDelta;
            Vector2 offset = Offset(position - before);
            Rect view = ((RectTransform)transform).rect;
            position.x += offset.x - RubberDelta(offset.x, view.width);
            position.y += offset.y - RubberDelta(offset.y, view.height);
            SetContentPosition(position);
            if (Time.deltaTime > 0f) velocity = (content.anchoredPosition - before) / Time.deltaTime;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { mDragging = false; }

        public virtual void StopMovement() { velocity = Vector2.zero; }

        protected virtual void LateUpdate()
        {
            if (mDragging || content == null) return;
            Vector2 offset = Offset(Vector2.zero);
            if (offset == Vector2.zero && velocity == Vector2.zero) return;
            float dt = Time.deltaTime;
            Vector2 position = content.anchoredPosition, v = velocity;
            Glide(ref position.x, ref v.x, offset.x, dt);
            Glide(ref position.y, ref v.y, offset.y, dt);
            velocity = v;
            SetContentPosition(position);
        }

        // One axis after release: a content out of the view springs back, else it glides and slows down.
        static void Glide(ref float position, ref float speed, float offset, float dt)
        {
            if (offset != 0f)
            {
                position = SmoothDamp(position, position + offset, ref speed, Elasticity, dt);
                if (Math.Abs(speed) < 1f) speed = 0f;
                return;
            }
            speed *= Mathf.Pow(DecelerationRate, dt);
            if (Math.Abs(speed) < 1f) speed = 0f;
            position += speed * dt;
        }

        void SetContentPosition(Vector2 position)
        {
            if (!vertical) position.y = content.anchoredPosition.y;
            content.anchoredPosition = position;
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

        // How far the content goes past the edge when dragged overStretching beyond it.
        static float RubberDelta(float overStretching, float viewSize) =>
            (1f - 1f / (Math.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Math.Sign(overStretching);

        static float SmoothDamp(float current, float target, ref float speed, float smoothTime, float dt)
        {
            float omega = 2f / smoothTime, x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, temp = (speed + omega * change) * dt;
            speed = (speed - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (target - current > 0f == output > target)
            {
                output = target;
                speed = 0f;
            }
            return output;
        }
    }
}
