/*
 * Authored enemy definitions. EnemyData holds base stat values, spawn pool size, experience reward
 * and drop bonus, plus the prefab and loot actor references; EnemyBoostProgression adds nothing to
 * StatsProgression.
 */
using TALNENIX.Common;
using TALNENIX.Loot;
using Welnoria.Stats;
using Newtonsoft.Json;
using R3;
using UnityEngine;

namespace TALNENIX.Model {
    public class EnemyBoostProgression : StatsProgression
    {
    }

    public class EnemyData : Welnoria.DataObject {
    	public EnemyType type;
    	public float dropRateBonus;
    	public int poolSize;
    	/// <summary>
    	/// Defaults to 8 unless the asset overrides it.
    	/// </summary>
    	public float rewardEXP = 8;

    	public float healthValue;
    	public float movementSpeedValue;
    	public float armourValue;
    	public float attackPowerValue;

    	public GameObject enemyPrefab;

    	public LootActor lootActor;
    	public ExpLootActor expLootActor;
    }
}
