using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Static hub fired when a cutscene has finished playing.
    /// </summary>
    public struct DungeonCutsceneCompletedEvent // 컷씬 재생 완료
    {
        // event system
        // usage : DungeonCutsceneCompletedEvent.Trigger();
        // Register callback via DungeonCutsceneCompletedEvent.Register(MethodName);

        // publisher
        public delegate void Delegate();

        // use static because use all instance together
        static event Delegate OnEvent;

        /// <summary>
        /// Resets the static event on play start so handlers from an earlier session are not
        /// called.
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
            // Pair every Register with an Unregister; the static event otherwise holds destroyed
            // objects.
            OnEvent -= callback;
        }
		
        // publisher
        public static void Trigger()
        {
            OnEvent?.Invoke();
        }
    }
}
