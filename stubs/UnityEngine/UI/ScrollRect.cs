// Stand-in for UnityEngine.UI.ScrollRect: dragging moves the content by the pointer's delta; after release it glides and slows down.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        bool mDragging;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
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
            Vector2 d = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            content.anchoredPosition += d;
            if (Time.deltaTime > 0f) velocity = d / Time.deltaTime;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { mDragging = false; }

        public virtual void StopMovement() { velocity = Vector2.zero; }

        protected virtual void LateUpdate()
        {
            if (mDragging || content == null || velocity == Vector2.zero) return;
            float dt = Time.deltaTime;
            if (!inertia) { velocity = Vector2.zero; return; }
            velocity *= Mathf.Pow(decelerationRate, dt);
            if (velocity.magnitude < 1f) velocity = Vector2.zero;
            content.anchoredPosition += velocity * dt;
        }
    }
}
