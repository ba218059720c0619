using System;
using R3;
using UnityEngine;

namespace Dradaria.SpriteAnimators
{
    /// <summary>
    /// Plays the animations of a SpriteAnimationObject on this object's SpriteRenderer, on scaled time.
    /// OnAnimationComplete gives a Once animation when its last frame has been shown for its time.
    /// </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteAnimator : MonoBehaviour
    {
        [SerializeField] private SpriteAnimationObject animationObject;
        [SerializeField] private string defaultAnimationName; // empty: the first animation

        private readonly SpriteAnimationPlayback _playback = new SpriteAnimationPlayback();
        private readonly Subject<SpriteAnimation> _onAnimationComplete = new Subject<SpriteAnimation>();
        private SpriteRenderer _spriteRenderer;
        private string _defaultName;

        public SpriteRenderer SpriteRenderer => _spriteRenderer ? _spriteRenderer : _spriteRenderer = GetComponent<SpriteRenderer>();

        public Observable<SpriteAnimation> OnAnimationComplete => _onAnimationComplete;

        public SpriteAnimation DefaultAnimation => animationObject ? animationObject.Find(_defaultName ?? defaultAnimationName) : null;

        /// <summary>Sets the animation Play() plays; an empty name restores the inspector's default.</summary>
        public void SetDefaultAnimation(string animationName)
        {
            _defaultName = string.IsNullOrEmpty(animationName) ? null : animationName;
        }

        public string GetDefaultAnimationName() => DefaultAnimation?.Name;

        public void Play() => Begin(DefaultAnimation);

        /// <summary>Plays the named animation from its first frame; there is one layer, so layer is ignored.</summary>
        public void Play(string animationName, int layer = 0)
        {
            var animation = animationObject ? animationObject.Find(animationName) : null;
            if (animation == null)
            {
                D.LogWarning($"SpriteAnimator: no animation '{animationName}' on {name}");
                return;
            }
            Begin(animation);
        }

        public void Show() => SpriteRenderer.enabled = true;

        public void Hide()
        {
            SpriteRenderer.enabled = false;
            _playback.Stop();
        }

        public void Flip(bool flipped) => SpriteRenderer.flipX = flipped;

        private void Begin(SpriteAnimation animation)
        {
            var sprite = _playback.Begin(animation);
            if (sprite != null && SpriteRenderer != null) SpriteRenderer.sprite = sprite;
        }

        private void Update()
        {
            var sprite = _playback.Step(Time.deltaTime, out bool completed);
            if (sprite != null && SpriteRenderer != null) SpriteRenderer.sprite = sprite;
            if (completed) _onAnimationComplete.OnNext(_playback.Current);
        }

        private void OnDestroy() => _onAnimationComplete.Dispose();
    }
}
