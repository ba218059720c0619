/*
 * Static event hub for hero events: handlers register or unregister a delegate, and Trigger calls
 * every registered handler with the event type and hero. Subscribers are cleared at subsystem
 * registration so none carry over between play sessions.
 */
using TALNENIX.World;
using UnityEngine;

namespace TALNENIX.Manager
{
  /// <summary>
  /// 영웅 관련 이벤트
  /// </summary>
  public struct HeroEvent
  {
    public delegate void Delegate(HeroEventTypes type, HeroActor hero);

    static event Delegate OnEvent;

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

    public static void Trigger(HeroEventTypes type, HeroActor hero)
    {
      OnEvent?.Invoke(type, hero);
    }
  }
}
