/*
 * Ranged weapon that fires the bullet patterns stored in a WeaponData asset, driven by the weapon
 * state machine. Shoot moves an idle weapon to WeaponStart, which loads sequence 0 and waits its
 * activationTime. Each WeaponUse then spawns that sequence's bullets and picks the next one. When
 * the sequences run out, it reloads for weaponData.cooldown seconds, then restarts if autoStart is
 * set or stops otherwise. Bullets come from BulletSpawnManager, carry this weapon and its owner,
 * and are aimed from spawnPosition with an optional random turn around z. Attack power is worked
 * out from the owner's type and scaled by the asset's weight and base value.
 */
namespace TALNENIX.World
{
    using System.Collections.Generic;
    using TALNENIX.Manager;
    using TALNENIX.Model;
    using Dradaria;
    using MoreMountains.Feedbacks;
    using MoreMountains.Tools;
    using MoreMountains.TopDownEngine;
    using UnityEngine;

    public class FireballWeapon : Weapon
    {
        [Tooltip("the offset position at which the projectile will spawn")]
        public Vector3 projectileSpawnOffset = Vector3.zero;

        public WeaponData weaponData;
        public List<MMFeedbacks> spawnFeedbacks = new List<MMFeedbacks>();
        public bool autoStart;

        /// <summary>
        /// Reload progress from 0 to 1: reset to 0 when reloading starts, raised each reload frame
        /// and set to 1 when reloading ends.
        /// </summary>
        public float weaponProgress;
        /// <summary>
        /// Result of AttackPowerUpdated; an owner attack of 10 with weight 1.5 and base 2 gives 17.
        /// </summary>
        public float attackPower;

        [Tooltip("the projectile's spawn position")]
        public Vector3 spawnPosition = Vector3.zero;

        protected Vector3 _randomSpreadDirection;

        /// <summary>
        /// Null once the last sequence has fired, which is what sends CaseWeaponUse into reload.
        /// </summary>
        protected RequestWeaponShotSequence _currentSequence;
        protected int _currentSequenceID;
        /// <summary>
        /// Only z is ever set, so spread turns bullets within the 2D plane; it keeps its old value
        /// when a sequence has no spread, but is then unused.
        /// </summary>
        protected Vector3 _spread = Vector3.zero;
        protected bool _randomSpread = true;
        
        /// <summary>
        /// Replaces the base Start, so nothing beyond Initialization runs here, and only when
        /// InitializeOnStart is set.
        /// </summary>
        protected override void Start()
        {
            if (InitializeOnStart)
                Initialization();
        }

        public override void Initialization()
        {
            // Owner and weaponData must be assigned before this runs, since the attack power step
            // reads both.
            base.Initialization();
            
            _weaponAim = GetComponent<WeaponAim>();
            
            InitializeAttackPower();
        }

        /// <summary>
        /// Recomputes attackPower from a new owner value with the same formula; use it after
        /// SetOwner, which does not recompute it.
        /// </summary>
        public void SetAttackPower(float value)
        {
            AttackPowerUpdated(value);
        }

        protected virtual void AttackPowerUpdated(float value)
        {
            attackPower = (value * weaponData.attackWeight) + weaponData.attackBaseValue;
            D.Log($"AttackPowerUpdated: owner: {Owner.name}  this: {name} weaponData: {weaponData.name}, attackPower: {attackPower}");
        }

