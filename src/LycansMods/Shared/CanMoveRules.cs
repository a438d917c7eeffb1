/*
 * Lets mods decide whether a player can move. The first Decide call attaches one hook on
 * PlayerController.CanMove, and every call adds a Before step under that method name. The hook
 * starts a fresh dictionary with the player and NoOpinion, then runs the steps. It returns the
 * game's own answer only if no step stored a decision.
 */
using System;
using System.Collections.Generic;

namespace LycansMods.Shared
{
    /// <summary>Registre des décisions « peut bouger », au-dessus de <c>PlayerController.CanMove</c>.</summary>
    public static class CanMoveRules
    {
        public const string Method = "PlayerController.CanMove";
        private const string DecisionKey = "decision";

        /// <summary>Le premier palier qui a un avis décide ; aucun avis : le jeu tranche.</summary>
        public static void Decide(int priority, string owner, Func<PlayerController, CanMoveDecision> step)
        {
            if (ModRegistry.FirstTime("lycans.mods.canmove.installed"))
                On.PlayerController.CanMove += (orig, self) =>
                {
                    var data = new Dictionary<string, object> { ["player"] = self, [DecisionKey] = (int)CanMoveDecision.NoOpinion, ["cancel"] = HookPipeline.False };
                    HookPipeline.RunBefore(Method, data);
                    int decision = (int)data[DecisionKey];
                    // Any stored value other than Allow gives false.
                    return decision == (int)CanMoveDecision.NoOpinion ? orig(self) : decision == (int)CanMoveDecision.Allow;
                };
            HookPipeline.Register(Method, priority, owner, HookPhase.Before, data =>
            {
                CanMoveDecision decision = step((PlayerController)data["player"]);
                if (decision == CanMoveDecision.NoOpinion)
                    return;
                data[DecisionKey] = (int)decision;
                data["cancel"] = HookPipeline.True;
            });
        }
    }
}
