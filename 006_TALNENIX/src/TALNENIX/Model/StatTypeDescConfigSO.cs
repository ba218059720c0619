/*
 * Asset mapping each stat type to its localized description; GetStatDesc indexes the dictionary
 * directly with no fallback.
 */
using TALNENIX.Common;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    public class StatTypeDescConfigSO : ScriptableObject
    {
        [SerializeField] private SerializableDictionary<StatTypes, LocalizedString> dictionary = new();
        
        public LocalizedString GetStatDesc(StatTypes statType) => dictionary[statType];
    }
}
