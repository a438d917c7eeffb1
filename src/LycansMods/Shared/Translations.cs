using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

namespace LycansMods.Shared
{
    /// <summary>Traduction partagée des mods.</summary>
    public static class Translations
    {
        /// <summary>
        /// The index of each code here is the slot it reads in every entry array, so the order must
        /// match the parameter order of Add and Text.
        /// </summary>
        public static readonly string[] Languages = { "fr", "en", "de", "es", "tr", "it" };

        public static readonly string[] LanguageNames =
            { "Français", "English", "Deutsch", "Español", "Türkçe", "Italiano" };

        /// <summary>Une entrée a 7 champs : <c>key</c> puis fr, en, de,
        /// es, tr, it (le même ordre que <see cref="Languages"/>) —
        /// un champ manquant se rabat sur l'anglais.</summary>
        public static void Add(string key, string fr, string en, string de = null,
            string es = null, string tr = null, string it = null)
        {
            // A repeated key replaces the earlier texts; the table lives in the AppDomain so every
            // mod loaded in the process shares it.
            Entries()[key] = new[] { fr, en, de, es, tr, it };
            EnsureInstalled();
            // Pushing on every Add means a key added after the table is ready shows up without
            // waiting for a language change or a new game.
            TryPush();
        }

        /// <summary>Le texte de la langue courante. Une clé inconnue revient
        /// telle quelle.</summary>
        public static string Get(string key)
        {
            return Entries().TryGetValue(key, out string[] texts) ? Pick(texts) : key;
        }

        public static string Text(string fr, string en, string de = null,
            string es = null, string tr = null, string it = null)
        {
            return Pick(new[] { fr, en, de, es, tr, it });
        }

        private static string Pick(string[] texts)
        {
            int index = Array.IndexOf(Languages, Language);
            // An unknown language or a short array yields null here and falls through to the
            // English slot.
            string text = index >= 0 && index < texts.Length ? texts[index] : null;
            if (string.IsNullOrEmpty(text))
                text = texts[1]; // pas de texte : repli sur l'anglais.
            // Last resort is the French slot; if that is also empty the result is whatever
            // texts[0] holds, possibly null.
            return string.IsNullOrEmpty(text) ? texts[0] : text;
        }

        public static bool IsFrench() { return Language == "fr"; }

        /// <summary>Le code de langue en vigueur ("fr", "en", "de",
        /// "es", "tr" ou "it") — le choix du joueur, sinon le français
        /// si le jeu est en français, sinon la langue du système,
        /// sinon l'anglais.</summary>
        public static string Language
        {
            get
            {
                string choice = Choice;
                // An explicit choice wins only if it is one of the six known codes, so "auto" or
                // any unknown value falls through to detection.
                if (Array.IndexOf(Languages, choice) >= 0)
                    return choice;
                string game = GameLocale();
                // Only French is taken from the game locale; the other languages come from the
                // system language.
                if (game.StartsWith("fr", StringComparison.OrdinalIgnoreCase))
                    return "fr";
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.German: return "de";
                    case SystemLanguage.Spanish: return "es";
                    case SystemLanguage.Turkish: return "tr";
                    case SystemLanguage.Italian: return "it";
                    default: return "en";
                }
            }
        }

        public static string Choice
        {
            get
            {
                // Read from the AppDomain rather than a static field so all mods in the process
                // see the same choice.
                return AppDomain.CurrentDomain.GetData(OverrideKey) as string ?? "auto";
            }
        }

        /// <summary>Choix du joueur. « auto » suit la langue du jeu. Le choix
        /// est transmis à l'enregistreur publié et les textes sont réécrits
        /// aussitôt.</summary>
        public static void SetLanguage(string choice)
        {
            AppDomain.CurrentDomain.SetData(OverrideKey, string.IsNullOrEmpty(choice) ? "auto" : choice);
            (AppDomain.CurrentDomain.GetData(SetterKey) as Action<string>)?.Invoke(Choice);
            TryPush();
        }

        /// <summary>Publie le choix initial de langue et l'action qui
        /// enregistre toute modification.</summary>
        public static void PublishLanguageSetting(string initial, Action<string> save)
        {
            AppDomain.CurrentDomain.SetData(SetterKey, save);
            AppDomain.CurrentDomain.SetData(OverrideKey, string.IsNullOrEmpty(initial) ? "auto" : initial);
            TryPush();
        }

        private static string GameLocale()
        {
            try
            {
                // Any failure or a missing locale gives an empty string, which never matches "fr"
                // and leads to the system language.
                return LocalizationSettings.SelectedLocale?.Identifier.Code ?? "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// These keys are shared by every mod in the process; changing one splits the shared state
        /// between mods.
        /// </summary>
        private const string EntriesKey = "lycans.mods.translations.entries6";
        private const string InstalledKey = "lycans.mods.translations.installed6";
        private const string OverrideKey = "lycans.mods.translations.language";
        private const string SetterKey = "lycans.mods.translations.languagesetter";

        /// <summary>S'abonne, une seule fois dans le processus, aux changements
        /// de langue du jeu et aux démarrages de partie : c'est là que la table
        /// « UI Text » est réécrite.</summary>
        private static void EnsureInstalled()
        {
            // The flag in the AppDomain keeps several mods that each call Add from subscribing
            // more than once.
            if (AppDomain.CurrentDomain.GetData(InstalledKey) != null)
                return;
            AppDomain.CurrentDomain.SetData(InstalledKey, true);
            LocalizationSettings.SelectedLocaleChanged += _ => TryPush();
            // The game start is hooked because the table may not exist yet when entries are added;
            // orig runs first so the game builds it.
            On.GameManager.Spawned += (orig, self) =>
            {
                orig(self);
                TryPush();
            };
        }

        /// <summary>Écrit les entrées dans la table « UI Text » de la langue
        /// choisie.</summary>
        private static void TryPush()
        {
            try
            {
                // A null locale asks for the table of the currently selected locale.
                var table = LocalizationSettings.StringDatabase.GetTable("UI Text", null);
                if (table == null)
                    return;
                foreach (var pair in Entries())
                {
                    string text = Pick(pair.Value);
                    var entry = table.GetEntry(pair.Key);
                    if (entry != null)
                        entry.Value = text;
                    else
                        table.AddEntry(pair.Key, text);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged; a later locale change or game start pushes again.
                Log.Warning("[Translations] Table « UI Text » pas encore prête : " + e.Message);
            }
        }

        private static Dictionary<string, string[]> Entries()
        {
            // The type check also replaces a value of another type stored under the same key.
            if (AppDomain.CurrentDomain.GetData(EntriesKey) is Dictionary<string, string[]> dict)
                return dict;
            dict = new Dictionary<string, string[]>();
            AppDomain.CurrentDomain.SetData(EntriesKey, dict);
            return dict;
        }
    }
}
