/*
 * Counts enemy kills reported through DungeonEnemyStatusEvent. On each multiple of the ability's
 * TriggerConditionValue, it fires the wave animator's "Apply" trigger if the previous clip has
 * finished. ActiveAbility, when called, plays a sound and damages every enemy within the ability's
 * EffectValue of this transform by hero attack times the ability's Value, pushing each enemy away
 * from the hero. The ability data is looked up once by AbilityId in Awake.
 */
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class ShiroWaveAbilityHandler : MonoBehaviour
    {
        public string AbilityId;
        public Animator WaveAnimator;
        public MMF_Player MMF_SoundFeedback;
        
        private int _killCount = 0;
        private float _radius;

        private float HeroAttackValue =>
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID].GetValue();

        private HeroAbility _ability;

        private void Awake()
        {
            // If AbilityId is not in the table, _ability stays null and the parent is not scaled.
            if (MMPersistentSingleton<HeroAbilityManager>.Instance.AbilityTable.TryGetValue(AbilityId, out _ability))
            {
                Dradaria.D.Log($"ShiroWaveAbilityHandler applied Scale: {_ability.Scale}");
                transform.parent.localScale = new Vector3(_ability.Scale, _ability.Scale, _ability.Scale);
                _killCount = 0;
            }
        }

        public void ActiveAbility()
        {
            MMF_SoundFeedback.PlayFeedbacks();
            
            // Set before the query, because CheckValid reads _radius when the lazy Where is
            // enumerated.
            _radius = _ability.EffectValue;
            var enemies = MMSingleton<EnemyManager>.Instance.GetAllEnemies().Where(CheckValid);

            if (!enemies.Any())
            {
                return;
            }

            // For example, an attack power of 40 and a Value of 1.5 give 60 damage to each enemy
            // in range.
            var damage = HeroAttackValue * _ability.Value;
            foreach (var enemy in enemies)
            {
                // Enemies whose health has already reached 0 are skipped.
                if (enemy.Health > 0)
                    ApplyDamage(enemy, damage);
            }
        }
        
        bool CheckValid(EnemyState target)
        {
            var thisPos = transform.position;
            return Vector2.Distance(target.Position, thisPos) < _radius;
        }
        
        void ApplyDamage(EnemyState target, float damage)
        {
            Vector2 heroPosition = MMSingleton<HeroManager>.Instance.Hero.transform.position; 
            // The push points from the hero toward the enemy, not from the wave's centre.
            Vector2 pushDirection = (target.Position - heroPosition).normalized; 
            
            float pushForce = _ability.PushAmount;
            var request = new RequestDamageEnemy(target.Id, damage, MMSingleton<HeroManager>.Instance.Hero.gameObject, 
                _ability.InvincibilityDuration, _ability.InvincibilityDuration, pushDirection, pushForce);
            
            Dradaria.D.Log($"ShiroWaveAbilityHandler applied DamageDirection: {pushDirection} KnockbackForce: {pushForce}");
            
            MMSingleton<EnemyManager>.Instance.DamageEnemy(request, true);    
        }
        
        void PlayAbilityAnimation()
        {
            // A normalizedTime below 1 means the current clip has not finished, so this trigger is
            // dropped.
            if (WaveAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            {
                return;
            }
            WaveAnimator.SetTrigger("Apply");
        }
        
        void CheckCondition()
        {
            if (_ability.TriggerType == AbilityTriggerType.KillCountReached)
            {
                // With TriggerConditionValue 5, the wave fires on kills 5, 10, 15 and so on.
                if (_killCount % _ability.TriggerConditionValue == 0)
                    PlayAbilityAnimation();
            }
        }
        
        void OnEnemyKilledEvent(DungeonEnemyStatusTypes enemyStatusType, EventOriginType originType)
        {
            // Kills are not counted while the hero's health is 0 or below.
            if(MMSingleton<HeroManager>.Instance.Hero.CharacterHealth.CurrentHealth <= 0)
                return;
            
            // Only EnemyKilled events with an origin other than None increase the count.
            if (enemyStatusType == DungeonEnemyStatusTypes.EnemyKilled && originType != EventOriginType.None)
            {
                _killCount++;
                CheckCondition();
            }
        }
        private void OnEnable()
        {
            DungeonEnemyStatusEvent.Register(OnEnemyKilledEvent);

        }

        private void OnDisable()
        {
            DungeonEnemyStatusEvent.Unregister(OnEnemyKilledEvent);
        }
    }
}
