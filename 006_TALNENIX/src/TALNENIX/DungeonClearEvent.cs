using UnityEngine;

namespace TALNENIX.Manager
{
	/// <summary>
	/// Static event hub, so all listeners share one event whatever struct instance is used.
	/// </summary>
	public struct DungeonClearEvent // 던전 시작 -> 던전 정상 클리어, 실패 까지
	{
		// event system
		// usage : DungeonClearEvent.Trigger(DungeonClearEventTypes.Clear);
		// Register callback via DungeonClearEvent.Register(MethodName);

        // publisher
        public delegate void Delegate(DungeonClearEventTypes eventType);

        // use static because use all instance together
		static event Delegate OnEvent;

		/// <summary>
		/// Clears listeners at subsystem registration, so handlers from a previous play session do
		/// not stay when domain reload is off.
		/// </summary>
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)] 
		static void RuntimeInitialization() 
		{
			OnEvent = null;
		}

        // subscriber  
		public static void Register(Delegate callback)
		{
			OnEvent += callback;
		}
		
		// subscriber
		public static void Unregister(Delegate callback)
		{
			// Listeners must unregister when destroyed, since the static event otherwise keeps
			// them alive.
			OnEvent -= callback;
		}
		
		// publisher
		public static void Trigger(DungeonClearEventTypes eventType)
		{
			OnEvent?.Invoke(eventType);
		}
	}
}
