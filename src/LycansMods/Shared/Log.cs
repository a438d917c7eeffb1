using BepInEx.Logging;

namespace LycansMods.Shared
{
    /// <summary>Le journal du mod qui contient cette copie du code partagé.</summary>
    public static class Log
    {
        private static ManualLogSource _source;

        public static void Use(ManualLogSource source) { _source = source; }

        public static void Warning(string message) { _source?.LogWarning(message); }
    }
}
