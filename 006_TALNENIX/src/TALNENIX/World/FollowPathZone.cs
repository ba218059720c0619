using System.Collections.Generic;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// Add this zone to a trigger and it'll move anything that collides with it along the path.
    /// </summary>
    public class FollowPathZone : MonoBehaviour
    {
        [Tooltip("the layermask to look for obstacles on")]
        public LayerMask ObstaclesLayerMask = LayerManager.ObstaclesLayerMask;
        [Tooltip("the frequency (in seconds) at which to check for obstacles")]
        public float ObstaclesCheckFrequency = 1f;
        public List<Character.CharacterTypes> CharacterTypes;

        protected int _indexLastFrame = -1;
        public bool isDone;

        /// the place we should reach if we want to be on target
        public Vector3 LastReachedPatrolPoint { get; set; }

        protected float _lastObstacleDetectionTimestamp;
        protected Vector2 _direction;
        protected int _currentIndex;
        protected FollowPath _mmPath;
        protected float _lastPatrolPointReachedAt;
        protected float _waitingDelay;
        protected GameObject _collidingObject;

        protected TopDownController _controller;
        protected Character _character;
        protected CharacterMovement _characterMovement;
        protected HeroSkillHandler _characterSkillHandler;

        /// <summary>
        /// On awake, initializes this component
        /// </summary>
        protected virtual void Awake()
        {
            Initialization();
        }

        /// <summary>
        /// Initializes internal values
        /// </summary>
        protected virtual void Initialization()
        {
            _mmPath = gameObject.GetComponent<FollowPath>();
            _waitingDelay = 0;
            _lastPatrolPointReachedAt = Time.time;
            _currentIndex = 0;
            _indexLastFrame = -1;
        }

        /// <summary>
        /// On Update we move the character along the path until it's done
        /// </summary>
        protected virtual void Update()
        {
            // Once done the zone never moves the character again.
            if (!isDone) FollowPath();
        }

        /// <summary>
        /// On Update we move along the preprogrammed path
        /// </summary>
        protected virtual void FollowPath()
        {
            if (_character == null) return;

            // Dead or frozen characters are not moved, and no control is taken from them.
            if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead || 
                _character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Frozen) return;
            
            if (_mmPath.EndReached)
            {
                // Gives control and skills back once the path ends.
                _characterSkillHandler.AbilityPermitted = true;
                _characterMovement.ScriptDrivenInput = false;
                isDone = true;
                return;
            }

            // Takes movement over and blocks skills for every frame the walk lasts.
            _characterMovement.ScriptDrivenInput = true;
            _characterSkillHandler.AbilityPermitted = false;
            _characterSkillHandler.ResetAllSkillProgress();
            
            // Stands still at a point for that point's delay.
            if (Time.time - _lastPatrolPointReachedAt < _waitingDelay)
            {
                _characterMovement.SetHorizontalMovement(0f);
                _characterMovement.SetVerticalMovement(0f);
                return;
            }

            // we check if we're not about to bump into a wall
            CheckForObstacles();

            _currentIndex = _mmPath.CurrentIndex();
            // if we've reached our last destination
            if (_currentIndex != _indexLastFrame)
            {
                LastReachedPatrolPoint = _mmPath.CurrentPoint();
                _lastPatrolPointReachedAt = Time.time;
                DetermineDelay();
            }

            // we move from point to point
            _direction = (_mmPath.CurrentPoint() - _character.transform.position);
            _direction = _direction.normalized;
            _characterMovement.SetHorizontalMovement(_direction.x);
            _characterMovement.SetVerticalMovement(_direction.y);
            
            // Stored last so the next frame can detect a change of point.
            _indexLastFrame = _currentIndex;
        }

        /// <summary>
        /// Casts a ray towards the direction we're heading to in search of a wall, and changes direction if one is found
        /// </summary>
        protected virtual void CheckForObstacles()
        {
            // we only cast our rays at the set frequency
            if (Time.time - _lastObstacleDetectionTimestamp < ObstaclesCheckFrequency) return;
            
            // A wall within one unit ahead turns the walk and the path around.
            if (MMDebug.RayCast(_controller.ColliderCenter, _direction, 1f, ObstaclesLayerMask, MMColors.Gold,
                true)) ChangeDirection();

            _lastObstacleDetectionTimestamp = Time.time;
        }

        /// <summary>
        /// Changes the direction of movement
        /// </summary>
        protected virtual void ChangeDirection()
        {
            _direction = -_direction;
            _mmPath.ChangeDirection();
        }

        /// <summary>
        /// Determines which delay the parent should wait for
        /// </summary>
        protected virtual void DetermineDelay()
        {
            // if we're currently on the edge of our patrol, we get the delay associated to our current point
            if ((_mmPath.Direction > 0 && _currentIndex == 0) ||
                (_mmPath.Direction < 0 && (_currentIndex == _mmPath.PathElements.Count - 1)))
            {
                var index = _mmPath.Direction > 0 ? _mmPath.PathElements.Count - 1 : 1;
                _waitingDelay = _mmPath.PathElements[index].Delay;
            }
            // otherwise we get the info from the previous point
            else
            {
                var index = _mmPath.Direction > 0 ? _currentIndex - 1 : _currentIndex + 1;
                _waitingDelay = _mmPath.PathElements[index].Delay;
            }
        }

        /// <summary>
        /// When a character of a listed type enters the zone and no enemy is left alive, we prepare it to be moved along the path
        /// </summary>
        /// <param name="collider"></param>
        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            var target = collider.gameObject;
            var character = target.GetComponent<Character>();

            // Only listed character types start the walk, and only when no active enemy is still
            // alive.
            if (character && CharacterTypes.Contains(character.CharacterType))
            {
                EnemyActor[] enemyActorList = FindObjectsByType<EnemyActor>(FindObjectsSortMode.None);
                
                foreach (var enemyActor in enemyActorList)
                {
                    if (enemyActor != null && enemyActor.gameObject.activeInHierarchy && enemyActor.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead)
                    {
                        return;
                    }
                }
                
                _collidingObject = target;
                _character = character;
                _characterMovement = _character.FindAbility<CharacterMovement>();
                _characterSkillHandler = _character.FindAbility<HeroSkillHandler>();
                
                _controller = _character.GetComponent<TopDownController>();
                // Starts the path from the point nearest the character.
                _mmPath.SetTarget(_collidingObject);
            }
        }
    }
}