        protected virtual void InitializeAttackPower()
        {
            float baseAttackPower = 0.0f;
            
            // Owner types are tried in this order and the first match supplies the base value.
            if (Owner as EnemyActor != null)
            {
                D.Log("InitializeAttackPower: owner is EnemyActor");
                EnemyActor enemyActor = Owner as EnemyActor;
                baseAttackPower = enemyActor.AttackPower;
            }
            else if (Owner as BossActor != null)
            {
                D.Log("InitializeAttackPower: owner is BossActor");
                BossActor bossActor = Owner as BossActor;
                baseAttackPower = bossActor.AttackPower;
            }
            else if (Owner as MiniBossActor != null)
            {
                D.Log("InitializeAttackPower: owner is MiniBossActor");
                MiniBossActor miniBossActor = Owner as MiniBossActor;
                baseAttackPower = miniBossActor.AttackPower;
            }
            else if (Owner as TutorialBossActor != null)
            {
                D.Log("InitializeAttackPower: owner is TutorialBossActor");
                TutorialBossActor tutorialBossActor = Owner as TutorialBossActor;
                baseAttackPower = tutorialBossActor.AttackPower;
            }
            else 
            {
                D.Log("InitializeAttackPower: owner is not EnemyActor, BossActor, MiniBossActor, TutorialBossActor, HeroActor");
                // With no matching owner, the base value is used twice: base 5 and weight 2 give 5
                // * 2 + 5 = 15.
                baseAttackPower = weaponData.attackBaseValue;
            }

            D.Log($"InitializeAttackPower: owner: {Owner.name}  this: {name} weaponData: {weaponData.name}, baseAttackPower: {baseAttackPower}");
            AttackPowerUpdated(baseAttackPower);
        }

        public virtual void SetOwner(Character newOwner)
        {
            Owner = newOwner;
        }

        /// <summary>
        /// Does nothing before Initialization has built the state machine, and nothing while a
        /// firing cycle, delay or reload is still running.
        /// </summary>
        public virtual void Shoot()
        {
            if (WeaponState == null)
            {
                return;
            }

            if (WeaponState.CurrentState == WeaponStates.WeaponIdle)
            {
                WeaponInputStart();
            }
        }

        public override void WeaponInputStart()
        {
            if (WeaponState.CurrentState == WeaponStates.WeaponIdle)
            {
                TurnWeaponOn();
            }
        }

        public override void TurnWeaponOn()
        {
            // Without input authorization the state stays idle and no feedback plays.
            if (!InputAuthorized)
            {
                return;
            }

            TriggerWeaponStartFeedback();
            WeaponState.ChangeState(WeaponStates.WeaponStart);
            if (_weaponAim)
            {
                _weaponAim.enabled = true;
            }
        }

        public virtual void Stop()
        {
            if (WeaponState == null)
            {
                return;
            }

            // TurnWeaponOff switches to WeaponStop from any state, so this also cuts short a delay
            // or reload in progress.
            TurnWeaponOff();
        }

        public override void TurnWeaponOff()
        {
            TriggerWeaponStopFeedback();
            WeaponState.ChangeState(WeaponStates.WeaponStop);
        }

        /// <summary>
        /// A positive nextSequenceID jumps to that index; zero or negative advances by one, so a
        /// jump can never target sequence 0. With 3 sequences, index 2 advancing to 3 ends the
        /// cycle, as does a jump past the end.
        /// </summary>
        protected virtual void DetermineNextSequence()
        {
            if (_currentSequence.nextSequenceID > 0)
            {
                _currentSequenceID = _currentSequence.nextSequenceID;
            }
            else
            {
                _currentSequenceID++;
            }

            if (_currentSequenceID >= weaponData.sequences.Length)
            {
                _currentSequence = null;
                return;
            }

            _currentSequence = weaponData.sequences[_currentSequenceID];
        }

