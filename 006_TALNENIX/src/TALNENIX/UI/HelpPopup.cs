/*
 * Help popup that, each time it opens, logs and plays the image animation named after the current
 * hero's type, as read from CharacterManager.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Dradaria;
using Dradaria.SpriteAnimators;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MyBox;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class HelpPopup : BasePopup
    {
        [SerializeField]
        private ImageAnimator imageAnimator;

        public void OnClose()
        {
            Close();
        }

        public override void Open()
        {
            base.Open();
            var heroType = MMSingleton<CharacterManager>.Instance.CurrentHero.Type;
            D.Log($"Play {heroType}");
            // The animation name must match heroType.ToString() exactly.
            imageAnimator.Play(heroType.ToString(), 0);
        }
    }
}
