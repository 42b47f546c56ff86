// Stand-in for UnityEngine.EventSystems: handler interfaces, event data, EventSystem (the host's input calls the handlers).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Pointer handler interfaces, event data, an EventTrigger that runs its matching entries for
    /// pointer down, up and drag only (Unity's also answers enter, exit, click and drop), and an
    /// EventSystem whose current instance comes from a static list kept by OnEnable and OnDisable.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        // Unity's hooks for the UI classes that derive from it.
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop }

    // Unity's EventTrigger, for the pointer down, up and drag it gets: calls the entries set for that event (in a manifest:
    // "onPointerDown", "onPointerUp", "onDrag").
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public Events.UnityEvent<BaseEventData> callback = new Events.UnityEvent<BaseEventData>();
        }

        public List<Entry> triggers = new List<Entry>();

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id) e.callback.Invoke(data);
        }

        public void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public abstract class BaseRaycaster : UIBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> all = new List<EventSystem>();

        public static EventSystem current
        {
            get { all.RemoveAll(e => e == null); return all.Count > 0 ? all[all.Count - 1] : null; }
            set { all.Remove(value); if (value != null) all.Add(value); }
        }

        /// <summary>
        /// Enabling makes this system current; in Unity the first enabled system stays current.
        /// </summary>
        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { all.Remove(this); }
    }
}