        protected virtual void SpawnBullet(BulletSO bullet, BulletSpawnOrigin origin, bool triggerObjectActivation = true)
        {
            var adjustedSpawnPosition = ApplyOriginOffset(origin.position, origin.rotation);
            // Nothing else happens if the manager returns no bullet.
            var nextBullet = BulletSpawnManager.Instance.Spawn(bullet, adjustedSpawnPosition, this);
            if (nextBullet)
            {
                nextBullet.SetWeapon(this);

                nextBullet.SetOwner(Owner);

                if (_randomSpread)
                {
                    // Each axis gets a random angle within plus or minus its spread, in degrees
                    // for the Euler rotation below.
                    _randomSpreadDirection.x = Random.Range(-_spread.x, _spread.x);
                    _randomSpreadDirection.y = Random.Range(-_spread.y, _spread.y);
                    _randomSpreadDirection.z = Random.Range(-_spread.z, _spread.z);
                }
                else
                {
                    _randomSpreadDirection = Vector3.zero;
                }

                Quaternion spread = Quaternion.Euler(_randomSpreadDirection);
                Vector3 nextDir = Vector3.zero;
                if (origin.isBulletDirectionWeaponToOrigin)
                {
                    // Points from the volley centre through the origin, so a ring of origins fires
                    // outward radially.
                    nextDir = spread * (adjustedSpawnPosition - spawnPosition);
                }
                else
                {
                    // Otherwise bullets follow the weapon's facing, which the aim components set
                    // through transform.right.
                    nextDir = spread * transform.right;
                }
                

                // An origin at the volley centre gives a zero vector, so world right is used
                // instead.
                if (nextDir.magnitude == 0f)
                {
                    nextDir = Vector3.right;
                }

                nextBullet.SetDirection(nextDir, true);
            }
        }

        /// <summary>
        /// Shares the index of the chosen spawn origin; a non-empty list needs an entry for every
        /// origin index used, and null entries are skipped.
        /// </summary>
        protected virtual void PlaySpawnFeedbacks(int spawnArrayIndex)
        {
            if (spawnFeedbacks.Count > 0)
            {
                MMFeedbacks nextFeedback = spawnFeedbacks[spawnArrayIndex];
                nextFeedback?.PlayFeedbacks();
            }
        }

        protected virtual void DetermineSpawnPosition()
        {
            // The offset turns with the weapon, but a WeaponUseTransform replaces the result
            // entirely.
            spawnPosition = transform.position + transform.rotation * projectileSpawnOffset;

            if (WeaponUseTransform)
            {
                spawnPosition = WeaponUseTransform.position;
            }
        }

        protected virtual Vector3 ApplyOriginOffset(Vector3 origin, float rotation)
        {
            // The origin is turned first by its own z rotation and then by the weapon's; origin
            // (1,0,0) at 90 degrees on an unrotated weapon lands one unit above spawnPosition.
            return spawnPosition + transform.rotation * Quaternion.Euler(0, 0, rotation) * origin;
        }

        /// <summary>
        /// Replaces the base Update, so per frame this class itself only repositions the weapon.
        /// </summary>
        protected override void Update() => ApplyOffset();
        
        public override void ApplyOffset()
        {
            if (!WeaponCurrentlyActive)
            {
                return;
            }

            _weaponAttachmentOffset = WeaponAttachmentOffset;

            if (Owner == null)
            {
                return;
            }

            // Snaps to the parent position plus the attachment offset, with no flipping; it needs
            // an active weapon, an owner, an Orientation2D and a parent.
            if ((Owner.Orientation2D != null) && (transform.parent != null))
            {
                _weaponOffset = transform.parent.position + _weaponAttachmentOffset;
                transform.position = _weaponOffset;
            }
        }

        /// <summary>
        /// Left empty because facing comes only from rotation.
        /// </summary>
        public override void FlipWeapon() { }

        public override void CaseWeaponIdle() { }

        public override void CaseWeaponStart()
        {
            // Every start restarts at sequence 0, so weaponData.sequences needs at least one
            // entry.
            _currentSequenceID = 0;
            _currentSequence = weaponData.sequences[_currentSequenceID];
            _delayBeforeUseCounter = _currentSequence.activationTime;

            if (_delayBeforeUseCounter > 0f)
            {
                WeaponState.ChangeState(WeaponStates.WeaponDelayBeforeUse);
            }
            else
            {
                WeaponState.ChangeState(WeaponStates.WeaponUse);
            }
        }

