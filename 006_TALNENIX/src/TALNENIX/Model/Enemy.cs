/*
 * Request messages for the enemy lifecycle: adding an enemy with its full stats, spawning one from
 * an initial id after a delay, damaging it, setting its health and reporting its death. Each
 * request names its target enemy by a string id. The types only carry data, and RequestDamageEnemy
 * is the one type that changes its inputs, raising its timing values to lower bounds in its
 * constructor.
 */
using TALNENIX.Common;
using Welnoria.Attributes;
using UnityEngine;

namespace TALNENIX.Model
{
    public class RequestAddEnemy
    {
        public string InitialId;
        public string Id;
        public EnemyType Type;
        public Vector2 Position;
        public float MaxHealth;
        public float Health;
        public float MovementSpeed;
        public float Armour;
        public float AttackPower;
        public float RewardExp;
        public float DropRateBonus;
        public bool IsSpawnedByBullet;

        /// <summary>
        /// Copies every argument into its field unchanged, with no clamping or validation, so the
        /// values arrive exactly as the caller passed them.
        /// </summary>
        public RequestAddEnemy(string initialId, string id, EnemyType type, Vector2 position, float maxHealth, float health, float movementSpeed, float armour, float attackPower, float rewardExp, float dropRateBonus, bool isSpawnedByBullet)
        {
            InitialId = initialId;
            Id = id;
            Type = type;
            Position = position;
            MaxHealth = maxHealth;
            Health = health;
            MovementSpeed = movementSpeed;
            Armour = armour;
            AttackPower = attackPower;
            RewardExp = rewardExp;
            DropRateBonus = dropRateBonus;
            IsSpawnedByBullet = isSpawnedByBullet;
        }
    }

    public class RequestDamageEnemy
    {
        public string ToId;
        public float Damage;
        public GameObject From;
        public float KnockbackForce;
        /// <summary>
        /// The only constructor always overwrites these three initializers; with its default
        /// argument DamageDirection ends as Vector2.zero, not Vector2.one.
        /// </summary>
        public float FlickerDuration = 0.01f;
        public float InvincibilityDuration = 0.03f;
        public Vector2 DamageDirection = Vector2.one;

        public RequestDamageEnemy(string toId, float damage, GameObject from = null, float flickerDuration = 0.01f, float invincibilityDuration = 0.03f, Vector2 damageDirection = default, float knockbackForce = 0)
        {
            ToId = toId; 
            Damage = damage;
            From = from;
            // Raises the flicker time to at least 0.01, so 0 or a negative value becomes 0.01
            // while 0.2 stays 0.2.
            FlickerDuration = Mathf.Max(flickerDuration, 0.01f);
            // Raises invincibility to at least Constant.Battle.MIN_INVINCIBILITY_DURATION, so the
            // 0.03 default survives only if it is not below that constant.
            InvincibilityDuration = Mathf.Max(invincibilityDuration, Constant.Battle.MIN_INVINCIBILITY_DURATION);
            DamageDirection = damageDirection;
            KnockbackForce = knockbackForce;
        }
    }

    public class RequestDeathEnemy
    {
        public string Id;

        public RequestDeathEnemy(string id)
        {
            Id = id;
        }
    }
    
    public class RequestSetEnemyHealth
    {
        public string TargetId;
        public float Health;
        public float MaxHealth;

        public RequestSetEnemyHealth(string targetId, float health, float maxHealth)
        {
            TargetId = targetId;
            Health = health;
            MaxHealth = maxHealth;
        }
    }

    public class RequestSpawnEnemy
    {
        public string InitialIdToSpawn;
        public Vector2 Position;
        public float Delay;
        public bool IsSpawnedByBullet;

        public RequestSpawnEnemy(string initialIdToSpawn, Vector2 position, float delay, bool isSpawnedByBullet)
        {
            InitialIdToSpawn = initialIdToSpawn;
            Position = position;
            Delay = delay;
            IsSpawnedByBullet = isSpawnedByBullet;
        }
    }
}
