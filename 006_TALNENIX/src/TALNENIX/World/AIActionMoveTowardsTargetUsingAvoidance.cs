/*
 * Drives an enemy toward its AI brain's target through an ECS navigation agent. Initialization
 * links the character's AgentMovement ability to the agent's entity, and SetTargetType writes the
 * EnemyTarget component on that entity. The state callbacks pick Hero or None as the brain enters,
 * runs and leaves this action. With Hero no destination is set here; with None the code falls back
 * to AgentMovement.SetDestination, or to Stop when there is no target.
 */
using System;
using Abu;
using TALNENIX.Manager;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using ProjectDawn.Navigation.Hybrid;
using Unity.Entities;

namespace TALNENIX.World
{
    /// <summary>
    /// An AI Action that moves a character towards its target.
    /// A player target is handed to the ECS agent as a hero target; any other target is approached by its last known position.
    /// </summary>
    public class AIActionMoveTowardsTargetUsingAvoidance : AIAction
    {
        /// the AgentMovement ability this action will move
        protected AgentMovement _characterMovement;
        
        // ECS
        protected Entity _entity;
        protected EntityManager _entityManager;
        protected bool _hasEntity;
        
        public override void Initialization()
        {
            if (!ShouldInitialize)
            {
                return;
            }
            
            base.Initialization();

            // Keeps an AgentMovement already assigned; otherwise it takes the ability from the
            // Character on this object or a parent.
            if (_characterMovement == null)
            {
                Character character = this.gameObject.GetComponentInParent<Character>();
                if (character)
                {
                    _characterMovement = character.FindAbility<AgentMovement>();
                }
            }

            if (_characterMovement == null)
            {
                return;
            }
            
            AgentAuthoring agentAuthoring = _characterMovement.GetComponent<AgentAuthoring>();
            EnemyAuthoring enemyAuthoring = _characterMovement.GetComponent<EnemyAuthoring>();
            // The entity link needs both authoring components and the default ECS world; if any is
            // missing, _hasEntity stays false and every SetTargetType call returns without effect.
            if (agentAuthoring == null || enemyAuthoring == null)
            {
                return;
            }
            
            var defaultWorld = Unity.Entities.World.DefaultGameObjectInjectionWorld;
            if (defaultWorld is null)
            {
                return;
            }
            
            _entityManager = defaultWorld.EntityManager;
            _entity = agentAuthoring.GetOrCreateEntity();
            _hasEntity = true;
        }

        protected void SetTargetType(EnemyTargetType type)
        {
            // Also covers an entity that has been destroyed since Initialization.
            if (!_hasEntity || !_entityManager.Exists(_entity))
            {
                return;
            }

            if (!_entityManager.HasComponent<EnemyTarget>(_entity))
            {
                return;
            }

            var enemyTarget = _entityManager.GetComponentData<EnemyTarget>(_entity);
            // Writes only on change, so the component data is not set again every frame while the
            // type stays the same.
            if (enemyTarget.Type != type)
            {
                enemyTarget.Type = type;
                _entityManager.SetComponentData(_entity, enemyTarget);
            }
        }

        public override void OnEnterState()
        {
            base.OnEnterState();
            if (_brain.Target != null && _brain.Target.CompareTag("Player"))
            {
                SetTargetType(EnemyTargetType.Hero);
                return;
            }

            SetTargetType(EnemyTargetType.None);
        }
        
        /// <summary>
        /// moves towards target
        /// </summary>
        public override void PerformAction()
        {
            Move();
        }

        /// <summary>
        /// causes the character to move towards the brain's target
        /// </summary>
        protected virtual void Move()
        {
            if (_brain.Target == null)
            {
                SetTargetType(EnemyTargetType.None);
                _characterMovement.Stop();
                return;
            }
            
            // 타겟이 플레이어인 경우 (Hero 타입)
            if (_brain.Target.CompareTag("Player") && _hasEntity)
            {
                SetTargetType(EnemyTargetType.Hero);
            }
            else // 타겟을 잃어버린 경우 (patrol 타입)
            {
                SetTargetType(EnemyTargetType.None);
                // A Player-tagged target also lands here when no entity was linked, so such an
                // enemy still follows the target's current position.
                _characterMovement.SetDestination(_brain.Target.position); // 마지막으로 알려진 위치로 이동
            }
        }

        public override void OnExitState()
        {
            base.OnExitState();
            // Resets the type to None and zeroes movement so the agent does not keep moving after
            // the brain switches state.
            SetTargetType(EnemyTargetType.None);
            _characterMovement.Stop();
            _characterMovement?.SetHorizontalMovement(0f);
            _characterMovement?.SetVerticalMovement(0f);
        }
    }
}
