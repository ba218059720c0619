/*
 * Holds the known languages and the current one, and switches languages by name or ISO code with a
 * fallback to the default. Key lookups go through FindLocalizationData. With a type it searches
 * relatedLibraryObject by GUID or by title; without one it scans every stored object. Text results
 * pass through LocalizationStringFormatter to fill named placeholders. Only the current language
 * and the system-language flag are saved and restored.
 */
using Welnoria.Events;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine;
using UnityEngine.UIElements;

namespace Welnoria.Localization
{
    public class LocalizationManager : DataObject
    {
        [Serializable]
        public class Languages
        {
            public string language;
            public string iso;
        }

        /// <summary>
        /// Each entry pairs a name, matched by SetLanguage and by Localization records, with an ISO
        /// code matched by SetLanguageByISO.
        /// </summary>
        public List<Languages> languages = new List<Languages>();
        public bool useSystemLanguage = false;

        [SerializeField]
        private string _defaultLanguage;
        public string defaultLanguage { get { return _defaultLanguage; } }

        public string currentLanguage;
        public string currentISO;

        /// <summary>
        /// Raised with the new language name after a successful SetLanguage or SetLanguageByISO,
        /// including the call made by the fallback.
        /// </summary>
        public LocalizationEvents OnLanguageChange;

        VisualElement languageListVE;
        VisualElement contentVE;

        /// <summary>
        /// The loop doesn't stop at a match, so with duplicate names the last entry's ISO wins.
        /// Returns false for an unknown name even when the fallback then succeeds.
        /// </summary>
        public bool SetLanguage(string _language)
        {
            bool found = false;
            for (int i = 0; i < languages.Count; i++)
            {
                if (languages[i].language == _language)
                {
                    found = true;
                    currentLanguage = _language;
                    currentISO = languages[i].iso;
                }
            }

            if (!found)
            {
                Debug.LogWarning("Localization - Failed to set language: " + _language + " - Language does not exist");
                // A default language missing from the list is not tried again.
                if (_language != _defaultLanguage)
                    SetFallbackLanguage();
            }
            else
            {
                OnLanguageChange?.Raise(new LocalizationEventData(currentLanguage));
            }

            return found;
        }

        /// <summary>
        /// Matches by substring, so the code "en" matches an entry whose iso is "en-US". currentISO
        /// takes the passed code rather than the entry's full iso, and the last matching entry
        /// wins.
        /// </summary>
        public bool SetLanguageByISO(string _isoCode)
        {
            bool found = false;
            for (int i = 0; i < languages.Count; i++)
            {
                if (languages[i].iso.Contains(_isoCode))
                {
                    found = true;
                    currentLanguage = languages[i].language;
                    currentISO = _isoCode;
                }
            }

            if (!found)
            {
                Debug.LogWarning("Localization - Failed to set language: " + _isoCode + " - Language does not exist");
                // Here the fallback runs with no check against the default language.
                SetFallbackLanguage();
            }
            else
            {
                OnLanguageChange?.Raise(new LocalizationEventData(currentLanguage));
            }

            return found;
        }

        /// <summary>
        /// Goes through SetLanguage, so a default that exists raises OnLanguageChange like any
        /// other switch.
        /// </summary>
        public void SetFallbackLanguage()
        {
            if (!string.IsNullOrEmpty(_defaultLanguage))
            {
                SetLanguage(_defaultLanguage);
            }
            else
            {
                Debug.LogWarning("Localization - Can not set fallback language - default language not set");
            }
        }

        /// <summary>
        /// Each params dictionary maps a literal placeholder to its value. For example, text "Hello
        /// {name}" with {"{name}": "Hero"} yields "Hello Hero". The same key in two dictionaries
        /// throws ArgumentException in the formatter.
        /// </summary>
        public string GetLocalizedText(string _key, params Dictionary<string, object>[] _params)
        {
            return ReturnString(_key, null, _params);
        }

        public string GetLocalizedText(string _key, System.Type _type, params Dictionary<string, object>[] _params)
        {
            return ReturnString(_key, _type, _params);
        }

        private string ReturnString(string _key, Type _type, params Dictionary<string, object>[] _params)
        {
            Localization resultData = FindLocalizationData(_key, _type);
            // A missing entry gives the key itself.
            if (resultData == null)
            {
                Debug.Log("Nothing found");
                return _key;
            }
            var formatter = new Utils.LocalizationStringFormatter(resultData.GetLocalizedText());
            for (int i = 0; i < _params.Length; i++)
            {
                foreach (var key in _params[i].Keys)
                {
                    formatter.Add(key, _params[i][key]);
                }
            }

            return formatter.ToString();
        }

