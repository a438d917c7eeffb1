/*
 * Lets mods change a player's speed before the player moves. The first Before call attaches one
 * hook on PlayerController.Move, and every call adds a Before step under that method name. The
 * hook puts the player and the requested speed into a dictionary and runs the steps. It then
 * always calls the game's Move with whatever speed is left there. MovementContext reads and writes
 * that same dictionary, so a step's Speed assignment is what later steps and the game see.
 */
using System;
using System.Collections.Generic;

namespace LycansMods.Shared
{
    /// <summary>Ce qu'un mod « déplacement » voit avant que le joueur bouge.</summary>
    public sealed class MovementContext
    {
        private readonly IDictionary<string, object> _data;

        internal MovementContext(IDictionary<string, object> data) { _data = data; }

        public PlayerController Player { get { return (PlayerController)_data["player"]; } }

        public float Speed
        {
            get { return (float)_data["speed"]; }
            set { _data["speed"] = value; }
        }
    }

    /// <summary>Registre des paliers de déplacement, au-dessus de <c>PlayerController.Move</c>.</summary>
    public static class MovementRules
    {
        public const string Method = "PlayerController.Move";

        public static void Before(int priority, string owner, Action<MovementContext> step)
        {
            if (ModRegistry.FirstTime("lycans.mods.movement.installed"))
                On.PlayerController.Move += (orig, self, speed) =>
                {
                    var data = new Dictionary<string, object> { ["player"] = self, ["speed"] = speed, ["cancel"] = HookPipeline.False };
                    HookPipeline.RunBefore(Method, data);
                    orig(self, (float)data["speed"]);
                };
            HookPipeline.Register(Method, priority, owner, HookPhase.Before, data => step(new MovementContext(data)));
        }
    }
}
