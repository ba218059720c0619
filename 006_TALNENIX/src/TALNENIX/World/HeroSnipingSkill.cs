/*
 * Runs a sniping skill as a per-frame state machine. Start leads to Reload until cool-time
 * progress fills. Shoot then picks the next pattern sequence, DelayBeforeShoot waits out its
 * activation time and fires, and Shoot repeats until the sequences and shot count run out. Targets
 * live in targetingDict, one slot per bullet-origin index of the current sequence: ScanAiming
 * refills bad slots before each delay, and SnipingShoot hits every stored target at once with
 * pooled marker and shot effects and one delayed sound. Initialize must run first, since it builds
 * the dictionary, stats and modules the states rely on.
 */
using Welnoria.Attributes;
using DG.Tweening;
using MoreMountains.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MoreMountains.TopDownEngine;
using Dradaria;
using R3;
using TALNENIX.Model;
using TALNENIX.Manager;
using TALNENIX.World;
using TALNENIX.Common;
using static TALNENIX.Common.Constant;

namespace TALNENIX.World
{
    public class HeroSnipingSkill : HeroSkill
    {
        public Sprite aimMarkerSprite;
        public string spriteRenderLayerName = "Above";
        public int spriteRenderOrder;

        public SpriteMaskInteraction maskInteraction;
        public Vector3 punchFXStrength = Vector3.one;
        public Sprite[] shooVFXsprites;

        public float animationFramerate = 12;

        public AudioClip[] clips;
        public float volume = 1;

        private static string[] RenderLayerNames = new[]
        {
            "Default",
            "Background",
            "Ground",
            "Foreground",
            "Characters",
            "Above"
        };

        private static SpriteMaskInteraction[] MaskInteractions = new[]
        {
            SpriteMaskInteraction.None,
            SpriteMaskInteraction.VisibleOutsideMask,
            SpriteMaskInteraction.VisibleInsideMask
        };

        /// <summary>
        /// Maps a slot index to an aimed transform; keys run from 0 to the current sequence's
        /// bullet-origin count minus one, and entries can go stale between scans.
        /// </summary>
        [DropDownReference(true)]
        public Dictionary<int, Transform> targetingDict;

        private VFXPoolManager vfxPoolManager;
        protected string _skillTypeName;

        /// <summary>
        /// Order matters here: stats and pattern exist before the modules are set up, and the
        /// dictionary is created before ResetState, which clears it. The Reload subscription flags
        /// the next Shoot to restart from sequence 0 with a full shot count.
        /// </summary>
        public override void Initialize(HeroSkillHandler skillHandler, SkillBaseSO skillSo)
        {
            this.skillHandler = skillHandler;
            this.skillSo = skillSo;

            CreateRuntimeSkillStat();
            InitializeSkillPattern();

            // Falls back to this object's own transform when no spawn point was assigned.
            if (!self)
            {
                self = transform;
            }

            InitializeModule();
            targetingDict = new Dictionary<int, Transform>();
            ResetState();
            skillState.Where(x => x == SkillStates.Reload).Subscribe(_ =>
            {
                _needToResetSequence = true;
            }).AddTo(this);

            if (!vfxPoolManager)
            {
                vfxPoolManager = VFXPoolManager.Instance;
            }

            _initialized = true;
        }

        public override void ResetState()
        {
            skillState.Value = SkillStates.Idle;
            skillProgress = 0;
            isReloadingDone = false;
            targetingDict.Clear();
        }

