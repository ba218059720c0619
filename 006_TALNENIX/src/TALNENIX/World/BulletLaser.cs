/*
 * Draws a three-part laser from this bullet to a target Health and announces hits through
 * OnLaserDamage. SetLaserTarget starts a per-frame update that runs only while the component is
 * enabled and the owning Bullet is alive. Each update moves the beam end toward the target,
 * stretches and orients the sprites and keeps the firing sound playing. Once the target is missing
 * or at zero health, the update tears everything down through StopLaser. A new target is accepted
 * only when the current one is no longer valid.
 */
using System;
using System.Threading;
using TALNENIX.Model;
using Dradaria.SpriteAnimators;
using MoreMountains.TopDownEngine;
using R3;
using R3.Triggers;
using UnityEngine;

namespace TALNENIX.World
{
    public class BulletLaser : MonoBehaviour
    {
        public SpriteAnimator LaserStart;
        public SpriteAnimator LaserMiddle;
        public SpriteAnimator LaserEnd;

        public AudioSource OnFiringSFX;

        /// <summary>
        /// 레이저를 발사해서 공격하는 간격
        /// </summary>
        public float LaserDamageInterval = 0.25f;

        public float LaserSpeed = 5f;

        /// <summary>
        /// Emits the target on each update in which the beam end from the previous frame was within
        /// 16 units of it.
        /// </summary>
        public Subject<Health> OnLaserDamage { get; } = new();

        private Bullet _ownerBullet;
        private Health _targetHealth;
        private Vector3 _currentLaserEndPosition;
        private IDisposable _laserUpdateRoutine;
        private CancellationTokenSource _laserTokenSource;

        public bool IsTargetValidToAttack => _targetHealth && _targetHealth.CurrentHealth > 0f;

        void Awake()
        {
            _ownerBullet = GetComponent<Bullet>();

            // Setup, including hiding all three parts, happens only when a middle section exists,
            // because UpdateLaser stops the laser without it.
            if (LaserMiddle != null)
            {
                _currentLaserEndPosition = transform.position;
                // Zero x scale makes the middle segment start with no length.
                LaserMiddle.transform.localScale = new Vector3(0, 1, 1);

                LaserStart?.Hide();
                LaserMiddle?.Hide();
                LaserEnd?.Hide();
            }
        }

        void OnDestroy()
        {
            _laserUpdateRoutine?.Dispose();
            _laserTokenSource?.Cancel();
            _laserTokenSource?.Dispose();
        }

        public void ApplyBulletLaserData(BulletLaserData data)
        {
            LaserDamageInterval = data.laserDamageInterval;
            LaserSpeed = data.laserSpeed;
            if (OnFiringSFX != null && data.onFiringSFX != null)
            {
                OnFiringSFX.clip = data.onFiringSFX;
            }
        }

        public void SetLaserTarget(Health target)
        {
            // 현재 타겟이 유효하면
            if (IsTargetValidToAttack)
            {
                // 무시
                return;
            }

            // 변경할 경우 기존 사운드 중지
            if (OnFiringSFX && OnFiringSFX.isPlaying)
            {
                OnFiringSFX.Stop();
            }

            _targetHealth = target;
            StartLaserRoutine();
        }

        public void StopLaser()
        {
            _laserUpdateRoutine?.Dispose();
            _laserTokenSource?.Cancel();
            _laserTokenSource?.Dispose();
            _laserTokenSource = null;
            _targetHealth = null;

            LaserStart?.Hide();
            LaserMiddle?.Hide();
            LaserEnd?.Hide();

            if (OnFiringSFX && OnFiringSFX.isPlaying)
            {
                OnFiringSFX.Stop();
            }
        }

        private void StartLaserRoutine()
        {
            // The previous token source and subscription are cancelled before new ones are made,
            // so retargeting never leaves two update streams running.
            _laserTokenSource?.Cancel();
            _laserTokenSource?.Dispose();
            _laserTokenSource = new CancellationTokenSource();

            _laserUpdateRoutine?.Dispose();
            // Updates run only while the component is enabled and the owning bullet is alive; the
            // update stops the laser once the target is gone. On disable the stream completes.
            _laserUpdateRoutine = this.UpdateAsObservable()
                .TakeUntil(this.OnDisableAsObservable())
                .Where(_ => _ownerBullet != null && _ownerBullet.IsAlive)
                .Subscribe(_ =>
                    {
                        UpdateLaser();
                    }
                )
                .AddTo(this);
        }

        private void UpdateLaser()
        {
            if (!IsTargetValidToAttack || LaserMiddle == null)
            {
                StopLaser();
                return;
            }

            var targetTransform = _targetHealth.transform;
            var laserStartPosition = (Vector2)transform.position;
            // The beam end eases toward the target instead of snapping. With LaserSpeed 5 at 60
            // frames per second the factor is about 0.083, closing roughly 8% of the remaining gap
            // each frame; Lerp clamps the factor at 1 for long frames.
            var laserEndPosition = Vector2.Lerp(_currentLaserEndPosition, targetTransform.position, Time.deltaTime * LaserSpeed);
            var laserDirection = (laserEndPosition - laserStartPosition).normalized;

            if (LaserStart != null)
            {
                LaserStart.transform.localPosition = Vector3.zero;
                LaserStart.transform.right = laserDirection;

                if (!LaserStart.SpriteRenderer.enabled)
                {
                    LaserStart.Show();
                    LaserStart.Play();
                }
            }

            var laserDistance = Vector2.Distance(laserStartPosition, laserEndPosition);
            if (LaserMiddle != null)
            {
                LaserMiddle.transform.localPosition = Vector3.zero;
                LaserMiddle.transform.right = laserDirection;
                // The middle segment is stretched along its local x to the beam length, so a 3
                // unit beam gets x scale 3.
                LaserMiddle.transform.localScale = new Vector3(laserDistance, 1f, 1f);

                if (!LaserMiddle.SpriteRenderer.enabled)
                {
                    LaserMiddle.Show();
                    LaserMiddle.Play();
                }
            }

            if (LaserEnd != null)
            {
                // Places the end cap at the eased beam end, which equals laserEndPosition.
                LaserEnd.transform.position = laserStartPosition + laserDirection * laserDistance;
                LaserEnd.transform.right = laserDirection;

                if (!LaserEnd.SpriteRenderer.enabled)
                {
                    LaserEnd.Show();
                    LaserEnd.Play();
                }
            }

            if (OnFiringSFX && !OnFiringSFX.isPlaying)
            {
                OnFiringSFX.Play();
            }

            // The hit test uses the end position from the previous frame, before it is updated
            // below.
            if (Vector2.Distance(_targetHealth.transform.position, _currentLaserEndPosition) < 16)
            {
                OnLaserDamage.OnNext(_targetHealth);
            }

            _currentLaserEndPosition = laserEndPosition;
        }
    }
}
