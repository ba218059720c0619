/*
 * A static event hub for contract events. Listeners Register and Unregister a delegate, and
 * Trigger passes the event type, tree and node id to all of them. ContractTree.ContractNode raises
 * OnContract.
 */
namespace TALNENIX.Model
{
    public struct ContractEvent
    {
        public delegate void Delegate(ContractEventTypes contractEventType, ContractTree tree, string contractNodeID);

        static event Delegate OnEvent;

        /// <summary>
        /// Runs when Unity loads, before the first scene, and clears any listeners left over from
        /// an earlier play session.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType
            .SubsystemRegistration)]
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

        public static void Trigger(ContractEventTypes contractEventType, ContractTree tree, string contractNodeID)
        {
            OnEvent?.Invoke(contractEventType, tree, contractNodeID);
        }
    }
}
