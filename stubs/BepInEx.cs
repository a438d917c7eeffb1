// Stand-in for BepInEx, the mod loader: only the members that the plugins call.
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Only the name is kept. The guid and version are dropped, while BepInEx's attribute also
        /// exposes GUID and Version.
        /// </summary>
        public BepInPlugin(string guid, string name, string version) { Name = name; }

        public string Name { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = new ManualLogSource(info?.Name ?? GetType().Name);
        }

        protected ManualLogSource Logger { get; }

        public ConfigFile Config { get; } = new ConfigFile();
    }
}

namespace BepInEx.Configuration
{
    /// <summary>Gardé en mémoire ; une clé déjà liée rend la même entrée.</summary>
    public class ConfigFile
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            return Bind(section, key, defaultValue, new ConfigDescription(description));
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription description)
        {
            if (!_entries.TryGetValue(section + "/" + key, out object entry))
                _entries[section + "/" + key] = entry = new ConfigEntry<T> { Value = defaultValue };
            return (ConfigEntry<T>)entry;
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, object acceptableValues = null) { }
    }

    public class AcceptableValueRange<T>
    {
        /// <summary>
        /// The bounds are discarded, so values are never clamped, unlike BepInEx, where an entry
        /// clamps to its AcceptableValueRange.
        /// </summary>
        public AcceptableValueRange(T minValue, T maxValue) { }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string _sourceName;

        public ManualLogSource(string sourceName) { _sourceName = sourceName; }

        public void LogInfo(object data) { Console.WriteLine($"[Info: {_sourceName}] {data}"); }

        public void LogWarning(object data) { Console.WriteLine($"[Warning: {_sourceName}] {data}"); }
    }
}
