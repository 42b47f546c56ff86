// Stand-in for UnityEngine.UI.ScrollRect: dragging moves the content by the pointer's delta; after release it glides and slows down.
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

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            velocity = Vector2.zero;
            mDragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!mDragging || !IsActive() || content == null) return;
            Vector2 d = eventData.delta;
            content.anchoredPosition += d;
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
            content.anchoredPosition += velocity * dt;
        }
    }
}
