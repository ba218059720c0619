/*
 * Typed event whose payload is the language name that LocalizationManager sends after a successful
 * language change.
 */
using UnityEngine;

namespace Welnoria.Events
{
    public class LocalizationEvents : WelnoriaGenericEvent<LocalizationEventData>
    {

    }

    public class LocalizationEventData
    {
        public string currentLanguage;

        public LocalizationEventData(string _newLanguage)
        {
            currentLanguage = _newLanguage;
        }
    }
}
