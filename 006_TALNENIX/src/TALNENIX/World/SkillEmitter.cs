/*
 * Drives a skill's shooting cycle as a state machine held in the reactive SkillState, advanced
 * once per Update after Awake. StartSkill sets Start, which also flags the sequence list to
 * restart; Start moves to Shoot if reloading is done and to Reload otherwise. Shoot steps through
 * SkillData.sequences, waiting each sequence's activationTime in DelayBeforeShoot before spawning
 * its bullets, then repeats the list while shots remain before reloading over CoolDown seconds and
 * returning to Idle. Bullets come from BulletSpawnManager, are owned by the hero, and are placed
 * and aimed from Self's rotation.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.Model;
using ObservableCollections;
using R3;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TALNENIX.World
{
    public class SkillEmitter : MonoBehaviour
    {
        public float CoolDown = 1.0f;

        public SkillSO SkillData;

        public ReactiveProperty<SkillStates> SkillState = new(); 

        public bool IsRandomSpread;

        public float SkillProgress;
        public bool IsReloadingDone;

        [HideInInspector] public Transform Self;

        private bool _initialized;

        private Vector3 _currentSpawnOffset;

        private RequestWeaponShotSequence _currentSequence;
        private int _currentSequenceID;

        private float _activationTimeDelay;

        /// <summary>
        /// Passes through the sequence list left in the current run, loaded from
        /// SkillData.shotsCount when the sequence resets.
        /// </summary>
        private int _shootCount = 0;

        private Transform _target;

        /// <summary>
        /// Set by the SkillState subscription whenever the state becomes Start, and consumed by the
        /// next Shoot step, which restarts from sequence 0.
        /// </summary>
        private bool _needToResetSequence;

        public virtual void Awake()
        {
            if (!Self)
            {
                Self = transform;
            }

            ResetState();

            SkillState.Where(x => x == SkillStates.Start)
                .Subscribe(_ => { _needToResetSequence = true; })
                .AddTo(this);

            _initialized = true;
        }

        /// <summary>
        /// Stop has no per-frame work, so the emitter stays put until StartSkill is called.
        /// </summary>
        public void StopSkill()
        {
            ResetState();
            SkillState.Value = SkillStates.Stop;
        }

        public void StartSkill()
        {
            SkillState.Value = SkillStates.Start;
        }

        private void ResetState()
        {
            SkillState.Value = SkillStates.Idle;
            SkillProgress = 0;
            IsReloadingDone = true;
        }

        public void Update()
        {
            if (!_initialized)
            {
                return;
            }

            ProcessSkillState();
        }

        /// <summary>
        /// Determines what to do with the Skill State of the shooter 
        /// </summary>
        protected virtual void ProcessSkillState()
        {
            switch (SkillState.Value)
            {
                case SkillStates.Idle: CaseSkillIdle();
                    break;
                case SkillStates.Start: CaseSkillStart();
                    break;
                case SkillStates.Shoot: CaseSkillShoot();
                    break;
                case SkillStates.DelayBeforeShoot: CaseWaitBeforeShoot();
                    break;
                case SkillStates.Reload: CaseSkillReload();
                    break;
                case SkillStates.Stop: CaseSkillStop();
                    break;
            }
        }

        /// <summary>
        /// A positive nextSequenceID jumps to that index, and anything else moves to the following
        /// one. Running past the end leaves _currentSequence null, which CaseSkillShoot treats as
        /// the end of a pass.
        /// </summary>
        private void DetermineNextSequence()
        {
            if (_currentSequence.nextSequenceID > 0)
            {
                _currentSequenceID = _currentSequence.nextSequenceID;
            }
            else
            {
                _currentSequenceID++;
            }

            if (_currentSequenceID >= SkillData.sequences.Length)
            {
                _currentSequence = null;
                return;
            }


            _currentSequence = SkillData.sequences[_currentSequenceID];
        }

        private void CaseSkillIdle()
        {
        }

        private void CaseSkillStart()
        {
            if (IsReloadingDone)
            {
                SkillState.Value = SkillStates.Shoot;
            }
            else
            {
                SkillState.Value = SkillStates.Reload;
            }
        }

        /// <summary>
        /// Runs once per sequence and hands over to DelayBeforeShoot, which fires the sequence and
        /// comes back here. Example with three sequences and shotsCount 2: sequences 0, 1 and 2
        /// fire, _shootCount drops to 1, the list restarts and 0, 1, 2 fire again, it drops to 0,
        /// and the emitter reloads.
        /// </summary>
        private void CaseSkillShoot()
        {
            if (_needToResetSequence)
            {
                _currentSequenceID = 0;
                _currentSequence = SkillData.sequences[_currentSequenceID];
                _shootCount = SkillData.shotsCount;
                _needToResetSequence = false;
            }
            else
            {
                DetermineNextSequence();
            }

            if (_currentSequence != null)
            {
                _activationTimeDelay = _currentSequence.activationTime;
                SkillState.Value = SkillStates.DelayBeforeShoot;
            }
            else
            {
                if (--_shootCount > 0)
                {
                    // With -1 as the ID and sequence 0 as current, the next DetermineNextSequence
                    // lands on index 0 unless sequence 0 declares a jump.
                    _currentSequenceID = -1;
                    _currentSequence = SkillData.sequences[0];
                    SkillState.Value = SkillStates.Shoot;
                }
                else
                {
                    SkillProgress = 0;
                    SkillState.Value = SkillStates.Reload;
                }
            }
        }

        /// <summary>
        /// The delay is counted down by frame time and the sequence fires once it drops below zero,
        /// so an activationTime of 0 still waits one frame.
        /// </summary>
        private void CaseWaitBeforeShoot()
        {
            _activationTimeDelay -= Time.deltaTime;

            if (_activationTimeDelay < 0)
            {
                PlayCurrentSequence();
                SkillState.Value = SkillStates.Shoot;
            }
        }

        /// <summary>
        /// Example: CoolDown 2 at 60 frames per second adds about 0.0083 per frame and reaches 1
        /// after about 2 seconds; the emitter then goes Idle and needs StartSkill to fire again.
        /// </summary>
        private void CaseSkillReload()
        {
            IsReloadingDone = false;
            SkillProgress += 1.0f / CoolDown * Time.deltaTime;

            if (SkillProgress >= 1.0f)
            {
                IsReloadingDone = true;
                SkillState.Value = SkillStates.Idle;
            }
        }

        private void CaseSkillStop()
        {
        }

        private void PlayCurrentSequence()
        {
            foreach (var bulletOrigin in _currentSequence.bulletOriginColletion)
            {
                if (!bulletOrigin.bullet)
                {
                    continue;
                }

                // A negative originID picks a random spawn origin for each bullet.
                var id = bulletOrigin.originID < 0
                    ? Random.Range(0, SkillData.spawnOrigins.Count)
                    : bulletOrigin.originID;
                var currentOrigin = SkillData.spawnOrigins[id];
                SpawnBullet(bulletOrigin.bullet, currentOrigin);
            }
        }

        /// <summary>
        /// Each bullet first re-orients Self. BasedOnScreen resets it to world right and shifts the
        /// spawn centre by the vector from Self to the target; BasedOnOwner and FollowOwner only
        /// reset it; any other type turns it toward the target. Spread and random spread then add
        /// further rotation.
        /// </summary>
        private void SpawnBullet(BulletSO bullet, BulletSpawnOrigin origin)
        {
            _currentSpawnOffset = Vector3.zero;

            if (SkillData.skillPositionType == SkillPositionType.BasedOnScreen)
            {
                Self.right = Vector3.right;
                var worldTarget = _target.transform.position - Self.position;
                _currentSpawnOffset += worldTarget;
            }
            else if (SkillData.skillPositionType == SkillPositionType.BasedOnOwner ||
                     SkillData.skillPositionType == SkillPositionType.FollowOwner)
            {
                Self.right = Vector3.right;
            }
            else
            {
                LookAt(_target);
            }

            if (_currentSequence.spread > 0)
            {
                Rotate(Random.Range(-_currentSequence.spread, _currentSequence.spread));
            }

            RandomSpreadDirection();

            var spawnPos = ApplyOriginOffset(origin.position, origin.rotation);

            var bulletClone = MoreMountains.Tools.MMSingleton<BulletSpawnManager>.Instance.Spawn(bullet,
                spawnPos,
                this);

            if (bulletClone)
            {
                bulletClone.SetOwner(HeroManager.Instance.Hero);

                Vector3 bulletDirection = default;

                if (origin.isBulletDirectionWeaponToOrigin)
                {
                    // Aims from the offset spawn centre through the spawn point.
                    bulletDirection = spawnPos - Self.position -
                                      Self.rotation * _currentSpawnOffset;
                }
                else
                {
                    // Otherwise the bullet travels along Self's current right, which includes the
                    // spread rotations applied above.
                    bulletDirection = Self.right;
                }

                bulletClone.SetDirection(bulletDirection);
            }
        }

        /// <summary>
        /// Generate a random direction to spawn bullet into.
        /// </summary>
        private void RandomSpreadDirection()
        {
            if (IsRandomSpread)
            {
                // Integer Random.Range excludes its maximum, so the added angle is a whole number
                // from -360 to 359 degrees.
                Rotate(Random.Range(-360, 360));
            }
        }

        /// <summary>
        /// Calculates the resulting spawn point of the skill based on the original origin position and rotation
        /// plus the current offset. 
        /// </summary>
        private Vector3 ApplyOriginOffset(Vector3 origin, float rotation)
        {
            // The origin is rotated by its own angle about Z, added to the spawn offset, rotated
            // by Self and placed at Self. Example: origin (1,0,0) at 90 degrees, no offset, Self
            // unrotated at the world origin gives (0,1,0).
            return Self.position +
                   (Self.rotation *
                    (_currentSpawnOffset + Quaternion.Euler(0, 0, rotation) * origin));
        }

        private void LookAt(Transform target, float ratio = 1)
        {
            if (!target)
            {
                return;
            }

            if (ratio == 0)
            {
                return;
            }

            Rotate(GetAngleTo(target, ratio));
        }

       

        private void Rotate(float angle)
        {
            Self.Rotate(Vector3.forward, angle);
        }

        private float GetAngleTo(Transform target, float ratio = 1)
        {
            if (!_target)
            {
                return 0;
            }

            return GetAngleTo(target.position, ratio);
        }

        /// <summary>
        /// Vector2.Angle gives the unsigned angle, and a negative cross-product Z makes it
        /// negative. It gains 180 when this transform faces negative Z, then is scaled by the
        /// ratio's magnitude. Example: Self.right (1,0) with a target straight above gives 90.
        /// </summary>
        private float GetAngleTo(Vector3 target, float ratio = 1)
        {
            if (target == Self.position)
            {
                return 0;
            }

            var direction = target - Self.position;
            direction *= Mathf.Sign(ratio);

            var angle = Vector2.Angle(Self.right, direction);

            if (Vector3.Cross(Self.right, target - Self.position).z < 0)
            {
                angle = -angle;
            }

            if (transform.forward.z < 0)
            {
                angle += 180;
            }

            return angle * Mathf.Abs(ratio);
        }
    }
}
