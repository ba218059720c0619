// Stand-in for MoreMountains.TopDownEngine's weapons: Weapon (an owner, a state machine of weapon
// states stepped each LateUpdate through the Case* methods: start, delay, use, delay between uses,
// stop, reload), MeleeWeapon (damage area hooks), WeaponAim/WeaponAim2D (the current aim), and the
// plain companion components (ComboWeapon, WeaponAmmo, WeaponPreventShooting).
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public partial class ComboWeapon : MonoBehaviour { }

    public partial class WeaponPreventShooting : MonoBehaviour { }

    public partial class WeaponAmmo : MonoBehaviour { }

    public partial class Weapon : MMMonoBehaviour
    {
        public enum WeaponStates
        {
            WeaponIdle, WeaponStart, WeaponDelayBeforeUse, WeaponUse, WeaponDelayBetweenUses, WeaponStop,
            WeaponReloadStart, WeaponReload, WeaponReloadStop
        }

        public bool InitializeOnStart;
        public bool InputAuthorized = true;
        public float DelayBeforeUse;
        public float TimeBetweenUses = 1f;
        public float ReloadTime = 2f;
        public int MagazineSize = 30;
        public Vector3 WeaponAttachmentOffset;
        public Transform WeaponUseTransform;
        public bool Flipped;
        public MMFeedbacks WeaponStartMMFeedback;
        public MMFeedbacks WeaponUsedMMFeedback;
        public MMFeedbacks WeaponStopMMFeedback;
        public MMFeedbacks WeaponReloadMMFeedback;

        public Character Owner { get; protected set; }
        public CharacterHandleWeapon CharacterHandleWeapon { get; protected set; }
        public int CurrentAmmoLoaded { get; set; }
        public bool WeaponCurrentlyActive { get; set; } = true;
        public WeaponAmmo WeaponAmmo { get; protected set; }

        [System.NonSerialized] public MMStateMachine<WeaponStates> WeaponState;

        [System.NonSerialized] protected WeaponAim _weaponAim;
        [System.NonSerialized] protected SpriteRenderer _spriteRenderer;
        [System.NonSerialized] protected ComboWeapon _comboWeapon;
        [System.NonSerialized] protected WeaponPreventShooting _weaponPreventShooting;
        [System.NonSerialized] protected List<HashSet<int>> _animatorParameters = new List<HashSet<int>>();
        [System.NonSerialized] protected Vector3 _weaponOffset;
        [System.NonSerialized] protected Vector3 _weaponAttachmentOffset;
        [System.NonSerialized] protected float _delayBeforeUseCounter;
        [System.NonSerialized] protected float _delayBetweenUsesCounter;
        [System.NonSerialized] protected float _reloadingCounter;
        [System.NonSerialized] protected bool _reloading;
        [System.NonSerialized] protected bool _triggerReleased;

        protected virtual void Start()
        {
            if (InitializeOnStart) Initialization();
        }

        public virtual void Initialization()
        {
            Flipped = false;
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _comboWeapon = GetComponent<ComboWeapon>();
            _weaponPreventShooting = GetComponent<WeaponPreventShooting>();
            WeaponState = new MMStateMachine<WeaponStates>(gameObject, true);
            WeaponState.ChangeState(WeaponStates.WeaponIdle);
            WeaponAmmo = GetComponent<WeaponAmmo>();
            _animatorParameters = new List<HashSet<int>>();
            _weaponAim = GetComponent<WeaponAim>();
            InitializeAnimatorParameters();
            if (WeaponAmmo == null) CurrentAmmoLoaded = MagazineSize;
            InitializeFeedbacks();
        }

        public virtual void SetOwner(Character newOwner, CharacterHandleWeapon handleWeapon)
        {
            Owner = newOwner;
            CharacterHandleWeapon = handleWeapon;
        }

        /// <summary>
        /// This method is empty here. The engine's Weapon registers its animator parameters in it.
        /// </summary>
        protected virtual void InitializeAnimatorParameters() { }

        protected virtual void InitializeFeedbacks()
        {
            WeaponStartMMFeedback?.Initialization(gameObject);
            WeaponUsedMMFeedback?.Initialization(gameObject);
            WeaponStopMMFeedback?.Initialization(gameObject);
            WeaponReloadMMFeedback?.Initialization(gameObject);
        }

        public virtual void WeaponInputStart()
        {
            if (_reloading) return;
            if (WeaponState.CurrentState == WeaponStates.WeaponIdle)
            {
                _triggerReleased = false;
                TurnWeaponOn();
            }
        }

        public virtual void TurnWeaponOn()
        {
            if (!InputAuthorized) return;
            TriggerWeaponStartFeedback();
            WeaponState.ChangeState(WeaponStates.WeaponStart);
        }

        public virtual void TurnWeaponOff()
        {
            TriggerWeaponStopFeedback();
            WeaponState.ChangeState(WeaponStates.WeaponStop);
        }

        /// <summary>
        /// Update is empty in this stub, so nothing calls FlipWeapon or ApplyOffset each frame. The
        /// engine's Weapon calls both from Update.
        /// </summary>
        protected virtual void Update() { }

        protected virtual void LateUpdate() => ProcessWeaponState();

        protected virtual void ProcessWeaponState()
        {
            if (WeaponState == null) return;
            switch (WeaponState.CurrentState)
            {
                case WeaponStates.WeaponIdle: CaseWeaponIdle(); break;
                case WeaponStates.WeaponStart: CaseWeaponStart(); break;
                case WeaponStates.WeaponDelayBeforeUse: CaseWeaponDelayBeforeUse(); break;
                case WeaponStates.WeaponUse: CaseWeaponUse(); break;
                case WeaponStates.WeaponDelayBetweenUses: CaseWeaponDelayBetweenUses(); break;
                case WeaponStates.WeaponStop: CaseWeaponStop(); break;
                case WeaponStates.WeaponReloadStart: CaseWeaponReloadStart(); break;
                case WeaponStates.WeaponReload: CaseWeaponReload(); break;
                case WeaponStates.WeaponReloadStop: CaseWeaponReloadStop(); break;
            }
        }

        public virtual void CaseWeaponIdle() { }

        public virtual void CaseWeaponStart()
        {
            if (DelayBeforeUse > 0f)
            {
                _delayBeforeUseCounter = DelayBeforeUse;
                WeaponState.ChangeState(WeaponStates.WeaponDelayBeforeUse);
            }
            else WeaponState.ChangeState(WeaponStates.WeaponUse);
        }

        public virtual void CaseWeaponDelayBeforeUse()
        {
            _delayBeforeUseCounter -= Time.deltaTime;
            if (_delayBeforeUseCounter <= 0f) WeaponState.ChangeState(WeaponStates.WeaponUse);
        }

        public virtual void CaseWeaponUse()
        {
            WeaponUse();
            _delayBetweenUsesCounter = TimeBetweenUses;
            WeaponState.ChangeState(WeaponStates.WeaponDelayBetweenUses);
        }

        public virtual void CaseWeaponDelayBetweenUses()
        {
            _delayBetweenUsesCounter -= Time.deltaTime;
            // Once the delay runs out, this always goes to WeaponStop directly rather than through
            // TurnWeaponOff, so the stop feedback does not play and each press gives one use. In
            // the engine, an automatic weapon fires again while the trigger is held, and otherwise
            // turns off through TurnWeaponOff.
            if (_delayBetweenUsesCounter <= 0f) WeaponState.ChangeState(WeaponStates.WeaponStop);
        }

        public virtual void CaseWeaponStop() => WeaponState.ChangeState(WeaponStates.WeaponIdle);

        public virtual void CaseWeaponReloadStart()
        {
            ReloadWeapon();
            _reloadingCounter = ReloadTime;
            WeaponState.ChangeState(WeaponStates.WeaponReload);
        }

        public virtual void CaseWeaponReload()
        {
            _reloadingCounter -= Time.deltaTime;
            if (_reloadingCounter <= 0f) WeaponState.ChangeState(WeaponStates.WeaponReloadStop);
        }

        public virtual void CaseWeaponReloadStop()
        {
            _reloading = false;
            // This refills the magazine in full even when a WeaponAmmo component is present. In
            // the engine, that case takes its rounds from the WeaponAmmo instead.
            CurrentAmmoLoaded = MagazineSize;
            WeaponState.ChangeState(WeaponStates.WeaponIdle);
        }

        /// <summary>One use of the weapon: plays the used feedback.</summary>
        public virtual void WeaponUse() => TriggerWeaponUsedFeedback();

        protected virtual void ReloadWeapon()
        {
            _reloading = true;
            TriggerWeaponReloadFeedback();
        }

        public virtual void ApplyOffset()
        {
            if (!WeaponCurrentlyActive) return;
            _weaponAttachmentOffset = WeaponAttachmentOffset;
            if (transform.parent != null)
            {
                _weaponOffset = transform.parent.position + _weaponAttachmentOffset;
                transform.position = _weaponOffset;
            }
        }

        public virtual void FlipWeapon() => Flipped = !Flipped;

        protected virtual void TriggerWeaponStartFeedback() => WeaponStartMMFeedback?.PlayFeedbacks(transform.position);
        protected virtual void TriggerWeaponUsedFeedback() => WeaponUsedMMFeedback?.PlayFeedbacks(transform.position);
        protected virtual void TriggerWeaponStopFeedback() => WeaponStopMMFeedback?.PlayFeedbacks(transform.position);
        protected virtual void TriggerWeaponReloadFeedback() => WeaponReloadMMFeedback?.PlayFeedbacks(transform.position);
    }

    public partial class MeleeWeapon : Weapon
    {
        public override void Initialization()
        {
            base.Initialization();
            CreateDamageArea();
            DisableDamageArea();
        }

        public override void WeaponUse()
        {
            base.WeaponUse();
            EnableDamageArea();
        }

        public override void CaseWeaponStop()
        {
            DisableDamageArea();
            base.CaseWeaponStop();
        }

        /// <summary>
        /// These three hooks are empty here, so no damage area exists. The engine's MeleeWeapon
        /// builds a collider with a DamageOnTouch and turns it on for a set active duration after
        /// an initial delay.
        /// </summary>
        protected virtual void CreateDamageArea() { }
        protected virtual void EnableDamageArea() { }
        protected virtual void DisableDamageArea() { }
    }

    public partial class WeaponAim : TopDownMonoBehaviour
    {
        public bool AimControlActive = true;

        [System.NonSerialized] protected Vector3 _currentAim = Vector3.right;
        [System.NonSerialized] protected Vector3 _currentAimAbsolute = Vector3.right;
        [System.NonSerialized] protected Vector3 _lastNonNullMovement = Vector3.right;

        public virtual void SetCurrentAim(Vector3 newAim, bool setAimAsLastNonNullMovement = false)
        {
            if (!AimControlActive) return;
            _currentAim = newAim;
            _currentAimAbsolute = newAim;
            if (setAimAsLastNonNullMovement && newAim != Vector3.zero) _lastNonNullMovement = newAim;
        }

        protected virtual void Update() => DetermineWeaponRotation();

        protected virtual void DetermineWeaponRotation()
        {
            if (_currentAim != Vector3.zero)
                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(_currentAim.y, _currentAim.x) * Mathf.Rad2Deg);
        }
    }

    public partial class WeaponAim2D : WeaponAim { }
}
