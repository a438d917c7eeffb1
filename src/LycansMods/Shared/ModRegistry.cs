using System;
using System.Collections.Generic;

namespace LycansMods.Shared
{
    /// <summary>Qui fournit quoi, pour tous les mods du processus.</summary>
    public static class ModRegistry
    {
        private const string FeaturesKey = "lycans.mods.registry.features";

        /// <summary>Un second mod qui fournit la même fonction est signalé.</summary>
        public static void Register(string guid, string feature)
        {
            var features = Table<Dictionary<string, string>>(FeaturesKey);
            if (features.TryGetValue(feature, out string other) && other != guid)
                Log.Warning($"[ModRegistry] « {feature} » est fourni par {other} et par {guid}.");
            else
                features[feature] = guid;
        }

        /// <summary>An AppDomain table shared by all mods: BCL types only, each mod has its own copy of these classes.</summary>
        internal static T Table<T>(string key) where T : class, new()
        {
            if (AppDomain.CurrentDomain.GetData(key) is T table)
                return table;
            table = new T();
            AppDomain.CurrentDomain.SetData(key, table);
            return table;
        }

        /// <summary>True once in the process: what joins the game is joined once.</summary>
        internal static bool FirstTime(string key)
        {
            if (AppDomain.CurrentDomain.GetData(key) != null)
                return false;
            AppDomain.CurrentDomain.SetData(key, true);
            return true;
        }
    }
}
