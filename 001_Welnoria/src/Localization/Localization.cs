/*
 * Localized entry data object with one record per language, each holding a string and optional
 * audio, texture, sprite, GameObject and font assets. Lookups fetch the LocalizationManager
 * through GetManager and pick the record whose language name equals manager.currentLanguage. Text
 * falls back to the first record when no language matches, while the asset getters return null.
 * The text overloads apply string.Format on top of that lookup. ConvertFromCSV fills record
 * strings from an imported CSV entry.
 */
using UnityEngine;
using UnityEngine.Localization;
using System.Collections.Generic;
using System;
using UnityEngine.UIElements;

namespace Welnoria.Localization
{
    public class Localization : DataObject
    {
        /// <summary>
        /// Chooses which record field ConvertFromCSV writes; only text leads to a write.
        /// </summary>
        public enum LocalizationType { text, audio, texture, sprite, gameObject, TMP_FontAsset }

        [Serializable]
        public class LocalizedData
        {
            public string language;
            public string iso;
            public string localizedString;
            public AudioClip localizedAudio;
            public Texture2D localizedTexture;
            public Sprite localizedSprite;
            public GameObject localizedGameObject;
            public TMPro.TMP_FontAsset localizedFontAsset;
        }

        /// <summary>
        /// Order matters, because the first record is the text fallback.
        /// </summary>
        public List<LocalizedData> localizedData = new List<LocalizedData>();
        public LocalizationType localizationType;
        /// <summary>
        /// Cached by GetManager. It stays null when relatedLibraryObject is null or returns no
        /// LocalizationManager, and in that case each call looks it up again.
        /// </summary>
        protected LocalizationManager manager;

        VisualElement veContainer;
        VisualElement listContainer;
        Label lblLocalizedTitle;

        /// <summary>
        /// Returns the string of the manager's current language, else that of the first entry, else
        /// an empty string.
        /// </summary>
        public virtual string GetLocalizedText()
        {
            GetManager();
            for (int i = 0; i < localizedData.Count; i++)
            {
                if (manager != null && localizedData[i].language == manager.currentLanguage)
                    return localizedData[i].localizedString;
            }
            return localizedData.Count > 0 ? localizedData[0].localizedString : "";
        }

        /// <summary>
        /// Empty or missing text gives an empty string, and a format error is logged and rethrown.
        /// For example, text "Level {0}" with 5 gives "Level 5".
        /// </summary>
        public string GetLocalizedText(object arg0)
        {
            var localizedText = GetLocalizedText();

            if (string.IsNullOrEmpty(localizedText))
                return "";

            try
            {
                return string.Format(localizedText, arg0);
            }
            catch (System.Exception)
            {
                Debug.LogError($"{localizedText} : {arg0}");
                throw;
            }
        }

        /// <summary>
        /// A format error here is logged and the raw text is returned instead of throwing. "Score
        /// {0} of {1}" with 3 and 10 gives "Score 3 of 10". A call with a single argument binds to
        /// the object overload instead, so only two or more arguments or an explicit array reach
        /// this one.
        /// </summary>
        public string GetLocalizedText(params object[] args)
        {
            var localizedText = GetLocalizedText();

            if (string.IsNullOrEmpty(localizedText))
                return "";

            try
            {
                return string.Format(localizedText, args);
            }
            catch (System.Exception)
            {
                Debug.LogError($"{localizedText} : {args}");
                return localizedText;
            }
        }

        /// <summary>
        /// The asset getters match on language only, with no first-record fallback, so no match
        /// gives null. The same loop serves the texture, sprite, GameObject and font getters below.
        /// </summary>
        public AudioClip GetLocalizedAudioClip()
        {
            GetManager();
            for (int i = 0; i < localizedData.Count; i++)
            {
                if (localizedData[i].language == manager.currentLanguage)
                    return localizedData[i].localizedAudio;
            }
            return null;
        }

        public Texture2D GetLocalizedTexture()
        {
            GetManager();
            for (int i = 0; i < localizedData.Count; i++)
            {
                if (localizedData[i].language == manager.currentLanguage)
                    return localizedData[i].localizedTexture;
            }
            return null;
        }

        public Sprite GetLocalizedSprite()
        {
            GetManager();
            for (int i = 0; i < localizedData.Count; i++)
            {
                if (localizedData[i].language == manager.currentLanguage)
                    return localizedData[i].localizedSprite;
            }
            return null;
        }

        public GameObject GetLocalizedGameObject()
        {
            GetManager();
            for (int i = 0; i < localizedData.Count; i++)
            {
                if (localizedData[i].language == manager.currentLanguage)
                    return localizedData[i].localizedGameObject;
            }
            return null;
        }

        public TMPro.TMP_FontAsset GetLocalizedFontAsset()
        {
            GetManager();
            for (int i = 0; i < localizedData.Count; i++)
            {
                if (localizedData[i].language == manager.currentLanguage)
                    return localizedData[i].localizedFontAsset;
            }
            return null;
        }

        /// <summary>
        /// Keeps only each record's iso and string.
        /// </summary>
        public override SerializableDataObject GetSerializedData()
        {
            return new SerializableLocalization(this);
        }

        /// <summary>
        /// Walks the entry column by column and uses types[i] to tell each column's kind. A
        /// Localization column sets localizationType for the Language columns after it, so column
        /// order decides which type applies.
        /// </summary>
        public override void ConvertFromCSV(Modules.Import.WelnoriaCSVConverter.Entry _data)
        {
            for (int i = 0; i < _data.fields.Count; i++)
            {
                switch (_data.types[i])
                {
                    case "Localization":
                        // Values are matched ignoring case, so "Text" gives text and "GameObject"
                        // gives gameObject; a value that fails to parse leaves localizationType at
                        // default(text).
                        System.Enum.TryParse(_data.values[i].ToLower(), true, out localizationType);
                        break;

                    // The column's field name must equal a record's language. A language with no
                    // record is skipped, since no record is created. For example, field "English"
                    // with value "Hello" sets the English record's string when the type is text.
                    case "Language":
                        for (int j = 0; j < localizedData.Count; j++)
                        {
                            if (localizedData[j].language == _data.fields[i])
                            {
                                switch (localizationType)
                                {
                                    case LocalizationType.text:
                                        Debug.Log(_data.values[i]);
                                        localizedData[j].localizedString = _data.values[i];
                                        break;
                                    // The other types, including TMP_FontAsset through default,
                                    // read nothing from the column.
                                    case LocalizationType.audio:
                                        break;
                                    case LocalizationType.texture:
                                        break;
                                    case LocalizationType.sprite:
                                        break;
                                    case LocalizationType.gameObject:
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up the manager once and caches it; the asset getters assume the library holds a
        /// LocalizationManager, while the text falls back to the first entry without one.
        /// </summary>
        protected void GetManager()
        {
            if (manager == null && relatedLibraryObject != null)
            {
                manager = relatedLibraryObject.GetInitialFirstDataObjectByType(typeof(LocalizationManager)) as LocalizationManager;
            }
        }
    }
}
