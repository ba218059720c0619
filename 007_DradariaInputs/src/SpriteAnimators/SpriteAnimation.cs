using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dradaria.SpriteAnimators
{
    public enum SpriteAnimationType
    {
        Loop,
        Once,
    }

    /// <summary>
    /// A named frame sequence played at FPS frames per second, looping or once.
    /// </summary>
    [Serializable]
    public class SpriteAnimation
    {
        public string Name;
        public List<Sprite> Frames = new List<Sprite>();
        public float FPS = 12f;
        public SpriteAnimationType SpriteAnimationType;

        /// <summary>Same as Name; completion subscribers read it as the clip's name.</summary>
        public string name => Name;
    }

    /// <summary>
    /// The animation set of one character or effect.
    /// </summary>
    public class SpriteAnimationObject : ScriptableObject
    {
        public List<SpriteAnimation> SpriteAnimations = new List<SpriteAnimation>();

        /// <summary>The animation with the name; an empty name gives the first one.</summary>
        internal SpriteAnimation Find(string animationName)
        {
            if (string.IsNullOrEmpty(animationName)) return SpriteAnimations.Count > 0 ? SpriteAnimations[0] : null;
            return SpriteAnimations.Find(a => a != null && a.Name == animationName);
        }
    }

    /// <summary>
    /// Frame stepping shared by SpriteAnimator and ImageAnimator: each frame lasts 1 / FPS seconds; a
    /// Loop animation wraps to its first frame, a Once animation stops on its last frame and completes
    /// when that frame's time has run out.
    /// </summary>
    internal sealed class SpriteAnimationPlayback
    {
        private int _frame;
        private float _elapsed;

        public SpriteAnimation Current { get; private set; }
        public bool IsPlaying { get; private set; }

        /// <summary>Starts from the first frame and returns it (null for an empty or missing animation).</summary>
        public Sprite Begin(SpriteAnimation animation)
        {
            Current = animation;
            _frame = 0;
            _elapsed = 0f;
            IsPlaying = animation != null && animation.Frames.Count > 0;
            return IsPlaying ? animation.Frames[0] : null;
        }

        public void Stop() => IsPlaying = false;

        /// <summary>Advances by deltaTime; returns the frame to show, or null when it has not changed.</summary>
        public Sprite Step(float deltaTime, out bool completed)
        {
            completed = false;
            if (!IsPlaying || Current.FPS <= 0f) return null;

            int before = _frame;
            float frameTime = 1f / Current.FPS;
            _elapsed += deltaTime;
            while (_elapsed >= frameTime)
            {
                _elapsed -= frameTime;
                if (_frame + 1 < Current.Frames.Count)
                {
                    _frame++;
                }
                else if (Current.SpriteAnimationType == SpriteAnimationType.Loop)
                {
                    _frame = 0;
                }
                else
                {
                    IsPlaying = false;
                    completed = true;
                    break;
                }
            }
            return _frame != before ? Current.Frames[_frame] : null;
        }
    }
}
