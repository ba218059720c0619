/*
 * Static event hub: listeners register a callback, and Trigger passes a state name and channel to
 * every registered callback, or does nothing when none are registered.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

public struct SkeletonAnimationPlayEvent
{
	public delegate void Delegate(string stateNameToPlay, int channel);

	private static event Delegate OnEvent;

	/// <summary>
	/// Clearing at subsystem registration drops listeners left from an earlier play session when
	/// domain reload is disabled.
	/// </summary>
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

	public static void Trigger(string stateNameToPlay, int channel)
	{
		OnEvent?.Invoke(stateNameToPlay, channel);
	}
}
