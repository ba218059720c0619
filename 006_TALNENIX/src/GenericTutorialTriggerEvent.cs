using UnityEngine;

/// <summary>
/// Global channel through which a tutorial trigger area reports its id.
/// </summary>
public struct GenericTutorialTriggerEvent
{
    public delegate void Delegate(int id);

    private static event Delegate OnEvent;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void RuntimeInitialization()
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

    public static void Trigger(int id)
    {
        OnEvent?.Invoke(id);
    }
}
