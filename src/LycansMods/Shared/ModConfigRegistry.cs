using System;
using System.Collections.Generic;

namespace LycansMods.Shared
{
    /// <summary>L'entrée d'un mod dans le panneau de configuration.</summary>
    public sealed class ModConfigEntry
    {
        private readonly IDictionary<string, object> _data;

        internal ModConfigEntry(IDictionary<string, object> data) { _data = data; }

        public ModConfigEntry Chapter(string id, string text)
        {
            _data["chapter"] = text;
            return this;
        }

        /// <summary>Montré dans la langue du joueur ; sans anglais, en français.</summary>
        public ModConfigEntry Wiki(string fr, string en)
        {
            _data["wiki"] = new[] { fr, en };
            return this;
        }

        public ModConfigEntry AddInt(string label, Func<int> get, Action<int> set, int min, int max)
        {
            ((List<object[]>)_data["fields"]).Add(new object[] { (int)ModConfigFieldType.Int, label, get, set, min, max });
            return this;
        }
    }

    /// <summary>Les mods du panneau, pour tous les mods du processus.</summary>
    public static class ModConfigRegistry
    {
        /// <summary>BCL values, so the one panel reads every mod's; a field is { type, label, get, set, min, max }.</summary>
        internal static List<IDictionary<string, object>> Mods
        {
            get { return ModRegistry.Table<List<IDictionary<string, object>>>("lycans.mods.config.mods"); }
        }

        public static ModConfigEntry RegisterMod(string name, Func<bool> isEnabled, Action<bool> setEnabled)
        {
            var mod = new Dictionary<string, object>
            {
                ["name"] = name,
                ["get"] = isEnabled,
                ["set"] = setEnabled,
                ["fields"] = new List<object[]>(),
            };
            Mods.Add(mod);
            return new ModConfigEntry(mod);
        }
    }
}
