/*
 * Melee weapon whose hit area is an assigned 2D collider switched on and off, with its touch
 * damage taken from the owning enemy's attack power. Initialization does the weapon setup itself
 * instead of calling the base version. It reads components, builds the state machine in idle and
 * prepares animator parameters and feedbacks. It then creates and at once disables the damage
 * area, so the collider starts off until EnableDamageArea runs.
 */
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class FireballMeleeWeapon : MeleeWeapon
    {
        public Collider2D col;
        
        public MeleeDamageOnTouch meleeDamageOnTouch;

        protected EnemyActor _enemyActor;
        
        public override void Initialization()
        {
            // Runs first, so Owner must already be an EnemyActor here; the 'as' cast yields null
            // for any other owner type.
            InitializeAttackPower();

            Flipped = false;

            _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            _comboWeapon = gameObject.GetComponent<ComboWeapon>();
            _weaponPreventShooting = gameObject.GetComponent<WeaponPreventShooting>();

            WeaponState = new MoreMountains.Tools.MMStateMachine<WeaponStates>(gameObject, true);
            WeaponState.ChangeState(WeaponStates.WeaponIdle);

            WeaponAmmo = GetComponent<WeaponAmmo>();
            _animatorParameters = new System.Collections.Generic.List<System.Collections.Generic.HashSet<int>>();
            _weaponAim = GetComponent<WeaponAim>();
            InitializeAnimatorParameters();

            if (WeaponAmmo == null)
            {
                // Without a WeaponAmmo component the magazine counts as full.
                CurrentAmmoLoaded = MagazineSize;
            }

            InitializeFeedbacks();

            CreateDamageArea();
            // CreateDamageArea enables the collider, so this call is what leaves it off at start.
            DisableDamageArea();
        }
        
        protected virtual void InitializeAttackPower()
        {
            _enemyActor = Owner as EnemyActor;
            meleeDamageOnTouch.damage = _enemyActor.AttackPower;
        }

        protected override void CreateDamageArea()
        {
            col.enabled = true;
        }

        protected override void EnableDamageArea()
        {
            col.enabled = true;
        }

        protected override void DisableDamageArea()
        {
            col.enabled = false;
        }
    }
}
