using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events: every listener registered under a name runs when that name is triggered. The
/// registrations are static, so they outlive a scene load.
/// </summary>
public static class GameEventManager
{
    private static readonly Dictionary<string, UnityEvent> events = new Dictionary<string, UnityEvent>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent;
        if (!events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent = new UnityEvent();
            events.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent;
        if (events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
