/*
 * A static event channel for tutorial lifecycle events: listeners register a callback, and Trigger
 * passes the event type and source tutorial to every current listener.
 */
using MoreMountains.Tools;
using UnityEngine;

public struct TutorialEvent
{
    public delegate void Delegate(TutorialEventTypes eventType, Tutorial tutorial);
    private static event Delegate OnEvent;

    /// <summary>
    /// Clearing subscribers at subsystem registration stops handlers from a previous play session
    /// from surviving when domain reload is disabled.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void RuntimeInitialization()
    {
        OnEvent = null;
    }

    public static void Register(Delegate callback)
    {
        OnEvent += callback;
    }

    public static void Unregister(Delegate callback)
    {
        OnEvent -= callback;
    }

    public static void Trigger(TutorialEventTypes eventType, Tutorial tutorial)
    {
        OnEvent?.Invoke(eventType, tutorial);
    }
}
