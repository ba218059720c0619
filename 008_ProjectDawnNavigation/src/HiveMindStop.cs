using System;
using Unity.Entities;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Component that allows agents to stop where others stop.
    /// </summary>
    [Serializable]
    public struct HiveMindStop
    {
        /// <summary>
        /// Is hive mind stop enabled?
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// Radius at which agent will assume similarity of the distance.
        /// </summary>
        [UnityEngine.Tooltip("Radius at which agent will assume similarity of the distance.")]
        public float Radius;
        /// <summary>
        /// The minimum distance from the destination at which the hive mind stop behavior becomes active. The agent's body remaining distance is used to determine this value.
        /// </summary>
        [UnityEngine.Tooltip("The minimum distance from the destination at which the hive mind stop behavior becomes active. The agent's body remaining distance is used to determine this value.")]
        public float MinDistance;

        /// <summary>
        /// Gets the default settings.
        /// </summary>
        public static HiveMindStop Default => new HiveMindStop
        {
            Enabled = true,
            Radius = 1,
            MinDistance = float.MaxValue,
        };
    }
}
