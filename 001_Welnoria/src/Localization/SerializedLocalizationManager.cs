/*
 * Saved state of LocalizationManager: the current language name and the system-language flag.
 */
using UnityEngine;

namespace Welnoria.Localization
{
    public class SerializedLocalizationManager : SerializableDataObject
    {
        public string currentLanguage;
        public bool useSystemLanguage;
    }
}
