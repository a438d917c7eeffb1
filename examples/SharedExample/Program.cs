// The shared classes as a library: what a mod registers and what the game's side runs, each result printed
// beside its input.
using System;
using System.Collections.Generic;
using LycansMods.Shared;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public static class Program
{
    public static void Main()
    {
        // French is selected first, so Spawned builds the fr UI Text table and the loop reads that
        // table.
        LocalizationSettings.SelectedLocale = new Locale("fr");
        Translations.Add("exemple.salut", "Bonjour", "Hello");
        new GameManager().Spawned();
        // As the test shows, auto follows the fr locale and gives Bonjour, while de falls back to
        // the English text, Hello.
        foreach (string choice in new[] { "auto", "en", "de" })
        {
            Translations.SetLanguage(choice);
            // Reading the entry straight from the table shows that SetLanguage rewrote the stored
            // text, not only what Get returns.
            string entry = LocalizationSettings.StringDatabase.GetTable("UI Text").GetEntry("exemple.salut").Value;
            Console.WriteLine($"Bonjour/Hello, locale fr, langue {choice} : « {entry} », Get « {Translations.Get("exemple.salut")} »");
        }

        VictoryRules.Decide(10, "village", v => v.WolvesAlive == 0 ? VictoryDecision.Village : VictoryDecision.NoOpinion);
        VictoryRules.Decide(20, "loups", v => v.WolvesAlive >= v.OthersAlive ? VictoryDecision.Wolves : VictoryDecision.NoOpinion);
        // Priority 10 runs first and the first opinion wins: 0 against 3 gives Village, 2 against
        // 2 gives Wolves, and 1 against 3 gives NoOpinion.
        foreach (int[] alive in new[] { new[] { 0, 3 }, new[] { 2, 2 }, new[] { 1, 3 } })
            Console.WriteLine($"loups {alive[0]}, autres {alive[1]} : {(VictoryDecision)VictoryRules.Run(false, alive[0], alive[1])}");

        var mayor = new PlayerController(1);
        var other = new PlayerController(2);
        VoteRules.Before(10, "maire", v => v.SetWeight(mayor, 2));
        VoteRules.Before(20, "veto", v => v.Cancel = v.Eliminated == other);
        VoteRules.After(10, "annonce", v => Console.WriteLine(
            $"poids {v.GetWeight(mayor)} et {v.GetWeight(other)}, éliminé : {v.Eliminated.Ref.PlayerId}, annulé : {v.Cancel}"));
        foreach (PlayerController eliminated in new[] { mayor, other })
        {
            Console.Write($"vote contre {eliminated.Ref.PlayerId} (1 pèse 2, veto contre 2) : ");
            // Only the eliminated player is filled in. Both phases run on this same dictionary, so
            // the announcement sees the mayor at 2, the other at 1, and Cancel False, then True.
            IDictionary<string, object> data = VoteRules.NewData();
            data["eliminated"] = eliminated;
            HookPipeline.RunBefore(VoteRules.Method, data);
            HookPipeline.RunAfter(VoteRules.Method, data);
        }
    }
}
