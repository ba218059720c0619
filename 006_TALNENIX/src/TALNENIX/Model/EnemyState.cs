/*
 * Mutable per-enemy runtime record holding identity, type, combat values and position, optionally
 * bound to a scene presenter. Until SetEnemyPresenter binds one, Position uses a stored value
 * seeded by the constructor; after that it reads from and writes through to the presenter's
 * transform.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.World;
using Newtonsoft.Json;
using R3;
using System;
using UnityEngine;

namespace TALNENIX.Model {
    public class EnemyState {
        public string InitialId;
        public string Id;
        public EnemyType Type;
        BaseEnemyPresenter _enemyPresenter;

        public float DropRateBonus;

        // 최대 체력
        public float MaxHealth;
        public float Health;

        public float MovementSpeed;
        public float Armour;
        public float AttackPower;

        public BaseEnemyPresenter EnemyPresenter => _enemyPresenter;
        /// <summary>
        /// The getter prefers the live transform and drops its z. The setter always updates the
        /// stored copy as well, so once the presenter is unset the last assigned value is returned.
        /// Unity's == null is true for destroyed objects, so a destroyed presenter also falls back
        /// to the stored value.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                if(EnemyPresenter != null)
                    return EnemyPresenter.transform.position;

                return _position;
            }
            set
            {
                _position = value;
                if (EnemyPresenter != null)
                    EnemyPresenter.transform.position = value;
            }
        }

        public float RewardExp;

        public bool IsSpawnedByBullet;

        Vector2 _position = Vector2.zero;

        /// <summary>
        /// Private, so outside code must go through the full constructor.
        /// </summary>
        EnemyState()
        {
            
        }

        /// <summary>
        /// Position goes only to the backing field because no presenter is bound yet. Health is
        /// passed apart from MaxHealth, so an enemy can start below full health.
        /// </summary>
        public EnemyState(string initialId, string id, EnemyType type, Vector2 position, float dropRateBonus, float maxHealth, float health, float movementSpeed, float armour, float attackPower, float rewardExp, bool isSpawnedByBullet)
        {
            InitialId = initialId;
            Id = id;
            Type = type;
            _position = position;
            DropRateBonus = dropRateBonus;
            MaxHealth = maxHealth;
            Health = health;
            MovementSpeed = movementSpeed;
            Armour = armour;
            AttackPower = attackPower;
            RewardExp = rewardExp;
            IsSpawnedByBullet = isSpawnedByBullet;
        }

        public void SetEnemyPresenter(BaseEnemyPresenter enemyPresenter)
        {
            _enemyPresenter = enemyPresenter;
        }
    }
}
