// Stand-in for the rest of Unity Localization that the game calls: locales and the selected locale,
// the initialization operation (done at once), string tables (LocalizedStringTable, StringTable,
// StringTableEntry) read from LocalizationSettings.StringDatabase, and a localized string's local
// variables (SmartFormat persistent variables such as IntVariable), which hold their values.
// After each engine reset one locale, English ("en"), is available and selected.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization
{
    [Serializable]
    public partial struct LocaleIdentifier
    {
        [SerializeField] string m_Code;

        public LocaleIdentifier(string code) => m_Code = code;

        public string Code => m_Code;

        public override string ToString() => m_Code;
    }

    public partial class Locale : ScriptableObject
    {
        [SerializeField] LocaleIdentifier m_Identifier;

        public LocaleIdentifier Identifier
        {
            get => m_Identifier;
            set => m_Identifier = value;
        }
    }

    [Serializable]
    public partial class LocalizedStringTable
    {
        [SerializeField] TableReference m_TableReference;

        public TableReference TableReference
        {
            get => m_TableReference;
            set => m_TableReference = value;
        }

        /// <summary>The table of the selected locale; null when no table is referenced.</summary>
        public StringTable GetTable() =>
            string.IsNullOrEmpty(m_TableReference.TableCollectionName) ? null : new StringTable(m_TableReference.TableCollectionName);
    }

    public partial class LocalizedString
    {
        /// <summary>The string's local variables by name ("0", "count", ...).</summary>
        [SerializeField] Dictionary<string, IVariable> m_LocalVariables = new Dictionary<string, IVariable>();

        public bool TryGetValue(string name, out IVariable value)
        {
            value = null;
            return m_LocalVariables != null && name != null && m_LocalVariables.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Localization.Tables
{
    public partial class StringTable
    {
        readonly string collection;

        internal StringTable(string collection) => this.collection = collection;

        /// <summary>The entry with this key, or null when the string database has none in this table.</summary>
        public StringTableEntry GetEntry(string key) =>
            Settings.LocalizationSettings.StringDatabase.TryGetEntry(collection, key, out var value) ? new StringTableEntry(value) : null;
    }

    public partial class StringTableEntry
    {
        readonly string value;

        internal StringTableEntry(string value) => this.value = value;

        public string GetLocalizedString() => value;
    }
}

namespace UnityEngine.Localization.Settings
{
    public partial class LocalizedStringDatabase
    {
        internal bool TryGetEntry(string table, string key, out string value) => entries.TryGetValue((table ?? string.Empty, key), out value);
    }

    public partial class LocalizationSettings
    {
        static readonly LocalesProvider availableLocales = new LocalesProvider();
        static Locale selectedLocale;

        public static LocalesProvider AvailableLocales
        {
            get
            {
                EnsureLocales();
                return availableLocales;
            }
        }

        public static Locale SelectedLocale
        {
            get
            {
                EnsureLocales();
                return selectedLocale;
            }
            set => selectedLocale = value;
        }

        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation => default;

        static void EnsureLocales()
        {
            if (availableLocales.Locales.Count > 0 && selectedLocale != null) return;
            if (availableLocales.Locales.Count == 0)
            {
                var english = ScriptableObject.CreateInstance<Locale>();
                english.Identifier = new LocaleIdentifier("en");
                availableLocales.Locales.Add(english);
            }
            selectedLocale ??= availableLocales.Locales[0];
        }
    }

    public partial class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }
}

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public partial interface IVariable { }

    [Serializable]
    public partial class Variable<T> : IVariable
    {
        [SerializeField] T m_Value;

        public T Value
        {
            get => m_Value;
            set => m_Value = value;
        }
    }

    [Serializable]
    public partial class IntVariable : Variable<int> { }
}
