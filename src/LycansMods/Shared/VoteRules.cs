using System.Collections.Generic;

namespace LycansMods.Shared
{
    /// <summary>Ce qu'un mod « vote » voit sur la clôture d'un vote de mort.</summary>
    public sealed class VoteContext
    {
        private readonly IDictionary<string, object> _data;

        internal VoteContext(IDictionary<string, object> data)
        {
            _data = data;
        }

        /// <summary>
        /// Keys are player ids; a voter missing from the map counts with weight 1.
        /// </summary>
        private Dictionary<int, int> Weights { get { return (Dictionary<int, int>)_data["weights"]; } }

        /// <summary>Poids d'un vote — 1 par défaut.</summary>
        public int GetWeight(PlayerController voter)
        {
            int weight;
            // Only the stored entry is read; nothing is written for voters left at the default.
            return Weights.TryGetValue(voter.Ref.PlayerId, out weight) ? weight : 1;
        }

        public void SetWeight(PlayerController voter, int weight)
        {
            Weights[voter.Ref.PlayerId] = weight;
        }

        /// <summary>Le joueur éliminé si le vote le tue (null si personne).</summary>
        public PlayerController Eliminated
        {
            get
            {
                object value;
                // A missing key gives null; a present value of another type throws on the cast.
                return _data.TryGetValue("eliminated", out value) ? (PlayerController)value : null;
            }
        }

        /// <summary>Vrai pour supprimer le dénouement du vote.</summary>
        public bool Cancel
        {
            get { return HookPipeline.IsCancelled(_data); }
            // Stored through Box so the same true/false objects are used that IsCancelled checks.
            set { _data["cancel"] = HookPipeline.Box(value); }
        }
    }

    /// <summary>Registre des hooks de clôture de vote.</summary>
    public static class VoteRules
    {
        public const string Method = "GameManager.EndVote";

        /// <summary>Palier avant.</summary>
        public static void Before(int priority, string owner, System.Action<VoteContext> step)
        {
            HookPipeline.Register(Method, priority, owner, HookPhase.Before, data => step(new VoteContext(data)));
        }

        /// <summary>Palier après.</summary>
        public static void After(int priority, string owner, System.Action<VoteContext> step)
        {
            HookPipeline.Register(Method, priority, owner, HookPhase.After, data => step(new VoteContext(data)));
        }

        /// <summary>
        /// Each call gives a fresh weight map, so weights never carry over from one vote to the
        /// next.
        /// </summary>
        public static IDictionary<string, object> NewData()
        {
            return new Dictionary<string, object>
            {
                ["weights"] = new Dictionary<int, int>(),
                ["cancel"] = HookPipeline.False,
            };
        }
    }
}
