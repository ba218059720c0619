/*
 * Shows a sprite that points where the hero aims. Each LateUpdate reads the aiming state and
 * direction from the hero's skill handler, tweens the sprite's alpha toward maxAlpha while aiming
 * and toward minAlpha otherwise, and rotates the sprite to the aim direction. Init must be given a
 * non-null actor first; until then LateUpdate returns early.
 */
using DG.Tweening;
using Dradaria;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroAimIndicator : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
        public float minAlpha;
        public float maxAlpha = 1f; // 最大遮罩半透明度
        public float fadeInDuration = 0.2f; // 渐变入时间
        public float fadeOutDuration = 0.2f; // 渐变出时间
        private HeroActor _actor;
        private bool _isAiming;
        private Vector2 _aimingVector;
        /// <summary>
        /// Colour cached at Init so that alpha changes keep the sprite's original RGB.
        /// </summary>
        private Color _spriteColor;
        private float _currentAlpha;
        private Tweener _fadeTweener;

        public void Init(HeroActor actor)
        {
            if (actor == null)
            {
                D.Warn("HeroAimIndicator: actor is null");
                return;
            }

            _actor = actor;
            if(spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }

            _spriteColor = spriteRenderer.color;
            _currentAlpha = minAlpha;
            UpdateSpriteAlpha();
        }

        void LateUpdate()
        {
            if (_actor?.skillHandler == null)
            {
                return;
            }

            _isAiming = _actor.skillHandler.IsAiming;
            if (_isAiming)
            {
                // When aiming stops, the last vector is kept, so the indicator holds its direction
                // while it fades out.
                _aimingVector = _actor.skillHandler.AimVector;
            }

            UpdateFade();
            UpdateRotation();
        }

        private void UpdateFade()
        {
            if (_isAiming && _currentAlpha < maxAlpha)
            {
                FadeIn();
            }
            else if (!_isAiming && _currentAlpha > minAlpha)
            {
                FadeOut();
            }
        }

        private void UpdateRotation()
        {
            // A zero vector leaves the current rotation unchanged.
            if (_aimingVector != Vector2.zero)
            {
                // 计算角度（以度为单位，从水平轴开始）
                float angle = Mathf.Atan2(_aimingVector.y, _aimingVector.x) * Mathf.Rad2Deg;
                // 转换为0-360度范围
                if (angle < 0)
                    angle += 360f;
                // 根据图片默认朝上调整（顺时针旋转90度）
                angle -= 90f;
                // 确保角度在0-360范围内
                if (angle < 0) angle += 360f;
                // The sprite points up at zero rotation. Aim (1, 0) gives 0, minus 90 gives -90,
                // wrapped to 270; aim (0, 1) gives 90, then 0; aim (0, -1) gives -90, wrapped to
                // 270, then 180.
                transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }
        }

        private void FadeIn()
        {
            // 如果已有动画在运行，则终止
            if (_fadeTweener != null && _fadeTweener.IsPlaying())
            {
                // Killing the running tween keeps two tweens from writing _currentAlpha at once.
                _fadeTweener.Kill();
            }

            // The tween starts from the current alpha, so reversing mid-fade continues from the
            // present value; OnUpdate pushes each step to the renderer.
            _fadeTweener = DOTween.To(
                    () => _currentAlpha,
                    x => _currentAlpha = x,
                    maxAlpha,
                    fadeInDuration)
                .OnUpdate(UpdateSpriteAlpha);
        }

        private void FadeOut()
        {
            // 如果已有动画在运行，则终止
            if (_fadeTweener != null && _fadeTweener.IsPlaying())
            {
                _fadeTweener.Kill();
            }

            _fadeTweener = DOTween.To(
                    () => _currentAlpha,
                    x => _currentAlpha = x,
                    minAlpha,
                    fadeOutDuration)
                .OnUpdate(UpdateSpriteAlpha);
        }

        private void UpdateSpriteAlpha()
        {
            _spriteColor.a = _currentAlpha;
            spriteRenderer.color = _spriteColor;
        }

        private void OnDestroy()
        {
            // 确保销毁时终止所有动画
            if (_fadeTweener != null)
            {
                // Killing the tween stops its OnUpdate from writing to the renderer after this
                // object is gone.
                _fadeTweener.Kill();
                _fadeTweener = null;
            }
        }
    }
}
