/*
 * Draws a three-part beam from this object toward a target Health and reports damage ticks through
 * OnLaserDamage. Each UpdateLaser call moves the beam end part of the way toward the target,
 * points the start, middle and end sprites along that line and stretches the middle to its length.
 * With no live target it falls back to Reloading, which collapses the beam and shows only the
 * start sprite. Initialize must run first to place the laser and hide its parts.
 */
using MoreMountains.InventoryEngine;
using MoreMountains.TopDownEngine;
using Dradaria.SpriteAnimators;
using DG.Tweening;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class Laser : MonoBehaviour
    {
        public Subject<Health> OnLaserDamage { get; } = new();

        public SpriteAnimator LaserStart;

        public SpriteAnimator LaserMiddle;

        public SpriteAnimator LaserEnd;

        public AudioSource OnFiringSFX;

        public float LaserDamageInterval = 0.25f;

        public float LaserSpeed = 5f;

        private Health _targetHealth;
        private Vector3 _currentLaserEndPosition;


        public bool IsTargetValidToAttack => _targetHealth && _targetHealth.CurrentHealth > 0;

        public void Initialize(Vector3 spawnPos)
        {
            transform.localPosition = spawnPos;
            _currentLaserEndPosition = transform.position;

            LaserMiddle.transform.localScale = new Vector3(0, 1f, 1f);
            LaserStart.Hide();
            LaserMiddle.Hide();
            LaserEnd.Hide();
        }

        /// <summary>
        /// A new target is accepted only when the current one is missing or dead; a live target is
        /// never replaced.
        /// </summary>
        public void SetTarget(Health target)
        {
            if (IsTargetValidToAttack)
            {
                return;
            }

            if (OnFiringSFX.isPlaying)
            {
                OnFiringSFX.Stop();
            }

            _targetHealth = target;
        }

        public void Reloading()
        {
            LaserStart.transform.localPosition = Vector3.zero;
            LaserStart.transform.right = Vector2.right;
            LaserMiddle.transform.localScale = new Vector3(0, 1f, 1f);

            if (!LaserStart.SpriteRenderer.enabled)
            {
                LaserStart.Show();
                LaserStart.Play();

                LaserMiddle.Hide();
                LaserEnd.Hide();
            }

            if (OnFiringSFX.isPlaying)
            {
                OnFiringSFX.Stop();
            }
        }

        public void UpdateLaser()
        {
            if (!IsTargetValidToAttack)
            {
                Reloading();
                return;
            }

            var targetTrans = _targetHealth.transform;

            Vector2 laserPos = transform.position;
            // The lerp factor is frame time times LaserSpeed: at a speed of 5 and 0.02 s frames,
            // the end covers a tenth of the remaining gap each frame.
            Vector2 laserEndPos = Vector2.Lerp(_currentLaserEndPosition, targetTrans.position, Time.deltaTime * LaserSpeed);
            Vector2 direction = (laserEndPos - laserPos).normalized;

            LaserStart.transform.localPosition = Vector3.zero;
            LaserStart.transform.right = direction;

            var offset = Vector2.Distance(laserPos, laserEndPos);

            LaserMiddle.transform.localPosition = Vector3.zero;
            LaserMiddle.transform.right = direction;
            LaserMiddle.transform.localScale = new Vector3(offset, 1f, 1f);

            
            LaserEnd.transform.position = laserPos + direction * offset;
            LaserEnd.transform.right = direction;

            if (!LaserStart.SpriteRenderer.enabled)
            {
                LaserStart.Show();
                LaserStart.Play();
            }

            if (!LaserMiddle.SpriteRenderer.enabled)
            {
                LaserMiddle.Show();
                LaserMiddle.Play();
            }

            if (!LaserEnd.SpriteRenderer.enabled)
            {
                LaserEnd.Show();
                LaserEnd.Play();
            }

            if (!OnFiringSFX.isPlaying)
            {
                OnFiringSFX.Play();
            }

            // The distance uses the previous frame's end position. While it is under 16 units the
            // event fires every frame, so any pacing is up to the subscriber.
            var distance = Vector2.Distance(_targetHealth.transform.position, _currentLaserEndPosition);
            if (distance < 16)
            {
                OnLaserDamage.OnNext(_targetHealth);
            }

            _currentLaserEndPosition = laserEndPos;
        }
    }
}
