using System;
using System.Collections.Generic;
using Step = System.Tuple<int, string, System.Action<System.Collections.Generic.IDictionary<string, object>>>;

namespace LycansMods.Shared
{
    /// <summary>Les paliers de chaque méthode du jeu, partagés par tous les mods du processus.</summary>
    public static class HookPipeline
    {
        public static readonly object True = true;
        public static readonly object False = false;

        public static object Box(bool value) { return value ? True : False; }

        /// <summary>Compares the value, not the object: another mod's copy has its own True.</summary>
        public static bool IsCancelled(IDictionary<string, object> data)
        {
            return data.TryGetValue("cancel", out object cancel) && cancel is bool value && value;
        }

        /// <summary>Par priorité croissante ; à priorité égale, dans l'ordre d'enregistrement.</summary>
        public static void Register(string method, int priority, string owner, HookPhase phase,
            Action<IDictionary<string, object>> step)
        {
            List<Step> steps = Steps(method, phase);
            steps.Insert(steps.FindLastIndex(s => s.Item1 <= priority) + 1, Tuple.Create(priority, owner, step));
        }

        /// <summary>Un palier qui annule arrête la cascade.</summary>
        public static void RunBefore(string method, IDictionary<string, object> data) { Run(method, HookPhase.Before, data); }

        public static void RunAfter(string method, IDictionary<string, object> data) { Run(method, HookPhase.After, data); }

        private static void Run(string method, HookPhase phase, IDictionary<string, object> data)
        {
            foreach (Step step in Steps(method, phase).ToArray())
            {
                try
                {
                    step.Item3(data);
                }
                catch (Exception e)
                {
                    // One faulty mod must not stop the others.
                    Log.Warning($"[HookPipeline] {step.Item2} a échoué sur {method} : {e.Message}");
                }
                if (phase == HookPhase.Before && IsCancelled(data))
                    return;
            }
        }

        private static List<Step> Steps(string method, HookPhase phase)
        {
            var table = ModRegistry.Table<Dictionary<string, List<Step>>>("lycans.mods.pipeline.steps");
            string key = (int)phase + ":" + method;
            if (!table.TryGetValue(key, out List<Step> steps))
                table[key] = steps = new List<Step>();
            return steps;
        }
    }
}
