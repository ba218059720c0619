using System;
using Unity.Entities;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Component that allows agents to give up their pursuit of destinations when encountering obstacle during movement.
    /// </summary>
    [Serializable]
    public struct GiveUpStop
    {
        /// <summary>
        /// Is give up stop enabled?
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// The speed at which the agent progresses towards stopping. The higher the value, the faster it will stop.
        /// </summary>
        [UnityEngine.Tooltip("The speed at which the agent progresses towards stopping. The higher the value, the faster it will stop.")]
        public float FatigueSpeed;
        /// <summary>
        /// The speed at which the agent recovers from stopping. The lower the value, the less tolerant it will be towards getting stuck.
        /// </summary>
        [UnityEngine.Tooltip("The speed at which the agent recovers from stopping. The lower the value, the less tolerant it will be towards getting stuck.")]
        public float RecoverySpeed;

        /// <summary>
        /// Gets the default settings.
        /// </summary>
        public static GiveUpStop Default => new GiveUpStop
        {
            Enabled = false,
            FatigueSpeed = 0.5f,
            RecoverySpeed = 0.4f,
        };
    }
}
