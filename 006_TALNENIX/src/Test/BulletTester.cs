/*
 * Test component that fires a configured bullet from its own position on a repeating timer and on
 * Space release. The arrow keys turn the firing direction.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;

using UnityEngine;

namespace Test
{
    public class BulletTester : MMMonoBehaviour
    {
        public BulletSO bulletToSpawn;
        public Vector2 direction = Vector2.down;
        public float repeatRate = 1;
        /// <summary>
        /// Starts at zero, so the first timed shot fires on the first frame with a positive
        /// deltaTime.
        /// </summary>
        float _timeToSpawn;

        protected virtual void Fire()
        {
            if (BulletSpawnManager.Instance == null)
            {
                return;
            }

            if (bulletToSpawn == null)
            {
                return;
            }

            var projectile = BulletSpawnManager.Instance.Spawn(bulletToSpawn, transform.position, true);
            if (projectile)
            {
                projectile.SetDirection(direction, true);
            }
        }

        protected void Update()
        {
            // A timed shot uses the previous frame's direction, because input and normalization
            // run after it.
            _timeToSpawn -= Time.deltaTime;
            if (_timeToSpawn < 0)
            {
                Fire();
                _timeToSpawn = repeatRate;
            }

            InputUpdate();
            // Keeps direction unit-length after the frame's rotations.
            direction.Normalize();
        }

        protected virtual void InputUpdate()
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                direction = direction.MMRotate(-Time.deltaTime * 100);
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                direction = direction.MMRotate(Time.deltaTime * 100);
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                // This extra shot leaves the timer untouched, so the next timed shot still comes
                // on schedule.
                Fire();
            }
        }
    }
}