        /// <summary>
        /// Counts slots that are unset, destroyed or inactive, and asks the targeting module for
        /// that many transforms along with the current values. It then fills the bad slots in index
        /// order. Example: with three origins, slot 1 inactive and slot 2 unset, it asks for 2; if
        /// only one comes back, slot 1 gets it and slot 2 stays unset. A null or empty answer
        /// leaves the dictionary untouched.
        /// </summary>
        private void ScanAiming()
        {
            var numbOfTargetingNeeded = 0;
            for (int i = 0; i < _currentSequence.bulletOriginColletion.Length; i++)
            {
                if (!targetingDict.TryGetValue(i, out var target))
                {
                    numbOfTargetingNeeded++;
                    continue;
                }

                if (!target || !target.gameObject.activeInHierarchy)
                {
                    numbOfTargetingNeeded++;
                }
            }

            if (numbOfTargetingNeeded > 0)
            {
                var currentAimings = targetingDict.Values;
                var aimingList = _moduleTargeting.GetPotentialTargetTransforms(numbOfTargetingNeeded, currentAimings);

                if (aimingList is null || aimingList.Count == 0)
                {
                    return;
                }


                // Stops at whichever runs out first, origins or returned targets, so surplus
                // targets are ignored.
                for (int aimingCounter = 0, i = 0; i < _currentSequence.bulletOriginColletion.Length && aimingCounter < aimingList.Count; ++i)
                {
                    // A slot whose transform was destroyed compares equal to null and is refilled
                    // like an empty or inactive slot.
                    if (!targetingDict.TryGetValue(i, out var target)
                        || !target
                        || !target.gameObject.activeInHierarchy)
                    {
                        targetingDict[i] = aimingList[aimingCounter++];
                    }
                }
            }
        }

        /// <summary>
        /// Works on a snapshot of the stored targets and skips destroyed ones. Targets that are
        /// dead or lack a Health are filtered out in ApplySkillDamageToTarget, and only an actual
        /// hit spawns the marker effect.
        /// </summary>
        private void SnipingShoot()
        {
            var aimingList = targetingDict.Values.ToList();
            for (var aimingCounter = 0; aimingCounter < aimingList.Count; ++aimingCounter)
            {
                if (!aimingList[aimingCounter])
                {
                    D.Log($"target이 비유효");
                    continue;
                }

                var health = aimingList[aimingCounter].gameObject.MMGetComponentNoAlloc<Health>();
                if (ApplySkillDamageToTarget(health))
                {
                    PlayVFXBeforeShoot(aimingList[aimingCounter].position);
                }
            }

            // The sound is scheduled once per volley whenever any slot exists, even if no hit
            // landed, and plays 0.3 s later.
            if (targetingDict.Count > 0)
            {
                StartCoroutine(DelaySoundPlay(0.3f));
            }

            // Clearing makes the next ScanAiming pick every slot afresh; otherwise live targets
            // carry over to the next sequence.
            if (_runtimeSkillPattern.searchTargetEverySpawnBullet)
            {
                targetingDict.Clear();
            }
        }

        /// <summary>
        /// Shows the static aim marker for 0.3 s with a punch-scale tween of the same length. When
        /// the tween completes, the animated shot effect spawns at the same spot. If the pool has
        /// no free sprite, neither effect plays.
        /// </summary>
        private void PlayVFXBeforeShoot(Vector3 position)
        {
            var spriteVFX = vfxPoolManager.GetFreeSpriteVFX();
            if (spriteVFX)
            {
                spriteVFX.animated = false;

                spriteVFX.sprite = aimMarkerSprite;

                spriteVFX.spriteRenderLayerName = spriteRenderLayerName;
                spriteVFX.spriteRenderOrder = spriteRenderOrder;
                spriteVFX.spriteRenderer.maskInteraction = maskInteraction;

                spriteVFX.transform.transform.position = position;

                spriteVFX.SetVisible(true);

                spriteVFX.lifeTime = 0.3f;

                spriteVFX.transform.DOPunchScale(punchFXStrength, spriteVFX.lifeTime).OnComplete(() =>
                {
                    PlayVFXAfterShoot(position);
                });
            }
        }

        private IEnumerator DelaySoundPlay(float delay)
        {
            yield return new WaitForSeconds(delay);

            MMSoundManager.Instance.PlaySound(clips.MMRandomValue(), MMSoundManager.MMSoundManagerTracks.Sfx, Vector3.zero, false, volume);
        }

        /// <summary>
        /// Takes a second pooled sprite; unlike the marker, its mask interaction and lifetime are
        /// not set here.
        /// </summary>
        private void PlayVFXAfterShoot(Vector3 position)
        {
            SpriteVFX spriteVFX = vfxPoolManager.GetFreeSpriteVFX();
            if (spriteVFX != null)
            {
                spriteVFX.animated = true;
                spriteVFX.animationSprites = shooVFXsprites;
                spriteVFX.animationFramerate = animationFramerate;

                spriteVFX.spriteRenderLayerName = spriteRenderLayerName;
                spriteVFX.spriteRenderOrder = spriteRenderOrder;

                spriteVFX.transform.position = position;
                spriteVFX.SetVisible(true);
            }
        }

