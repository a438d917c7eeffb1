using System.Collections.Generic;

namespace LycansMods.Shared
{
    /// <summary>Ce qu'un mod « victoire » voit au moment d'une décision.</summary>
    public sealed class VictoryContext
    {
        private readonly IDictionary<string, object> _data;

        /// <summary>
        /// The wrapper reads straight from the pipeline dictionary, so Run must fill every key used
        /// below.
        /// </summary>
        internal VictoryContext(IDictionary<string, object> data)
        {
            _data = data;
        }

        /// <summary>Vrai quand l'appel vient du score.</summary>
        public bool FromScore { get { return (bool)_data["fromScore"]; } }

        /// <summary>Loups vivants qui comptent.</summary>
        public int WolvesAlive { get { return (int)_data["wolves"]; } }

        /// <summary>Autres joueurs vivants qui comptent.</summary>
        public int OthersAlive { get { return (int)_data["others"]; } }

        /// <summary>Vrai pendant une phase de vote.</summary>
        public bool IsMeeting
        {
            get { return GameManager.State != null && GameManager.State.Current == GameState.EGameState.Meeting; }
        }

        public int Score { get { return GameManager.Instance.Score; } }

        public int MaxScore { get { return GameManager.Instance.MaxScore; } }
    }

    /// <summary>Registre des décisions de victoire, au-dessus de
    /// <c>CheckForEndGame</c>.</summary>
    public static class VictoryRules
    {
        public const string Method = "GameManager.CheckForEndGame";
        private const string DecisionKey = "decision";

        /// <summary>Paliers boxés une fois pour toutes — pas d'allocation à
        /// chaque passage du pipeline.</summary>
        private static readonly object[] Boxed =
        {
            0,
            1,
            2,
            3,
        };

        /// <summary>Une décision par palier ; aucune dans la cascade :
        /// le jeu tranche seul.</summary>
        public static void Decide(int priority, string owner, System.Func<VictoryContext, VictoryDecision> step)
        {
            // Before-phase hooks run by priority; setting cancel stops the cascade, so the first
            // step with an opinion decides.
            HookPipeline.Register(Method, priority, owner, HookPhase.Before, data =>
            {
                VictoryDecision decision = step(new VictoryContext(data));
                if (decision == VictoryDecision.NoOpinion)
                    return;
                // Casting the enum to int and indexing Boxed stores the decision as a boxed int,
                // which Run unboxes.
                data[DecisionKey] = Boxed[(int)decision];
                data["cancel"] = HookPipeline.True;
            });
        }

        public static int Run(bool fromScore, int wolvesAlive, int othersAlive)
        {
            var data = new Dictionary<string, object>
            {
                ["fromScore"] = fromScore,
                ["wolves"] = wolvesAlive,
                ["others"] = othersAlive,
                [DecisionKey] = Boxed[(int)VictoryDecision.NoOpinion],
                ["cancel"] = HookPipeline.False,
            };
            HookPipeline.RunBefore(Method, data);
            // The unbox needs an int in the slot; a value of another type throws here.
            return (int)data[DecisionKey];
        }
    }
}
