using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Global channel through which a cutscene trigger hands its timeline to the listening task.
/// </summary>
public struct CutsceneTutorialTriggerEvent
{
    public delegate void Delegate(PlayableDirector timeline);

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

    public static void Trigger(PlayableDirector timeline)
    {
        OnEvent?.Invoke(timeline);
    }
}
