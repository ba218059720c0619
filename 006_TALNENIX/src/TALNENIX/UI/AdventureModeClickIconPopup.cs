/*
 * Shows a popup with a title, description and icon, and colours the title by the icon type. Awake
 * copies the serialized Setting list into a dictionary keyed by IconType. ShowIconDescPopup fills
 * the texts and icon, looks up the title colour in that dictionary and opens the popup, so Awake
 * must have run before it is called.
 */
#nullable disable
using System;
using System.Collections.Generic;
using TALNENIX.Model;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI 
{
    public class AdventureModeClickIconPopup : BasePopup
    {
        [Serializable]
        public struct AdventureModeIconPopupTitleColor
        {
            public IconType  PopupIconType;
            public Color TitleColor;
        };
        
        public List<AdventureModeIconPopupTitleColor> Setting;
        
        public Image  Icon;
        public Text Titletext;
        public Text DescText;
        
        private Dictionary<IconType, AdventureModeIconPopupTitleColor> _setting;

        public void ShowIconDescPopup(string title, string desc,Sprite wantIcon, IconType iconType)
        {
            Titletext.text = title;
            DescText.text = desc;
            Icon.sprite = wantIcon;
            // The dictionary indexer throws KeyNotFoundException if Setting has no entry for
            // iconType.
            Titletext.color = _setting[iconType].TitleColor;
            Open();
        }

        public void SetTitleTextColor(Color titleColor)
        {
            Titletext.color = titleColor;
        }

        protected override void Awake()
        {
            if (_setting == null)
            {
               _setting = new Dictionary<IconType, AdventureModeIconPopupTitleColor>();
            }
            
            for (int i = 0; i < Setting.Count; i++)
            {
                var setTemp = Setting[i];
                // The three-argument Color constructor sets alpha to 1, so any alpha set in the
                // inspector is dropped.
                Color setColor = new Color(setTemp.TitleColor.r, setTemp.TitleColor.g, setTemp.TitleColor.b);
                setTemp.TitleColor = setColor;
                // Dictionary.Add throws on a repeated key, so each PopupIconType may appear only
                // once in Setting.
                _setting.Add(setTemp.PopupIconType,setTemp);
            }
        }
    }    
}
