/*
 * Runs a laser skill through the base skill state machine. On start it asks the targeting module
 * for a target, spawns one laser per shot in the runtime pattern and subscribes to each laser's
 * throttled damage events. Reload builds up progress scaled by cool time and casting speed. Shoot
 * retargets every laser each frame and drops back to idle once no laser has a valid target. Damage
 * goes to the target's master health when one is set, rolls for a critical hit and is reported to
 * the damage meter. A forced sequence runs its own per-frame loop outside the state machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.TopDownEngine;
using R3;
using R3.Triggers;
using UnityEngine;
using Health = MoreMountains.TopDownEngine.Health;
using Random = UnityEngine.Random;

namespace TALNENIX.World
{
	public class HeroLaserSkill : HeroSkill
	{
		public Laser LaserPrefab;
		/// <summary>
		/// Holds the lasers made by CreateLaser or ForcePlaySkillSequence; ClearLaser destroys each
		/// one and empties the list.
		/// </summary>
		private readonly List<Laser> _laserList = new();

		/// <summary>
		/// Per-frame subscription made by ForcePlaySkillSequence; it is disposed before being
		/// replaced and in ResetState.
		/// </summary>
		private IDisposable _forceLaserRoutine;
		protected string    _skillTypeName;

		public override void Initialize(HeroSkillHandler skillHandler, SkillBaseSO skillSo)
		{
			base.Initialize(skillHandler, skillSo);
			// Cached as the label passed to DamageMeterEvent on each hit.
			_skillTypeName = skillSo.type.ToString();
		}

		public override void ResetState()
		{
			// Stops the forced loop before the lasers it drives are destroyed.
			_forceLaserRoutine?.Dispose();
			ClearLaser();
			base.ResetState();
		}

		#region State Machines

		protected override void CaseSkillIdle()
		{
			ClearLaser();
		}

		protected override void CaseSkillStop()
		{
			ClearLaser();
		}

		protected override void CaseSkillStart()
		{
			_target = _moduleTargeting.GetTarget();
			if (_target)
			{
				// Clearing first keeps a repeated start from stacking lasers.
				ClearLaser();
				CreateLaser();
				foreach (var laser in _laserList)
				{
					// ThrottleFirst lets the first event through, then ignores others for
					// LaserDamageInterval; with 0.5 s, events at 0, 0.2 and 0.6 s deal damage at 0
					// and 0.6 only.
					laser.OnLaserDamage.AsObservable()
					     .ThrottleFirst(TimeSpan.FromSeconds(laser.LaserDamageInterval))
					     .Subscribe(ApplySkillDamageToTarget).AddTo(this);
				}
			}
			else
			{
				ClearLaser();
				skillState.Value = SkillStates.Idle;
				return;
			}

			// Goes straight to Shoot when an earlier reload already finished.
			skillState.Value = (isReloadingDone) ? SkillStates.Shoot : SkillStates.Reload;
		}

		private void ClearLaser()
		{
			foreach (var laser in _laserList)
			{
				Destroy(laser.gameObject);
			}

			_laserList.Clear();
		}

		private void CreateLaser()
		{
			// Laser i is placed at spawnOrigins[i], so that array needs at least shotsCount
			// entries.
			for (var i = 0; i < _runtimeSkillPattern.shotsCount; i++)
			{
				var laser = Instantiate(LaserPrefab, self);
				laser.Initialize(_runtimeSkillPattern.spawnOrigins[i].position);
				_laserList.Add(laser);
			}
		}

		protected override void CaseSkillReload()
		{
			isReloadingDone = false;

			if (_moduleTargeting.GetTarget() == null)
			{
				skillState.Value = SkillStates.Idle;
				return;
			}

			// Each frame adds deltaTime times casting speed divided by cool time; with cool time 2
			// and speed 1, progress reaches 1 after 2 seconds.
			skillProgress += 1.0f / _skillStats.Records[Constant.SkillStat.COOL_TIME_DEF_ID].GetValue() * Time.deltaTime *
			                 skillHandler.GetCastingSpeedModifier(this);
			foreach (var laser in _laserList)
			{
				laser.Reloading();
			}

			if (skillProgress >= 1.0f)
			{
				isReloadingDone = true;
				skillState.Value = SkillStates.Shoot;
			}
		}

		protected override void CaseSkillShoot()
		{
			UpdateLaser();
			// If all lasers lost the target, return to idle state
			if (_laserList.All(x => !x.IsTargetValidToAttack))
			{
				skillState.Value = SkillStates.Idle;
				// Clearing progress and the done flag makes the next start reload fully.
				skillProgress = 0f;
				isReloadingDone = false;
			}
		}

		private void UpdateLaser()
		{
			foreach (var laser in _laserList)
			{
				laser.SetTarget(ScanTarget());
				laser.UpdateLaser();
			}
		}

		private Health ScanTarget()
		{
			_target = _moduleTargeting.GetTarget();
			if (_target)
			{
				var health = _target.GetComponent<Health>();
				if (health)
				{
					// Damage lands on the master health when one is set.
					if (health.MasterHealth)
					{
						return health.MasterHealth;
					}

					return health;
				}
			}

			return null;
		}

		#endregion

		private void ApplySkillDamageToTarget(Health health)
		{
			// Throttled events that arrive after the target died or vanished deal nothing.
			if (health == null || health.CurrentHealth <= 0f) return;

			float baseDamage    = this.Damage;
			float criticalRate  = CriticalRate;
			float criticalRateMultiplier = CriticalRateMultiplier;

			Damage typedDamage = new()
			{
				MinDamageCaused    = baseDamage,
				MaxDamageCaused    = baseDamage,
				criticalRate       = criticalRate,
				criticalMultiplier = criticalRateMultiplier
			};

			// The plain amount and both durations are zero, so the hit comes only from the typed
			// entry.
			health.Damage(
				0f,
				owner.gameObject,
				0f,
				0f,
				Vector3.zero,
				new List<TypedDamage> { typedDamage }
			);
			
			if (typedDamage.isCriticalSuccess())
			{
				this.PlayCriticalHitFeedback(health.transform.position);
			}

			// Reports the amount Health recorded for this hit.
			DamageMeterEvent.Trigger(this, health.LastDamage, _skillTypeName);
		}
		
		public override void ForcePlaySkillSequence()
		{
			for (var i = 0; i < _runtimeSkillPattern.shotsCount; i++)
			{
				var laser = Instantiate(LaserPrefab, self);
				// Every forced laser starts at spawnOffset rather than at a pattern origin.
				laser.Initialize(spawnOffset);
				_laserList.Add(laser);
			}

			_forceLaserRoutine?.Dispose();
			_forceLaserRoutine = this.UpdateAsObservable().TakeUntil(this.OnDisableAsObservable())
			                         .Subscribe(_ =>
			                         {
				                         if (ScanTarget())
				                         {
					                         UpdateLaser();
				                         }
				                         else
				                         {
					                         ResetState();
				                         }

				                         // After ResetState the list is empty, and All on an empty
				                         // list is true, so a lost target also ends in Stop.
				                         if (_laserList.All(x => !x.IsTargetValidToAttack))
				                         {
					                         skillState.Value = SkillStates.Stop;
				                         }
			                         }).AddTo(this);
		}

		private void OnDestroy()
		{
			ClearLaser();
		}

		#region Event Callbacks

		/// <summary>
		/// Resets on any HeroDeath event without checking the hero argument.
		/// </summary>
		private void OnHeroDeath(HeroEventTypes type, HeroActor hero)
		{
			if (type == HeroEventTypes.HeroDeath)
			{
				ResetState();
			}
		}
		
		private void OnEnable()
		{
			HeroEvent.Register(OnHeroDeath);
		}

		private void OnDisable()
		{
			HeroEvent.Unregister(OnHeroDeath);
		}

		#endregion
	}
}
