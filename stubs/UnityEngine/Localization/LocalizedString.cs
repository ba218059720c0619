// Stand-in for Unity Localization's LocalizedString and LocalizeStringEvent: a string-table reference
// (table and entry). With no string tables here, the localized string is the entry's key, or the
// string a test or the host has put in the string database for that table and key
// (LocalizationSettings.StringDatabase). Arguments fill "{0}"-style placeholders.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public partial struct TableReference
    {
        public string TableCollectionName;
        public static implicit operator TableReference(string tableCollectionName) => new TableReference { TableCollectionName = tableCollectionName };
        public override string ToString() => TableCollectionName;
    }

    [Serializable]
    public partial struct TableEntryReference
    {
        public string Key;
        public long KeyId;
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { Key = key };
        public static implicit operator TableEntryReference(long keyId) => new TableEntryReference { KeyId = keyId };
        public override string ToString() => Key ?? KeyId.ToString();
    }
}

namespace UnityEngine.Localization
{
    using UnityEngine.Localization.Tables;

    [Serializable]
    public partial class LocalizedString
    {
        [SerializeField] TableReference m_TableReference;
        [SerializeField] TableEntryReference m_TableEntryReference;

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        public TableReference TableReference
        {
            get => m_TableReference;
            set => m_TableReference = value;
        }

        public TableEntryReference TableEntryReference
        {
            get => m_TableEntryReference;
            set => m_TableEntryReference = value;
        }

        public IList<object> Arguments { get; set; }

        /// <summary>
        /// Only when table and entry are both unset is the string empty here; Unity counts it empty
        /// when either one is unset.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(m_TableReference.TableCollectionName) && string.IsNullOrEmpty(m_TableEntryReference.Key) && m_TableEntryReference.KeyId == 0;

        public void SetReference(TableReference table, TableEntryReference entry)
        {
            m_TableReference = table;
            m_TableEntryReference = entry;
        }

        public string GetLocalizedString() => GetLocalizedString(Arguments == null ? null : new List<object>(Arguments).ToArray());

        public string GetLocalizedString(params object[] arguments)
        {
            string s = LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference);
            if (arguments != null && arguments.Length > 0)
            {
                // A string that does not fit string.Format comes back unformatted; Unity uses
                // Smart Format for entries that enable it, so named placeholders are filled there
                // but not here.
                try { s = string.Format(s, arguments); }
                catch (FormatException) { }
            }
            return s;
        }

        public override string ToString() => $"{m_TableReference}/{m_TableEntryReference}";
    }
}

namespace UnityEngine.Localization.Settings
{
    using UnityEngine.Localization.Tables;

    public partial class LocalizedStringDatabase
    {
        readonly Dictionary<(string, string), string> entries = new Dictionary<(string, string), string>();

        /// <summary>Stand-in only: puts a translated string into a table.</summary>
        public void SetEntry(string table, string key, string value) => entries[(table ?? string.Empty, key)] = value;

        public void Clear() => entries.Clear();

        public string GetLocalizedString(TableReference table, TableEntryReference entry)
        {
            string key = entry.Key ?? entry.KeyId.ToString();
            // A missing entry gives back its key here; Unity by default gives a
            // missing-translation message instead.
            return TryGetEntry(table.TableCollectionName, key, out var s) ? s : key;
        }

        public string GetLocalizedString(TableEntryReference entry) => GetLocalizedString(default(TableReference), entry);
    }

    public partial class LocalizationSettings
    {
        static LocalizedStringDatabase stringDatabase;

        static LocalizationSettings() => UnityEngine.StandIn.Engine.OnReset += () =>
        {
            stringDatabase?.Clear();
            availableLocales.Locales.Clear();
            selectedLocale = null;
        };

        public static LocalizedStringDatabase StringDatabase => stringDatabase ??= new LocalizedStringDatabase();
    }
}

namespace UnityEngine.Localization.Components
{
    public partial class LocalizeStringEvent : MonoBehaviour
    {
        [Serializable]
        public partial class UnityEventString : UnityEvent<string> { }

        [SerializeField] LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] UnityEventString m_UpdateString = new UnityEventString();

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set
            {
                m_StringReference = value;
                RefreshString();
            }
        }

        public UnityEventString OnUpdateString
        {
            get => m_UpdateString;
            set => m_UpdateString = value;
        }

        public void RefreshString()
        {
            if (m_StringReference == null || m_StringReference.IsEmpty) return;
            m_UpdateString.Invoke(m_StringReference.GetLocalizedString());
        }

        public void SetEntry(string entryName)
        {
            m_StringReference.TableEntryReference = entryName;
            RefreshString();
        }

        public void SetTable(string tableName)
        {
            m_StringReference.TableReference = tableName;
            RefreshString();
        }

        protected virtual void OnEnable() => RefreshString();
    }
}
