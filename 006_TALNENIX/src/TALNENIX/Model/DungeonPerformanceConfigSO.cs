/*
 * Stores per-platform performance limits as an asset, read only through getters;
 * DungeonGlobalConfigSO picks one per platform and forwards these values, using its own fallbacks
 * when none is assigned.
 */
using UnityEngine;

namespace TALNENIX.Model
{
    public class DungeonPerformanceConfigSO : ScriptableObject
    {
        [SerializeField] private int maxPickableRenderCount = 300;
        [SerializeField] private float pickableRenderDiameter = 15f;
        [SerializeField] private int enemyMaxSpawnCount = 100;
        [SerializeField] private bool enableMagneticLimit = true;

        public int MaxPickableRenderCount => maxPickableRenderCount;
        public float PickableRenderDiameter => pickableRenderDiameter;
        public int EnemyMaxSpawnCount => enemyMaxSpawnCount;
        public bool EnableMagneticLimit => enableMagneticLimit;
    }
}
