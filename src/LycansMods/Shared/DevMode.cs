using BepInEx;

namespace LycansMods.Shared
{
    /// <summary>Un mod qui n'est pas « stable » ne se charge qu'en mode dev.</summary>
    public static class DevMode
    {
        public static bool Guard(BaseUnityPlugin plugin, string name, string status)
        {
            // Each plugin has its own entry, off by default.
            if (status == "stable" || plugin.Config.Bind("Dev", "ModeDev", false, "Charge ce mod même s'il n'est pas stable.").Value)
                return true;
            Log.Warning($"{name} est « {status} » : pas chargé hors du mode dev.");
            return false;
        }
    }
}
