/*
 * Shows a self-closing notice for a newly unlocked hero. SetUp activates only the GameObject
 * mapped to the given HeroType and deactivates the rest. Open may remember the current UI
 * selection, opens the popup, then, if a CanvasGroup is present, keeps it fully visible for two
 * seconds and fades it out over two more before calling Close. One frame after opening, the
 * remembered object is selected again.
 */
#nullable disable
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class CharacterUnlockPopup : BasePopup
    {
        [SerializeField] private HeroType _heroType;
        [SerializeField] private SerializableDictionary<HeroType, GameObject> _unlockedCharacterDic = new SerializableDictionary<HeroType, GameObject>();
        
        private GameObject _savedSelectedObject;
        
        public void SetUp(HeroType heroType)
        {
            _heroType = heroType;
            
            foreach (var kvp in _unlockedCharacterDic)
            {
                if(kvp.Key == _heroType)
                {
                    kvp.Value.SetActive(true);
                }
                else
                {
                    kvp.Value.SetActive(false);
                }
            }
        }

        public override void Open()
        {
            // The selection is saved only when this check is true, and only then restored below.
            var IsEmpty = PopupManager.IsAnyOpen(PopupType.None);
            if(IsEmpty)
            {
                _savedSelectedObject = EventSystem.current?.currentSelectedGameObject;
            }
            
            base.Open();
            
            var canvasGroup = GetComponent<CanvasGroup>();

            if (canvasGroup)
            {
                // Alpha is reset to 1 so that a popup reopened after an earlier fade to 0 starts
                // visible again.
                canvasGroup.alpha = 1f;
                
                var seq = DOTween.Sequence();
                seq.AppendInterval(2f);
                seq.Append(
                    canvasGroup.DOFade(0, 2f).SetEase(Ease.InOutQuad).OnComplete(Close)
                );
                // SetUpdate(true) runs the sequence on unscaled time, so the fade and the
                // automatic close still happen while the game is paused.
                seq.SetUpdate(true);
                seq.Play();
            }
            
            if (_savedSelectedObject != null && IsEmpty)
            {
                // Deferred by one frame; the object and the event system are checked again because
                // either can be gone by then.
                UniTask.DelayFrame(1).ContinueWith(() =>
                {
                    if (_savedSelectedObject != null && EventSystem.current != null)
                    {
                        EventSystemSelecterManager.Instance.Select(_savedSelectedObject);
                    }
                }).Forget();
            }
        }
    }
}
