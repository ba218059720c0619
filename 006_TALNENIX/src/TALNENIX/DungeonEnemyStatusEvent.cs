using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Static hub for enemy status changes, carrying the status type and the origin of the event.
    /// </summary>
    public struct DungeonEnemyStatusEvent // index화 몬스터. 스폰 몬스터, 트리거 이동시 값 갱신
    {
        // event system
        // usage - DungeonEnemyStatusEvent.Trigger(enemyStatus); - Caller, Called
        // Register callback via DungeonEnemyStatusEvent.Register(MethodName);

        // publisher
        public delegate void Delegate(DungeonEnemyStatusTypes enemyStatusType, EventOriginType originType);
        
        // use static because use all instance together
        static event Delegate OnEvent;

        /// <summary>
        /// Drops stale listeners on play start, which matters when domain reload is disabled and
        /// static fields persist.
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
            // Unregister with the same delegate given to Register; removing one not registered
            // does nothing.
            OnEvent -= callback;
        }
        
        // publisher
        public static void Trigger(DungeonEnemyStatusTypes enemyStatusType, EventOriginType originType)
        {
            // With no listeners, Trigger does nothing.
            OnEvent?.Invoke(enemyStatusType, originType);
        }
    }
}
