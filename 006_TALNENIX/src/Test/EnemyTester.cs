/*
 * Test component that spawns, removes and damages enemies at the mouse cursor. R spawns the
 * configured enemy, while Delete and Space act on a collider under the cursor. Each key is read
 * with GetKeyDown, so one press triggers one action. All three convert the mouse position to world
 * space the same way.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace Test
{
    public class EnemyTester : MonoBehaviour
    {
        public EnemyData enemy;
        public List<TypedDamage> typedDamages;

        protected virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                SpawnEnemy();
            }

            if (Input.GetKeyDown(KeyCode.Delete))
            {
                DeleteEnemy();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                AttackEnemy();
            }
        }

        private void SpawnEnemy()
        {
            // Nothing is spawned when the enemy data or its prefab is missing.
            if (enemy == null || enemy.enemyPrefab == null)
            {
                return;
            }

            // z is set to minus the camera's z so ScreenToWorldPoint lands on world z 0; e.g. a
            // camera at z -10 looking along +z gives distance 10 and a point at z 0.
            var pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);

            var request = new RequestSpawnEnemy(enemy.initialGuid, Camera.main.ScreenToWorldPoint(pos), 0f, false);
            EnemyManager.Instance.SpawnEnemy(request);
        }

        private void DeleteEnemy()
        {
            var pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
            var colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(pos));
            // Stops at the first collider that carries an EnemyActor or a BossHitCollider; only
            // the boss case calls Kill, on the boss actor linked from the hit collider.
            foreach (var collider in colliders)
            {
                if (collider.GetComponent<EnemyActor>())
                {
                    break;
                }

                var boss = collider.GetComponent<BossHitCollider>();
                if (boss)
                {
                    boss.bossActor.Kill();
                    break;
                }
            }
        }

        protected virtual void AttackEnemy()
        {
            var pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
            var colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(pos));
            foreach (var collider in colliders)
            {
                var enemyStage = collider.GetComponent<EnemyActor>();
                if (enemyStage)
                {
                    // Damage gets zero for each numeric argument, this tester's GameObject,
                    // Vector3.one and the inspector's typedDamages list. The break stops
                    // overlapping colliders from applying the same attack twice.
                    enemyStage.CharacterHealth.Damage(
                        0, gameObject, 0, 0, Vector3.one, typedDamages);
                    break;
                }

                var boss = collider.GetComponent<BossHitCollider>();
                if (boss)
                {
                    boss.bossActor.CharacterHealth.Damage(
                        0, gameObject, 0, 0, Vector3.one, typedDamages);
                    break;
                }
            }
        }
    }
}
