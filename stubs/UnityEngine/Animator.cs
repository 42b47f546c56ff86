// Stand-in for UnityEngine.Animator: no clips or state machine (the art is missing). The animation events that the
// missing clips held can be given per state (clipEvents, e.g. from a prefab manifest's "values"): playing the state
// calls the method on the object's scripts after the event's time, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        public class ClipEvent
        {
            public string state;
            public float time;
            public string functionName;
        }

        public List<ClipEvent> clipEvents = new List<ClipEvent>();
        // The controller's default state, played whenever the object is enabled (as Unity's Animator does).
        public string defaultState;

        public void Play(string stateName)
        {
            if (!isActiveAndEnabled) return;
            foreach (ClipEvent e in clipEvents)
                if (e.state == stateName)
                    foreach (Component c in gameObject.mComponents.ToArray())
                        if (c is MonoBehaviour mb && Engine.FindMethod(mb.GetType(), e.functionName, 0) != null)
                            mb.Invoke(e.functionName, e.time);
        }

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(defaultState)) Play(defaultState);
        }

        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }
}
