/*
 * Moves a dropped pickup toward a target over a set duration and then picks it up for the current
 * hero. SetTarget reads the duration and ease from the dungeon global config and passes them to
 * StartFollowing. StartFollowing either picks at once, when the hero is already within
 * MinDistanceToPick, or records the start and end points and turns on isFollowing. Update then
 * adds elapsed time each frame, re-reads the target position and eases the object between the
 * points until the time runs out, when Pick hands the item to PickableDrop.Pick, plays feedback
 * and destroys the object. OnEnable and OnDisable register with MagneticManager and reset the
 * follow flags.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    using Model;
    using UnityEngine;

    [RequireComponent(typeof(MagneticAuthoring))]
    public class Magnetic : MonoBehaviour
    {
        [Tooltip("주울 아이템")]
        public PickableDrop pickableItem;

        [Tooltip("아이템 주울 경우 피드백")]
        public MoreMountains.Feedbacks.MMF_Player OnPickedMMFeedbacks;

        [Tooltip("자석이 활성화된 후 따라가기 시작하기까지의 초기 지연 시간")]
        public float initialDelay = 0.5f;

        public int magneticTypeID;
        protected Transform _target;
        protected Vector3 _startPosition;
        protected Vector3 _endPosition;
        protected float _elapsedTime = 0;
        protected float _followDuration = 0.5f;
        protected Ease _ease = Ease.Linear;
        public bool isFollowing = false;
        protected bool _canFollow = false;
        private bool _isPicked = false;

        /// <summary>
        /// Null when no CharacterManager exists or the current hero has no actor, so every caller
        /// has to handle a missing hero.
        /// </summary>
        private HeroActor CurrentHero
        {
            get
            {
                if (!MMSingleton<CharacterManager>.HasInstance) return null;
                var heroInfo = MMSingleton<CharacterManager>.Instance.CurrentHero;
                if (heroInfo.Actor == null) return null;
                return heroInfo.Actor;
            }
        }

        /// <summary>
        /// Falls back to the origin without a hero; StartFollowing reads it only after checking
        /// CurrentHero, so that fallback never reaches its distance test.
        /// </summary>
        public Vector2 CurrentHeroPosition
        {
            get
            {
                if (CurrentHero != null) return CurrentHero.transform.position;
                return Vector2.zero;
            }
        }

        private void OnEnable()
        {
            // Register with MagneticManager if it exists
            if (MMSingleton<MagneticManager>.HasInstance)
            {
                MMSingleton<MagneticManager>.Instance.AddMagnetic(this);
            }

            _target = null;
            isFollowing = false;
            _canFollow = false;
            _isPicked = false;
            StartInitialDelay().Forget();
        }

        private void OnDisable()
        {
            // Unregister from MagneticManager if it exists
            if (MMSingleton<MagneticManager>.HasInstance)
            {
                MMSingleton<MagneticManager>.Instance.RemoveMagnetic(this);
            }

            isFollowing = false;
            _canFollow = false;
            _isPicked = false;
        }

        /// <summary>
        /// Ignored while a follow is running, so the first target is kept until the item is picked;
        /// duration and ease come from DungeonGlobalConfig, not from the field defaults.
        /// </summary>
        public void SetTarget(Transform newTarget)
        {
            if (isFollowing) return;
            var dungeonGlobalConfig = MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig;
            float duration = dungeonGlobalConfig.MagneticDuration;
            StartFollowing(newTarget, dungeonGlobalConfig.MagneticEase, duration);
        }

        private void StartFollowing(Transform newTarget, Ease ease, float duration)
        {
            if (_isPicked) return;
            if (CurrentHero == null) return;

            var pickDistance = MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig
                .MinDistanceToPick;

            // Check if already close enough to pick
            if (Vector3.Distance(CurrentHeroPosition, transform.position) <= pickDistance)
            {
                // Within MinDistanceToPick the item is taken immediately instead of animating;
                // with a pick distance of 1, a hero 0.8 units away skips the follow.
                Pick();
                return;
            }

            // The start point is captured once, while the end point is refreshed every frame in
            // Update, so the lerp runs from this fixed point to wherever the target is now.
            _startPosition = transform.position;
            _elapsedTime = 0;
            _target = newTarget;
            _ease = ease;
            _followDuration = duration;
            _endPosition = _target.position;
            // Set last, so Update only begins interpolating once every follow field is filled.
            isFollowing = true;
        }

        private void Update()
        {
            if (!isFollowing || _isPicked) return;

            _elapsedTime += Time.deltaTime;

            // Check if duration is finished
            if (_elapsedTime >= _followDuration)
            {
                // Picking depends on elapsed time alone, not on reaching the target: with a 0.5 s
                // duration the item is taken on the first frame where the summed deltaTime reaches
                // 0.5, and a zero duration picks on the first Update.
                Pick();
                return;
            }

            // If the target has been destroyed, the last known position stays as the end point.
            if (_target != null)
            {
                _endPosition = _target.position;
            }

            // The fraction stays below 1 because the duration check returns first; 0.25 s of 0.5 s
            // gives 0.5, which the ease reshapes, and LerpUnclamped lets eases that leave the 0–1
            // range carry the item past the end point.
            float timeFraction = _elapsedTime / _followDuration;
            float easedValue = DOVirtual.EasedValue(0, 1, timeFraction, _ease);
            transform.position = Vector3.LerpUnclamped(_startPosition, _endPosition, easedValue);
        }

        public void Pick()
        {
            // Prevent multiple Pick calls
            if (_isPicked) return;

            // Check if GameObject is still active

            if (!gameObject.activeInHierarchy) return;

            // Set before handing off, so a second call during feedback or destruction is rejected.
            _isPicked = true;
            if (pickableItem != null)
            {
                // CurrentHero can be null when Update triggers the pick after the hero is gone;
                // each shown subclass returns false for a null picker.
                pickableItem.Pick(CurrentHero);
            }

            if (OnPickedMMFeedbacks != null)
            {
                OnPickedMMFeedbacks.PlayFeedbacks();
            }

            // Kill tweens before destroying to prevent "Tween destroyed while still active" error
            transform.DOKill();
            // The object is destroyed whatever Pick returned, so the drop is consumed either way.
            Destroy(gameObject);
        }

        /// <summary>
        /// Sets _canFollow after initialDelay seconds; the wait is tied to this object's destroy
        /// token.
        /// </summary>
        private async UniTaskVoid StartInitialDelay()
        {
            await UniTask.Delay(System.TimeSpan.FromSeconds(initialDelay),
                cancellationToken: this.GetCancellationTokenOnDestroy());
            _canFollow = true;
        }
    }
}
