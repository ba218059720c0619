using UnityEngine;
using UnityEngine.UI;

namespace Dradaria.SpriteAnimators
{
    /// <summary>
    /// Plays the animations of a SpriteAnimationObject on this object's UI Image, on unscaled time so
    /// that it keeps playing in paused menus.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ImageAnimator : MonoBehaviour
    {
        [SerializeField] private SpriteAnimationObject animationObject;
        [SerializeField] private string defaultAnimation; // empty: the first animation

        private readonly SpriteAnimationPlayback _playback = new SpriteAnimationPlayback();
        private Image _image;

        private Image Image => _image ? _image : _image = GetComponent<Image>();

        /// <summary>The name of the default animation of the current animation object.</summary>
        public string DefaultAnimation => animationObject ? animationObject.Find(defaultAnimation)?.Name : null;

        public void ChangeAnimationObject(SpriteAnimationObject newAnimationObject)
        {
            animationObject = newAnimationObject;
            _playback.Stop();
        }

        /// <summary>Plays the named animation from its first frame; there is one layer, so layer is ignored.</summary>
        public void Play(string animationName, int layer = 0)
        {
            var sprite = _playback.Begin(animationObject ? animationObject.Find(animationName) : null);
            if (_playback.Current == null) D.LogWarning($"ImageAnimator: no animation '{animationName}' on {name}");
            if (sprite != null) Image.sprite = sprite;
        }

        private void Update()
        {
            var sprite = _playback.Step(Time.unscaledDeltaTime, out _);
            if (sprite != null) Image.sprite = sprite;
        }
    }
}
