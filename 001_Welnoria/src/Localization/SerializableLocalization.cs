/*
 * Saved form of a Localization that keeps, for each record and in the same order, only the ISO
 * code and the string; language names and asset references are left out.
 */
using System.Collections.Generic;

namespace Welnoria.Localization
{
    public class SerializableLocalization : SerializableDataObject
    {
        [System.Serializable]
        public class LocalizedData
        {
            public string iso;
            public string localizedString = "";

            public LocalizedData(string iso, string localizedString)
            {
                this.iso = iso;
                this.localizedString = localizedString;
            }
        }

        public List<LocalizedData> localizedData = new List<LocalizedData>();

        /// <summary>
        /// Copies the records at construction, so later edits to the source Localization are not
        /// reflected.
        /// </summary>
        public SerializableLocalization(Localization localization)
        {
            for (int i = 0; i < localization.localizedData.Count; i++)
            {
                localizedData.Add(new SerializableLocalization.LocalizedData(localization.localizedData[i].iso, localization.localizedData[i].localizedString));
            }
        }
    }
}
