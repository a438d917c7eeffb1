/*
 * Lets a Hunter walk while aiming, slowed by a configurable percentage, when the mod is enabled.
 * Awake binds the two config entries, exposes them in the shared config panel, then hooks a
 * can-move decision and a movement-speed step. Both hooks read _enabled and _speedDebuff on every
 * call, so panel edits take effect at once without re-registering.
 */
using BepInEx;
using BepInEx.Configuration;
using LycansMods.Shared;
using System;

namespace LycansMod.CanMoveWhileAiming
{
    [BepInPlugin(Guid, Name, Version)]
    public class Plugin : BaseUnityPlugin
    {
        public const string Guid = "lycans.canmove-aiming";
        public const string Name = "Lycans Hunter Can Move While Aiming";
        public const string Version = "1.0.1";
        public const string Status = "stable";
        private const int MovementPriority = 120;
        private const int CanMovePriority = 120;

        private ConfigEntry<bool> _enabled;
        private ConfigEntry<int> _speedDebuff;

        private void Awake()
        {
            Log.Use(Logger);
            // Returning here leaves both config entries unbound, which is harmless only because
            // the hooks that read them are registered further down.
            if (!DevMode.Guard(this, Name, Status))
                return;
            _enabled = Config.Bind("Général", "Active", false, "Désactivé par défaut, comme dans l'ancien modpack.");
            _speedDebuff = Config.Bind("Général", "DebuffVitessePourcent", 30,
                new ConfigDescription("Réduction de vitesse (%) pendant que le Hunter vise.",
                    new AcceptableValueRange<int>(0, 100)));

            ModRegistry.Register(Guid, "canmove:aiming");
            ModConfigRegistry.RegisterMod(Name, () => _enabled.Value, value => _enabled.Value = value)
                .Chapter("rules", "Le chasseur peut se déplacer en visant, plus lentement.")
                .Wiki(
                    "<b>Règle</b> · <b>Difficulté :</b> moyenne\nLe <b>chasseur peut marcher en visant</b>, avec une vitesse réduite (réglable). La précision ne change pas.",
                    null)
                .AddInt("Débuff de vitesse (%)", () => _speedDebuff.Value, value => _speedDebuff.Value = value, 0, 100);
            ModConfigPanel.EnsureInstalled();

            CanMoveRules.Decide(CanMovePriority, Name, OnCanMove);
            MovementRules.Before(MovementPriority, Name, ctx => ctx.Speed *= GetMultiplier(ctx.Player));

            Logger.LogInfo($"{Name} {Version} chargé.");
        }

        private static bool IsHunterAiming(PlayerController self)
        {
            return self.Role == PlayerController.PlayerRole.Hunter && self.IsAiming;
        }

        private CanMoveDecision OnCanMove(PlayerController self)
        {
            // NoOpinion, not Deny, so other mods' rules still decide for everyone else.
            if (!_enabled.Value || !IsHunterAiming(self))
                return CanMoveDecision.NoOpinion;
            return CanMoveDecision.Allow;
        }

        private float GetMultiplier(PlayerController player)
        {
            // With the default 30, the multiplier is 1 - 30/100 = 0.7. The 0 to 100 range keeps it
            // between 1 (no slowdown) and 0 (standing still).
            if (_enabled.Value && IsHunterAiming(player))
                return 1f - _speedDebuff.Value / 100f;
            return 1f;
        }
    }

    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "LycansMod.CanMoveWhileAiming";
        public const string PLUGIN_NAME = "LycansMod.CanMoveWhileAiming";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
