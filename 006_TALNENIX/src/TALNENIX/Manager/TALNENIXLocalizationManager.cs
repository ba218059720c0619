/*
 * Selects the game's locale from saved settings and resolves text keys against a list of string
 * tables. Changes are announced through the static LocalizationEvent so listeners can refresh
 * their text. Init waits for Unity Localization's initialization operation if it is still running,
 * then applies the locale saved under SELECTED_LANG. SetLanguage matches a locale code against the
 * available locales and can persist the choice. Lookups return the key itself whenever nothing can
 * be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;

namespace TALNENIX.Manager
{
    public struct LocalizationEvent
    {
        public delegate void Delegate();
        static event Delegate OnEvent;

        /// <summary>
        /// Clearing subscribers at subsystem registration drops handlers left from a previous play
        /// session when domain reload is disabled.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization() => OnEvent = null;

        public static void Register(Delegate callback) => OnEvent += callback;
        public static void Unregister(Delegate callback) => OnEvent -= callback;
        public static void Trigger()
        {
            if (OnEvent != null)
            {
                OnEvent();
            }
        }
    }

    public class TALNENIXLocalizationManager : MMPersistentSingleton<TALNENIXLocalizationManager>
    {
        [SerializeField] private List<LocalizedStringTable> _stringTables;

        private bool _initialized = false;

        #region public method
        public bool Initialized => _initialized;
        public string CurrentLocale => LocalizationSettings.SelectedLocale.Identifier.Code;
        
        protected override void Awake()
        {
            base.Awake();
        }

        public void Init()
        {
            _initialized = false;
            if(LocalizationSettings.InitializationOperation.IsDone)
            {
                LoadSavedLocale();
            }
            else
            {
                LocalizationSettings.InitializationOperation.Completed += (op) => {
                    LoadSavedLocale();
                };
            }
            
            // The flag is set and the event triggered right away even when LoadSavedLocale is
            // deferred to the Completed callback. Listeners can therefore see the flag before the
            // saved locale is applied, and they receive the event again afterwards.
            _initialized = true;
            
            LocalizationEvent.Trigger();
        }
        public void SetLanguage(string localeCode, bool save = false)
        {
            Dradaria.D.Log($"SetLanguage: {localeCode}");
            var availableLocales = LocalizationSettings.AvailableLocales.Locales;
            Dradaria.D.Log($"availableLocales: {string.Join(", ", availableLocales.Select(l => l.Identifier.Code))}");
            // The code comparison is exact; with no match, nothing is selected, saved or
            // triggered.
            foreach (var locale in availableLocales)
            {
                if (locale.Identifier.Code == localeCode)
                {
                    LocalizationSettings.SelectedLocale = locale;
                    
                    if(save)
                        TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.SELECTED_LANG, localeCode);
                    
                    LocalizationEvent.Trigger();
                    return;
                }
            }
        }
        
        public string GetLocalizedText(string key, params object[] args)
        {
            if (!_initialized)
            {
                // The key is returned unchanged before Init and when no tables are assigned.
                return key;
            }
            if (_stringTables == null || _stringTables.Count == 0)
            {
                return key;
            }

            // Tables are searched in list order and the first one containing the key wins; tables
            // whose GetTable returns null are skipped.
            foreach (var table in _stringTables)
            {
                var stringTable = table.GetTable();
                if (stringTable == null) continue;
            
                var entry = stringTable.GetEntry(key);
                if (entry != null)
                {
                    var localizedText = entry.GetLocalizedString();
                    // The text is formatted only when arguments are passed, e.g. "Lv {0}" with 5
                    // gives "Lv 5"; without arguments any braces stay literal.
                    return args.Length > 0 ? string.Format(localizedText, args) : localizedText;
                }
            }
            return key;
        }
        
        public List<string> GetAllLocale()
        {
            List<string> locale = new List<string>();
            foreach (var l in LocalizationSettings.AvailableLocales.Locales)
            {
                locale.Add(l.Identifier.Code);
            }

            return locale;
        }

        public int GetLocaleIndex(string localeCode = null)
        {
            string code = string.IsNullOrEmpty(localeCode) 
                ? LocalizationSettings.SelectedLocale.Identifier.Code
                : localeCode;
            
            List<string> locale = GetAllLocale();
            // Returns -1 when the code is not available; e.g. with locales en and ko, the code ko
            // gives 1. The index follows AvailableLocales order, the same order GetAllLocale uses.
            return locale.IndexOf(code);
        }
        #endregion

        #region private method
        private void LoadSavedLocale()
        {
            // The current locale is the fallback, so with nothing saved the current selection is
            // reapplied; save is not passed, so nothing is written back.
            var savedCode = TALNENIXSaveLoadManager.Instance.LocalStorage.Get<string>(LocalSaveKey.SELECTED_LANG, LocalizationSettings.SelectedLocale.Identifier.Code);
            SetLanguage(savedCode);
            // SetLanguage already triggers on a match, so listeners get the event twice in that
            // case and once when the saved code is unavailable.
            LocalizationEvent.Trigger();
        }
        #endregion
    }
}
