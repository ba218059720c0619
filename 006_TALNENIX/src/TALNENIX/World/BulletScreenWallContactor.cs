/*
 * On each physics step, kills a live bullet and plays the optional wall feedback once this
 * object's position is outside the bullet's camera viewport.
 */
using MoreMountains.Feedbacks;
using UnityEngine;

namespace TALNENIX.World
{
    public class BulletScreenWallContactor : MonoBehaviour
    {
        public Bullet bullet;

        public MMF_Player onWallFeedback;

        protected void FixedUpdate()
        {
            if (bullet && bullet.IsAlive && CheckContactScreenWall())
            {
                OnScreenWallContact();
            }
        }

        protected virtual bool CheckContactScreenWall()
        {
            var worldPos = bullet.MainCam.WorldToViewportPoint(transform.position);
            // Viewport coordinates span 0 to 1, and the edges count as contact, so an x of exactly
            // 0 or 1 already triggers.
            if (worldPos.x >= 1f || worldPos.x <= 0) return true;
            if (worldPos.y >= 1f || worldPos.y <= 0) return true;
            return false;
        }

        protected virtual void OnScreenWallContact()
        {
            onWallFeedback?.PlayFeedbacks();
            bullet.Kill();
        }
    }
}
