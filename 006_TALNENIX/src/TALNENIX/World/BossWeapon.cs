/*
 * Drives a boss FireballWeapon from the boss animation events. A single shot fires with autoStart
 * off, start shooting fires with autoStart on, and stop shooting halts the weapon and hides the
 * object. Weapon damage follows the enemy presenter's AttackPower through a subscription made in
 * Initialization.
 */
using MoreMountains.TopDownEngine;
using MoreMountains.TopDownEngine.Demos;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    [RequireComponent(typeof(FireballWeapon))]
    public class BossWeapon : BossAnimComponent
    {
        public FireballWeapon targetWeapon;
        
        private BaseEnemyPresenter _enemyPresenter;

        public override void Initialization()
        {
            _enemyPresenter = bossActor.EnemyPresenter;
            if (targetWeapon)
            {
                // Start-time self-initialization is turned off so the weapon is initialized here,
                // after its owner is set to the boss.
                targetWeapon.InitializeOnStart = false;
                targetWeapon.SetOwner(bossActor);
                targetWeapon.Initialization();
            }
            
            // Tied to this component's lifetime through AddTo.
            _enemyPresenter.AttackPower.Subscribe(OnAttackPowerChanged).AddTo(this);
        }

        public override void OnSingleShoot()
        {
            if (targetWeapon)
            {
                targetWeapon.autoStart = false;
            }
            Enable();
        }

        public override void OnStartShooting()
        {
            if (targetWeapon)
            {
                targetWeapon.autoStart = true;
            }
            Enable();
        }

        public override void OnStopShooting()
        {
            Disable();
        }

        public override void Enable()
        {
            gameObject.SetActive(true);
            if (targetWeapon == null) return;
            
            if (targetWeapon.WeaponState != null)
            {
                // The state machine is put back to idle first, so Shoot starts from idle whatever
                // state the last burst left it in.
                targetWeapon.WeaponState.ChangeState(Weapon.WeaponStates.WeaponIdle);   
            }
            
            targetWeapon.Shoot();
        }
        
        public override void Disable()
        {
            gameObject.SetActive(false);
            if (targetWeapon == null) return;
            
            targetWeapon.autoStart = false;
            targetWeapon.Stop();
        }

        private void OnAttackPowerChanged(float attackPower)
        {
            targetWeapon.SetAttackPower(attackPower);
        }
    }
}
