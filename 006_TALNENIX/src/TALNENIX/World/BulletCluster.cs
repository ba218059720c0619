/*
 * Spawns a spread of child bullets around this object from cluster data, each aimed outward from
 * the center with half the parent bullet's damage. Children take the parent's skill when it has
 * one, otherwise the owner stored by SetOwner, so that call must come first for parents without a
 * skill.
 */
using TALNENIX.Model;
using MoreMountains.TopDownEngine;
using UnityEngine;
using TALNENIX.Manager;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    public class BulletCluster : MonoBehaviour
    {
        public bool useSelfDirection = true;
        
        private BulletClusterData _runtimeClusterData;
        private Character _owner;

        public void SetOwner(Character newOwner)
        {
            _owner = newOwner;
        }

        public void OnCluster(BulletClusterData clusterData, Bullet from)
        {
            _runtimeClusterData = clusterData;

            if (_runtimeClusterData.bullet && _runtimeClusterData.bulletCount > 0)
            {
                var position = (Vector2)transform.position;
                var direction = useSelfDirection ? (Vector2)transform.right : Vector2.right;
                // The base vector's length is the spawn radius, clamped to 0.001–10000 so it never
                // collapses to zero; the same vector later gives both the spawn offset and the
                // flight direction.
                direction *= Mathf.Clamp(_runtimeClusterData.distanceFromCenter, 0.001f, 10000f);

                var angleBetween = _runtimeClusterData.angleBetween;
                var spread = _runtimeClusterData.spread;
                var angleShift = _runtimeClusterData.angleShift;

                for (int i = 0, n = _runtimeClusterData.bulletCount; i < n; ++i)
                {
                    // Each child is rotated by i times angleBetween degrees plus random jitter
                    // within ±spread, then by angleShift; for 4 bullets with angleBetween 90,
                    // spread 0 and angleShift 45, the offsets point at 45, 135, 225 and 315
                    // degrees from the base direction.
                    var angle = direction.MMRotate(i * angleBetween + Random.Range(-spread, spread));
                    var targetDir = angle.MMRotate(angleShift);

                    if (_runtimeClusterData.bullet)
                    {
                        var r = BulletSpawnManager.Instance.Spawn(_runtimeClusterData.bullet, position + targetDir, true);

                        if (r != null)
                        {
                            if (r.bulletSpriteAnimator && from.bulletSpriteAnimator)
                            {
                                r.bulletSpriteAnimator.SetDefaultAnimation(from.bulletSpriteAnimator.GetDefaultAnimationName());
                                r.bulletSpriteAnimator.Play();
                            }

                            r.SetDirection(targetDir.normalized, true);
                            if (from.FromSkill)
                            {
                                r.SetSkill(from.FromSkill);
                            }
                            else
                            {
                                r.SetOwner(_owner);
                            }
                            ApplyDamage(r, from);

                            // Mark as clustered bullet
                            r.SetClustered();
                        }
                    }
                }
            }
        }

        private void ApplyDamage(Bullet bullet, Bullet from)
        {
            var dmg = bullet.BaseDamage;

            // Half the parent's base damage, truncated: a parent of 25 gives children 12.
            dmg.MinDamageCaused = (int)(from.BaseDamageAmount * 0.5f);
            dmg.MaxDamageCaused = (int)(from.BaseDamageAmount * 0.5f);
            dmg.criticalRate = from.CriticalRate;
            dmg.criticalMultiplier = from.CriticalRateMultiplier;
        }
    }
}