        public override void CaseWeaponDelayBeforeUse()
        {
            _delayBeforeUseCounter -= Time.deltaTime;
            if (_delayBeforeUseCounter <= 0f)
            {
                //// if the time passed and we are still here, we shoot
                WeaponState.ChangeState(WeaponStates.WeaponUse);
            }
        }

        public override void CaseWeaponUse()
        {
            PlayCurrentSequence();

            DetermineNextSequence();

            if (_currentSequence == null)
            {
                WeaponState.ChangeState(WeaponStates.WeaponReloadStart);
            }
            else
            {
                // The next sequence's own activationTime is the wait before it fires; zero
                // re-enters WeaponUse without a delay.
                _delayBetweenUsesCounter = _currentSequence.activationTime;

                if (_delayBetweenUsesCounter > 0f)
                {
                    WeaponState.ChangeState(WeaponStates.WeaponDelayBetweenUses);
                }
                else
                {
                    WeaponState.ChangeState(WeaponStates.WeaponUse);
                }
            }
        }

        public override void CaseWeaponDelayBetweenUses()
        {
            _delayBetweenUsesCounter -= Time.deltaTime;
            if (_delayBetweenUsesCounter <= 0f)
            {
                //// if the time passed and we are still here, we shoot
                WeaponState.ChangeState(WeaponStates.WeaponUse);
            }
        }

        public override void CaseWeaponReloadStart()
        {
            ReloadWeapon();
            // Reload length comes from the asset's cooldown, not from ammo.
            _reloadingCounter = weaponData.cooldown;
            WeaponState.ChangeState(WeaponStates.WeaponReload);
        }

        public override void CaseWeaponReload()
        {
            // Measured before the decrement: cooldown 2 with 0.5 left reads 0.75.
            weaponProgress = (weaponData.cooldown - _reloadingCounter) / weaponData.cooldown;
            _reloadingCounter -= Time.deltaTime;
            if (_reloadingCounter <= 0f)
            {
                WeaponState.ChangeState(WeaponStates.WeaponReloadStop);
            }
        }

        public override void CaseWeaponReloadStop()
        {
            _reloading = false;
            _triggerReleased = true;
            weaponProgress = 1f;
            // autoStart goes back through WeaponStart, which restarts at sequence 0.
            WeaponState.ChangeState(autoStart ? WeaponStates.WeaponStart : WeaponStates.WeaponStop);
        }

        protected virtual void PlayCurrentSequence()
        {
            TriggerWeaponUsedFeedback();
            // One spawn position serves the whole volley.
            DetermineSpawnPosition();

            var bulletOriginArray = _currentSequence.bulletOriginColletion;
            _randomSpread = _currentSequence.spread > 0f;
            if (_randomSpread)
            {
                _spread = new Vector3(0f, 0f, _currentSequence.spread);
            }

            // Every origin set fires once per shot, all in the same frame: shotsCount 2 with 3
            // sets gives up to 6 bullets.
            for (int i = 0; i < weaponData.shotsCount; i++)
            {
                for (int j = 0; j < bulletOriginArray.Length; j++)
                {
                    BulletOriginSet nextOriginSet = bulletOriginArray[j];
                    if (nextOriginSet.bullet)
                    {
                        // A negative originID picks a random origin for each bullet, so repeated
                        // shots can differ.
                        int spawnArrayIndex = nextOriginSet.originID < 0 ? Random.Range(0, weaponData.spawnOrigins.Count) : nextOriginSet.originID;
                        BulletSpawnOrigin nextSpawnOrigin = weaponData.spawnOrigins[spawnArrayIndex];
                        SpawnBullet(nextOriginSet.bullet, nextSpawnOrigin);
                        PlaySpawnFeedbacks(spawnArrayIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Touches no ammo; it only resets progress and plays the reload feedback.
        /// </summary>
        protected override void ReloadWeapon()
        {
            weaponProgress = 0f;
            TriggerWeaponReloadFeedback();
        }
    }
}
