/*
 * Keeps a LocalizeStringEvent showing the selected hero's name by observing
 * CharacterManager.SelectedHero and switching the string entry to the hero's nameKey.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class HeroNameView : MonoBehaviour
    {
        public LocalizeStringEvent heroNameStringEvent;
        
        private void Start()
        {
            MMSingleton<CharacterManager>.Instance.SelectedHero
                .Select(x => x.Actor?.HeroData.nameKey)
                .Do(UpdateHeroName)
                .Subscribe(UpdateHeroName)
                .AddTo(this);
        }

        protected virtual void UpdateHeroName(string nameKey)
        {
            if (heroNameStringEvent)
            {
                // RefreshString resolves the text again after SetEntry has changed the key.
                heroNameStringEvent.SetEntry(nameKey);
                heroNameStringEvent.RefreshString();
            }
        }
    }
}
