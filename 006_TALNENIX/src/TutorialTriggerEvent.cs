using System;
using UnityEngine.Playables;

/// <summary>
/// Global channel through which a tutorial trigger reports to the listening tasks. Each event
/// type below has its own listeners.
/// </summary>
public abstract class TutorialTriggerEvent<TEvent, T> where TEvent : TutorialTriggerEvent<TEvent, T>
{
    private static event Action<T> OnEvent;

    public static void Register(Action<T> callback) => OnEvent += callback;

    public static void Unregister(Action<T> callback) => OnEvent -= callback;

    public static void Trigger(T value) => OnEvent?.Invoke(value);
}

/// <summary>
/// A cutscene trigger hands over the timeline it plays.
/// </summary>
public sealed class CutsceneTutorialTriggerEvent : TutorialTriggerEvent<CutsceneTutorialTriggerEvent, PlayableDirector> { }

/// <summary>
/// A tutorial trigger area reports its id.
/// </summary>
public sealed class GenericTutorialTriggerEvent : TutorialTriggerEvent<GenericTutorialTriggerEvent, int> { }
