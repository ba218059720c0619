/*
 * Test skill that drives its own HeroSkill each frame, while the arrow keys turn a direction
 * vector.
 */
using TALNENIX.World;
using MoreMountains.Tools;
using UnityEngine;

namespace Test
{
    public class SkillTester : HeroSkill
    {
        public Vector2 direction = Vector2.down;

        protected void Update()
        {
            // Input is read before the skill check, so direction turns even with no skill asset
            // assigned.
            TestInputUpdate();
            if (!skillSo)
            {
                return;
            }

            // A NotReady skill is moved straight to Start, so it runs without any outside trigger.
            if (skillState.Value == SkillStates.NotReady)
            {
                skillState.Value = SkillStates.Start;
            }

            UpdateSkill();
        }

        private void TestInputUpdate()
        {
            if (Input.GetKey(KeyCode.RightArrow))
            {
                direction = direction.MMRotate(Time.deltaTime * 100);
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                direction = direction.MMRotate(-Time.deltaTime * 100);
            }
        }

        /// <summary>
        /// Signed angle from self.right to the target, scaled by the magnitude of ratio. Example:
        /// with right = (1,0) and the target straight above self, Vector2.Angle gives 90 and the
        /// cross z is positive, so 90; with ratio 0.5 the result is 45.
        /// </summary>
        protected override float GetAngleTo(Vector3 target, float ratio = 1)
        {
            // Unity's Vector3 == is approximate, so a target at or very near self returns 0
            // instead of measuring against a zero vector.
            if (target == self.position)
            {
                return 0;
            }

            Vector2 targetDir = target - self.position;
            targetDir *= Mathf.Sign(ratio);
            var angle = Vector2.Angle(self.right, targetDir);
            // The sign comes from the unflipped offset, even when a negative ratio has reversed
            // targetDir.
            if (Vector3.Cross(self.right, target - self.position).z < 0)
            {
                angle *= -1;
            }

            // Adds 180 when the transform's forward points toward negative z.
            if (transform.forward.z < 0)
            {
                angle += 180;
            }

            return angle * Mathf.Abs(ratio);
        }
    }
}
