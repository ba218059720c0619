/*
 * Keeps an Image showing the selected hero's icon by observing CharacterManager.SelectedHero
 * through R3, choosing smallIcon or icon by isSmallIcon. AddTo ties the subscription to this
 * component's lifetime.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class HeroIconView : MonoBehaviour
    {
        public Image heroIcon;
        public bool isSmallIcon;
        
        private void Start()
        {
            MMSingleton<CharacterManager>.Instance.SelectedHero
                .Select(x => isSmallIcon ? x.Actor?.HeroData.smallIcon : x.Actor?.HeroData.icon)
                .Do(UpdateHeroIcon)
                .Subscribe(UpdateHeroIcon)
                .AddTo(this);
        }

        protected virtual void UpdateHeroIcon(Sprite icon)
        {
            if (heroIcon && icon)
            {
                var heroIconSprite = icon;
                      
                if (heroIconSprite)
                {
                    heroIcon.sprite = heroIconSprite;
                }
            }
        }
    }
}
