/*
 * Connects named events to listeners through a string-keyed table of UnityEvents held by the
 * EventsManager found in the scene. Adding a listener creates the event on first use. Removing or
 * triggering an unknown name does nothing, and each call returns quietly when no manager exists.
 * Disabling the manager removes all listeners from all events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventsManager : MonoBehaviour
{
    Dictionary<string, UnityEvent> eventDictionary = new Dictionary<string, UnityEvent>();

    static EventsManager eventsManager;
    /// <summary>
    /// The dictionary is made anew when the manager is first found.
    /// </summary>
    static EventsManager instance
    {
        get
        {
            if (!eventsManager)
            {
                // When a destroyed manager is replaced by a newly found one, the new one starts
                // with an empty table.
                eventsManager = FindObjectOfType<EventsManager>();
                if (!eventsManager) Debug.LogError("No EventsManager in scene.");
                else eventsManager.eventDictionary = new Dictionary<string, UnityEvent>();
            }
            return eventsManager;
        }
    }

    private void OnDisable()
    {
        foreach (KeyValuePair<string, UnityEvent> k in eventDictionary)
        {
            k.Value.RemoveAllListeners();
        }
        Debug.Log("All events removed.");
    }

    public static void AddListner(string name, UnityAction listener)
    {
        if (!instance) return;
        UnityEvent thisEvent = null;
        if (!instance.eventDictionary.TryGetValue(name, out thisEvent))
        {
            thisEvent = new UnityEvent();
            instance.eventDictionary.Add(name, thisEvent);
        }
        // The same listener added twice runs twice per trigger.
        thisEvent.AddListener(listener);
    }

    public static void RemoveListner(string name, UnityAction listener)
    {
        if (!instance) return;
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(name, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string name)
    {
        if (!instance) return;
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(name, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
