/*
 * Test fireball weapon that aims along a direction turned by the arrow keys. It shoots every frame
 * while isActive and calls Stop otherwise.
 */
using TALNENIX.World;
using MoreMountains.Tools;
using UnityEngine;

namespace Test
{
    public class WeaponTester : FireballWeapon
    {
        public Vector2 direction = Vector2.down;
        public bool isActive = true;

        protected override void Update()
        {
            TestInputUpdate();
            // Flip and offset run every frame, before the weaponData check, so they apply even
            // without weapon data.
            FlipWeapon();
            ApplyOffset();
            
            if (!weaponData)
            {
                return;
            }

            if (isActive)
            {
                SetCurrentAim(direction);
                Shoot();
            }
            else
            {
                Stop();
            }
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
        /// Setting transform.right turns the object so that its local x axis points along
        /// direction; the vector's length does not matter.
        /// </summary>
        protected virtual void SetCurrentAim(Vector2 direction)
        {
            transform.right = direction;
        }
    }
}