        /// <summary>
        /// Returns false for a missing or already dead Health, so the caller skips the effect. Min
        /// and max damage are both the Damage stat, so the only variation comes from the critical
        /// roll. The crit flag is read from the same Damage object after health.Damage has handled
        /// it, and the meter records health.LastDamage.
        /// </summary>
        private bool ApplySkillDamageToTarget(Health health)
        {
            if (health == null || health.CurrentHealth <= 0)
            {
                return false;
            }

            var minAttackPoint = Damage;
            var criticalRate = CriticalRate;
            var criticalMultiplier = CriticalRateMultiplier;

            Damage damage = new Damage
            {
                MinDamageCaused = minAttackPoint,
                MaxDamageCaused = minAttackPoint,
                criticalRate = criticalRate,
                criticalMultiplier = criticalMultiplier,
            };

            health.Damage(0, owner.gameObject, 0, 0, Vector3.zero, new List<TypedDamage> { damage });

            if (damage.isCriticalSuccess())
            {
                var hitPoint = health.transform.position;
                PlayCriticalHitFeedback(hitPoint);
            }

            DamageMeterEvent.Trigger(this, health.LastDamage, _skillTypeName);

            return true;
        }

        /// <summary>
        /// A finished cool-time carries over: a skill that reloaded but never fired goes straight
        /// to Shoot.
        /// </summary>
        protected override void CaseSkillStart()
        {
            if (isReloadingDone)
            {
                skillState.Value = SkillStates.Shoot;
            }
            else
            {
                skillState.Value = SkillStates.Reload;
            }
        }

        /// <summary>
        /// If the reset flag was set on entering Reload, this starts from sequence 0 with a full
        /// shot count; otherwise it steps to the next sequence. A found sequence aims and then
        /// waits. A null one ends a pass and uses one shot: with shots left, the ID is set to -1
        /// and Shoot runs again; otherwise progress and the reload flag are cleared and the skill
        /// idles. Example: a shotsCount of 2 gives two passes.
        /// </summary>
        protected override void CaseSkillShoot()
        {
            if (_needToResetSequence)
            {
                _currentSequenceID = 0;
                _currentSequence = _runtimeSkillPattern.sequences[_currentSequenceID];
                _shootCount = _runtimeSkillPattern.shotsCount;
                _needToResetSequence = false;
            }
            else
            {
                DetermineNextSequence();
            }

            if (_currentSequence != null)
            {
                _activationTimeDelay = _currentSequence.activationTime;
                ScanAiming();
                skillState.Value = SkillStates.DelayBeforeShoot;
            }
            else
            {
                _shootCount--;
                if (_shootCount > 0)
                {
                    _currentSequenceID = -1;
                    _currentSequence = _runtimeSkillPattern.sequences[0];
                    skillState.Value = SkillStates.Shoot;
                }
                else
                {
                    skillProgress = 0f;
                    isReloadingDone = false;
                    skillState.Value = SkillStates.Idle;
                }
            }
        }

        // 발사전 딜레이
        protected override void CaseWaitBeforeShoot()
        {
            // Counts down by frame time and fires on the first frame the delay drops below zero,
            // then Shoot moves on.
            _activationTimeDelay -= Time.deltaTime;
            if (_activationTimeDelay < 0)
            {
                SnipingShoot();

                skillState.Value = SkillStates.Shoot;
            }
        }

        /// <summary>
        /// Targets are cleared on every reload frame, so the next volley scans fresh. With no
        /// target the skill idles but keeps its partial progress. Each second, progress grows by
        /// one over the cool-time stat, so a stat of 4 fills it after 4 seconds and moves to Shoot.
        /// </summary>
        protected override void CaseSkillReload()
        {
            isReloadingDone = false;

            targetingDict.Clear();

            var target = _moduleTargeting.GetTarget();
            if (!target)
            {
                skillState.Value = SkillStates.Idle;
                return;
            }

            skillProgress += 1 / _skillStats.Records[SkillStat.COOL_TIME_DEF_ID].GetValue() * Time.deltaTime;

            if (skillProgress >= 1)
            {
                isReloadingDone = true;
                skillState.Value = SkillStates.Shoot;
            }
        }
    }
}
