// Stand-in for Unity's Localization package: the selected locale and the string tables that the game builds.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    public class Locale
    {
        public Locale(string code) { Identifier = new LocaleIdentifier { Code = code }; }

        public LocaleIdentifier Identifier { get; }
    }

    public struct LocaleIdentifier
    {
        public string Code { get; set; }
    }
}

namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }

        public static implicit operator TableReference(string name)
        {
            return new TableReference { TableCollectionName = name };
        }
    }

    public class StringTableEntry
    {
        public string Value { get; set; }
    }

    public class StringTable
    {
        private readonly Dictionary<string, StringTableEntry> _entries = new Dictionary<string, StringTableEntry>();

        /// <summary>null pour une clé absente.</summary>
        public StringTableEntry GetEntry(string key)
        {
            return _entries.TryGetValue(key, out StringTableEntry entry) ? entry : null;
        }

        public void AddEntry(string key, string localized) { _entries[key] = new StringTableEntry { Value = localized }; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        private readonly Dictionary<string, StringTable> _tables = new Dictionary<string, StringTable>();

        /// <summary>Locale null : la locale choisie. null tant que le jeu n'a pas construit la table.</summary>
        public StringTable GetTable(TableReference tableReference, Locale locale = null)
        {
            _tables.TryGetValue(Id(tableReference, locale), out StringTable table);
            return table;
        }

        /// <summary>Ce que fait le jeu : la table de la locale choisie, si elle manque.</summary>
        internal void Build(TableReference tableReference)
        {
            if (GetTable(tableReference) == null)
                _tables[Id(tableReference, null)] = new StringTable();
        }

        private static string Id(TableReference tableReference, Locale locale)
        {
            Locale chosen = locale ?? LocalizationSettings.SelectedLocale;
            return tableReference.TableCollectionName + "/" + chosen.Identifier.Code;
        }
    }

    public static class LocalizationSettings
    {
        /// <summary>
        /// Starts as English until assigned, whereas Unity picks the first locale through its
        /// startup locale selectors.
        /// </summary>
        private static Locale _selectedLocale = new Locale("en");

        public static event Action<Locale> SelectedLocaleChanged;

        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();

        public static Locale SelectedLocale
        {
            get { return _selectedLocale; }
            set
            {
                _selectedLocale = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }
    }
}
