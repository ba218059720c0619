/*
 * Shows a cast progress bar with two SpriteRenderers, driven by two R3 ReactiveProperty values.
 * Awake subscribes to both: progress changes resize the foreground's height, and visibility
 * changes enable or disable both renderers. The subscriptions are disposed with the component, and
 * the public methods only set these properties.
 */
using R3;
using UnityEngine;

namespace TALNENIX.UI
{
    public class CastSkillProgressBar: MonoBehaviour
    {
        public SpriteRenderer foreground;
        
        public SpriteRenderer background;

        public float maximumHeight;
        
        public float cellWidth = 10.4f;

        public ReactiveProperty<bool> _isVisible = new ReactiveProperty<bool>(false);
        
        public bool IsVisible
        {
            get => _isVisible.Value;
        }
        
        protected ReactiveProperty<float> _progress = new ReactiveProperty<float>(0f);

        protected void Awake()
        {
            // ReactiveProperty sends its current value on subscribe, so at Awake the height is set
            // for 0 progress and both sprites are hidden.
            _progress.AsObservable().Subscribe(progress =>
            {
                // Progress in the 0-to-1 range is passed to TALNENIXMaths.Remap with a target
                // range of 0 to maximumHeight; the width is kept.
                var newHeight = TALNENIXMaths.Remap(progress, 0f, 1f, 0f, maximumHeight);
                foreground.size = new Vector2(foreground.size.x, newHeight);
            }).AddTo(this);
            
            _isVisible.AsObservable().Subscribe(isVisible =>
            {
                foreground.enabled = isVisible;
                background.enabled = isVisible;
            }).AddTo(this);
        }

        public void SetIcon(Sprite icon)
        {
            foreground.sprite = icon;
            background.sprite = icon;
            _isVisible.Value = true;
        }

        public void UpdateBar(float progress)
        {
            _progress.Value = progress;
        }

        public void ShowBar()
        {
            _isVisible.Value = true;
        }

        public void HideBar()
        {
            _isVisible.Value = false;
        }
    }
}
