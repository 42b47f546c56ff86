using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's event bus: listeners register a callback for an EventID, PostEvent calls them.
/// Lives on its own object that survives scene loads; created on first use.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    private static EventDispatcher s_instance;

    public static EventDispatcher Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<EventDispatcher>();
                if (s_instance == null)
                {
                    GameObject go = new GameObject("EventDispatcher");
                    s_instance = go.AddComponent<EventDispatcher>();
                }
            }
            return s_instance;
        }
    }

    private readonly Dictionary<EventID, List<Action<Component, object>>> listeners = new Dictionary<EventID, List<Action<Component, object>>>();

    void Awake()
    {
        if (s_instance != null && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            listeners.Clear();
            s_instance = null;
        }
    }

    /// <summary>
    /// Adds a callback for the event.
    /// </summary>
    public void RegisterListener(EventID eventID, Action<Component, object> callback, bool once = false)
    {
        if (callback == null)
        {
            return;
        }
        List<Action<Component, object>> list;
        if (!listeners.TryGetValue(eventID, out list))
        {
            list = new List<Action<Component, object>>();
            listeners.Add(eventID, list);
        }
        list.Add(callback);
    }

    /// <summary>
    /// Removes the callback from the event; a null callback (or all = true) removes every listener of the event.
    /// </summary>
    public void RemoveListener(EventID eventID, Action<Component, object> callback, bool all = false)
    {
        List<Action<Component, object>> list;
        if (!listeners.TryGetValue(eventID, out list))
        {
            return;
        }
        if (callback == null || all)
        {
            list.Clear();
        }
        else
        {
            list.Remove(callback);
        }
    }

    public void PostEvent(EventID eventID, object param = null)
    {
        List<Action<Component, object>> list;
        if (!listeners.TryGetValue(eventID, out list) || list.Count == 0)
        {
            return;
        }
        foreach (Action<Component, object> callback in list.ToArray())
        {
            try
            {
                callback(this, param);
            }
            catch (Exception e)
            {
                Debug.LogError("[EventDispatcher] " + eventID + ": " + e);
            }
        }
    }
}
