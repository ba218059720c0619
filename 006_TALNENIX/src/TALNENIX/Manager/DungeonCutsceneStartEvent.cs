using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Static hub fired when a dungeon cutscene starts; it carries no data.
    /// </summary>
    public struct DungeonCutsceneStartEvent
    {
        // event system
        // usage : DungeonCutsceneStartEvent.Trigger();
        // Register callback via DungeonCutsceneStartEvent.Register(MethodName);

        // publisher
        public delegate void Delegate();

        // use static because use all instance together
        static event Delegate OnEvent;

        /// <summary>
        /// Resets the static event at subsystem registration so listeners from an earlier play
        /// session are dropped.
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
            // Subscribers should unregister on disable, or the static event keeps them alive.
            OnEvent -= callback;
        }
		
        // publisher
        public static void Trigger()
        {
            OnEvent?.Invoke();
        }
    }
}
