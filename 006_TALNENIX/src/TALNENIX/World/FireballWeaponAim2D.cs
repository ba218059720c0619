/*
 * Aims by pointing the weapon's right axis along the vector last given to SetCurrentAim instead of
 * reading input, and reapplies that rotation each frame unless the game is paused.
 */
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class FireballWeaponAim2D : WeaponAim2D
    {
        protected override void DetermineWeaponRotation() => transform.right = _currentAim.normalized;

        public override void SetCurrentAim(Vector3 newAim, bool setAimAsLastNonNullMovement = false)
        {
            if (!AimControlActive)
            {
                return;
            }
            
            // The same vector serves as relative aim, absolute aim and last movement; calls are
            // ignored while AimControlActive is off.
            _currentAim = newAim;
            _currentAimAbsolute = newAim;

            _lastNonNullMovement.x = newAim.x;
            _lastNonNullMovement.y = newAim.y;
        }

        protected override void Update()
        {
            if (MMPersistentSingleton<GameManager>.Instance.Paused) return;
            DetermineWeaponRotation();
        }
    }
}
