/*
 * A feedback that damages every enemy with health above zero within Range of the position it is
 * played at. Damage per enemy is the hero's attack power stat multiplied by DamageRate. Each hit
 * is sent through EnemyManager as a RequestDamageEnemy that carries the hero's GameObject.
 */
using System.Linq;
using MoreMountains.Feedbacks;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using UnityEngine;

namespace TALNENIX
{
    [FeedbackPath("Hero/Damage Enemies")]
    public class MMF_Damage: MMF_Feedback
    {
        public HeroActor Hero;
        public float Range;
        public float DamageRate;

        private Vector2 _center;
        private float _sqrRadius;

        public static bool FeedbackTypeAuthorized = true;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
            if (!Active || !FeedbackTypeAuthorized)
            {
                return;
            }

            IsPlaying = true;
            // Storing into a Vector2 drops z, so range is measured in the x-y plane.
            _center = position;

            var power = Hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID].GetValue() * DamageRate;
            // Comparing squared distances avoids a square root: with Range 3 the limit is 9, so an
            // enemy offset by (2, 2), squared distance 8, is hit. One exactly 3 away is not, since
            // the test is strict.
            _sqrRadius = Mathf.Pow(Range, 2);

            // Where is lazy, so the filter runs again in Any and in the loop, each time reading
            // _center and _sqrRadius set above.
            var targetList = EnemyManager.Instance.GetAllEnemies().Where(CheckValid);
            if (!targetList.Any())
            {
                IsPlaying = false;
                return;
            }
            
            foreach (var target in targetList)
            {
                if (target.Health > 0)
                {
                    ApplyDamage(target, power);
                }
            }

            IsPlaying = false;
        }

        private bool CheckValid(EnemyState target)
        {
            return Vector2.SqrMagnitude(target.Position - _center) < _sqrRadius;
        }

        private void ApplyDamage(EnemyState target, float damage)
        {
            var ev = new RequestDamageEnemy(target.Id, damage, Hero.gameObject);
            EnemyManager.Instance.DamageEnemy(ev, true);
        }
    }
}
