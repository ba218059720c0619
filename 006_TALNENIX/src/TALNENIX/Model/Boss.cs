/*
 * Plain data carriers for boss behaviour: RequestAsyncBossAction bundles the timing, speed,
 * threshold and enemy-spawn settings of one boss action, and RequestBossPattern carries the
 * health, boss data, interrupt flag and forced pattern used when a pattern is requested.
 */
using System.Threading;
using TALNENIX.Common;
using Welnoria.Attributes;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class RequestAsyncBossAction
    {
        public float ActionDuration;
        public float SpeedFactor;
        public float Threshold;
        /// <summary>
        /// Neither constructor sets this field, so it has to be assigned on its own after
        /// construction, and a copy made with the copy constructor starts with it null.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource;
        public string IsUpParameterKey;
        public EnemyData EnemyData;
        public Vector2 EnemySpawnPosition;
        public float EnemyHealthRatio;
        /// <summary>
        /// These two initializers only take effect through the parameterless constructor, since the
        /// full constructor overwrites both from its arguments.
        /// </summary>
        public bool IsLimitedEnemyCount = false;
        public int EnemyLimitCount = 0;
        
        /// <summary>
        /// Leaves every field at its default, with IsLimitedEnemyCount false and EnemyLimitCount 0.
        /// </summary>
        public RequestAsyncBossAction() { }
        
        public RequestAsyncBossAction(
            float actionDuration, 
            float speedFactor, 
            float threshold, 
            string isUpParameterKey, 
            EnemyData enemyData, 
            Vector2 enemySpawnPosition, 
            float enemyHealthRatio, 
            bool isLimitedEnemyCount, 
            int enemyLimitCount)
        {
            ActionDuration = actionDuration;
            SpeedFactor = speedFactor;
            Threshold = threshold;
            IsUpParameterKey = isUpParameterKey;
            EnemyData = enemyData;
            EnemySpawnPosition = enemySpawnPosition;
            EnemyHealthRatio = enemyHealthRatio;
            IsLimitedEnemyCount = isLimitedEnemyCount;
            EnemyLimitCount = enemyLimitCount;
        }
        
        /// <summary>
        /// Copies each field through the nine-argument constructor except CancellationTokenSource,
        /// so the copy never shares the original's token source.
        /// </summary>
        public RequestAsyncBossAction(RequestAsyncBossAction request)
            : this(
                request.ActionDuration,
                request.SpeedFactor,
                request.Threshold,
                request.IsUpParameterKey,
                request.EnemyData,
                request.EnemySpawnPosition,
                request.EnemyHealthRatio,
                request.IsLimitedEnemyCount,
                request.EnemyLimitCount)
        {
        }
    }

    public class RequestBossPattern
    {
        /// <summary>
        /// Both start at 1, so a request whose health is never set has Health equal to MaxHealth.
        /// </summary>
        public float Health = 1f;
        public float MaxHealth = 1f;
        public BossData BossData;
        public bool CanInterrupt;
        public BossPattern ForcePattern;
    }
}