        /// <summary>
        /// These getters use the lookup result directly, so the key must resolve; only ReturnString
        /// handles a missing entry.
        /// </summary>
        public AudioClip GetLocalizedAudioClip(string _key, Type _type)
        {
            return FindLocalizationData(_key, _type).GetLocalizedAudioClip();
        }

        public Texture2D GetLocalizedTexture(string _key, Type _type)
        {
            return FindLocalizationData(_key, _type).GetLocalizedTexture();
        }

        public Sprite GetLocalizedSprite(string _key, Type _type)
        {
            return FindLocalizationData(_key, _type).GetLocalizedSprite();
        }

        public GameObject GetLocalizedGameObject(string _key, Type _type)
        {
            return FindLocalizationData(_key, _type).GetLocalizedGameObject();
        }

        /// <summary>
        /// With a type, a key that parses as a GUID is looked up by GUID in its lowercase
        /// hyphenated ToString form, and any other key is looked up by title and type.
        /// </summary>
        private Localization FindLocalizationData(string _key, Type _type)
        {
            if (_type != null)
            {
                if (Guid.TryParse(_key, out Guid _guid))
                {
                    return relatedLibraryObject.GetInitialDataObjectByGuid(_guid.ToString()) as Localization;
                }
                else
                {
                    return relatedLibraryObject.GetInitialDataObjectByTitle(_key, _type) as Localization;
                }
            }
            else
            {
                // Scans every object in every list in order and returns the first match. An object
                // qualifies only if its own type or its direct base type is Localization, so
                // UILocalization counts but a subclass two levels down does not.
                for (int i = 0; i < relatedLibraryObject.data.ObjectList.Count; i++)
                {
                    for (int j = 0; j < relatedLibraryObject.data.ObjectList[i].dataObjects.Count; j++)
                    {
                        if (relatedLibraryObject.data.ObjectList[i].dataObjects[j].GetType().BaseType == typeof(Localization) ||
                                relatedLibraryObject.data.ObjectList[i].dataObjects[j].GetType() == typeof(Localization))
                        {
                            if (Guid.TryParse(_key, out Guid _guid))
                            {
                                if (relatedLibraryObject.data.ObjectList[i].dataObjects[j].guid == _guid.ToString())
                                    return relatedLibraryObject.data.ObjectList[i].dataObjects[j] as Localization;
                            }
                            else
                            {
                                if (relatedLibraryObject.data.ObjectList[i].dataObjects[j].title == _key)
                                    return relatedLibraryObject.data.ObjectList[i].dataObjects[j] as Localization;
                            }
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// currentISO is not saved. SetSerializedData assigns the fields without calling
        /// SetLanguage, so no event is raised and currentISO keeps its old value.
        /// </summary>
        public override SerializableDataObject GetSerializedData()
        {
            return new SerializedLocalizationManager() { currentLanguage = currentLanguage, useSystemLanguage = useSystemLanguage };
        }

        public override void SetSerializedData(object _data)
        {
            currentLanguage = (_data as SerializedLocalizationManager).currentLanguage;
            useSystemLanguage = (_data as SerializedLocalizationManager).useSystemLanguage;
        }

        /// <summary>
        /// The parameters shadow the fields, so the fields are set through this. With the system
        /// flag, the OS UI culture's two-letter code, such as "de", goes to SetLanguageByISO on the
        /// initial data object. Otherwise a non-empty name goes to SetLanguage.
        /// </summary>
        public virtual void SetValue(string currentLanguage, bool useSystemLanguage)
        {
            this.currentLanguage = currentLanguage;
            this.useSystemLanguage = useSystemLanguage;

            if (useSystemLanguage)
            {
                LocalizationManager _manager = GetInitialDataObject() as LocalizationManager;
                CultureInfo culture = CultureInfo.InstalledUICulture;

                _manager.SetLanguageByISO(culture.TwoLetterISOLanguageName);

                currentLanguage = _manager.currentLanguage;
            }
            else
            {
                if (!string.IsNullOrEmpty(currentLanguage))
                {
                    SetLanguage(currentLanguage);
                }
            }
        }

        public override void Reset()
        {
            title = "LocalizationManager";
        }
    }
}
