/*
 * Drives the shared classes and the CanMoveWhileAiming plugin through the stubbed game. It covers
 * the config panel changing a speed rule, translations written into the UI Text table,
 * first-opinion victory steps, vote weights and cancel, pipeline order and failures, and the
 * dev-mode guard. Output swaps the console writer for one action and returns what was written,
 * which is how log lines from the stub's ManualLogSource are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using BepInEx.Logging;
using LycansMod.CanMoveWhileAiming;
using LycansMods.Shared;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using Xunit;

// The shared classes keep their state for the whole process, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class JobTests
    {
        // Warnings go to the log of the last mod that called Use.
        public JobTests() { Log.Use(new ManualLogSource("Tests")); }

        private class UnstablePlugin : BaseUnityPlugin { }

        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            action();
            Console.SetOut(console);
            return writer.ToString();
        }

        [Fact]
        public void AimingHunterWalksSlowerOnceThePanelTurnsTheRuleOn()
        {
            Plugin plugin = null;
            string log = Output(() => plugin = new GameObject("BepInEx").AddComponent<Plugin>());
            Assert.Contains("Lycans Hunter Can Move While Aiming 1.0.1 chargé.", log);
            // The stub's Bind returns the entry the plugin already bound, so the plugin's default
            // of 30 comes back even though 0 is passed here.
            Assert.Equal(30, plugin.Config.Bind("Général", "DebuffVitessePourcent", 0, "").Value);
            var hunter = new PlayerController(1) { Role = PlayerController.PlayerRole.Hunter, IsAiming = true };
            var villager = new PlayerController(2) { IsAiming = true };
            // The rule starts off, so an aiming hunter does not move at all.
            hunter.Tick();
            Assert.Equal(0f, hunter.Position);

            // F8 opens the panel. The click toggles the mod named after the plugin on, and the
            // slide sets the speed-debuff field to 50.
            Engine.Frame(ModConfigPanel.Key);
            Engine.Click(Plugin.Name);
            Engine.Slide("Débuff de vitesse (%)", 50);
            Engine.Frame();
            hunter.Tick();
            villager.Tick();
            // Worked numbers: the hunter moves 2.5 while aiming and 5 more once not aiming, so a
            // 50 percent debuff halves a step of 5. The aiming villager still stays at 0.
            Assert.Equal(2.5f, hunter.Position);
            Assert.Equal(0f, villager.Position);
            hunter.IsAiming = false;
            hunter.Tick();
            Assert.Equal(7.5f, hunter.Position);
        }

        [Fact]
        public void TranslationsFillTheUiTextTableWithFallbacks()
        {
            LocalizationSettings.SelectedLocale = new Locale("fr");
            Translations.SetLanguage("auto");
            Translations.Add("test.hello", "Bonjour", "Hello");
            new GameManager().Spawned();
            StringTable french = LocalizationSettings.StringDatabase.GetTable("UI Text");
            Assert.Equal("Bonjour", french.GetEntry("test.hello").Value);
            // SetLanguage rewrites the entry in the table already fetched. With de having no text
            // of its own, the English one is used there and by Get.
            Translations.SetLanguage("de");
            Assert.Equal("Hello", french.GetEntry("test.hello").Value);
            Assert.Equal("Hello", Translations.Get("test.hello"));

            // A key added while another locale is selected reaches this table on the locale change.
            Translations.SetLanguage("auto");
            LocalizationSettings.SelectedLocale = new Locale("en");
            // Spawned under en builds a separate table, since tables are keyed by collection name
            // and locale code. The new key therefore misses the fr table until fr is selected
            // again.
            new GameManager().Spawned();
            Translations.Add("test.bye", "Au revoir", "Bye");
            Assert.Null(french.GetEntry("test.bye"));
            LocalizationSettings.SelectedLocale = new Locale("fr");
            Assert.Equal("Au revoir", french.GetEntry("test.bye").Value);
        }

        [Fact]
        public void VictoryFirstStepWithAnOpinionDecides()
        {
            VictoryRules.Decide(10, "village", v => v.WolvesAlive == 0 ? VictoryDecision.Village : VictoryDecision.NoOpinion);
            VictoryRules.Decide(20, "loups", v => v.WolvesAlive >= v.OthersAlive ? VictoryDecision.Wolves : VictoryDecision.NoOpinion);
            // 0 against 0 satisfies both steps, so getting Village shows that priority 10 wins
            // over 20. With 1 against 3 neither step has an opinion.
            Assert.Equal((int)VictoryDecision.Village, VictoryRules.Run(false, 0, 0));
            Assert.Equal((int)VictoryDecision.Wolves, VictoryRules.Run(false, 2, 2));
            Assert.Equal((int)VictoryDecision.NoOpinion, VictoryRules.Run(false, 1, 3));
        }

        [Fact]
        public void VoteStepsSeeWeightsTheEliminatedAndCancel()
        {
            var mayor = new PlayerController(7);
            var other = new PlayerController(8);
            var seen = new List<string>();
            VoteRules.Before(10, "maire", v => v.SetWeight(mayor, 2));
            VoteRules.Before(20, "veto", v => v.Cancel = v.Eliminated == other);
            VoteRules.After(10, "annonce", v =>
                seen.Add($"{v.GetWeight(mayor)} {v.GetWeight(other)} {v.Eliminated?.Ref.PlayerId} {v.Cancel}"));
            foreach (PlayerController eliminated in new[] { mayor, other })
            {
                IDictionary<string, object> data = VoteRules.NewData();
                data["eliminated"] = eliminated;
                HookPipeline.RunBefore(VoteRules.Method, data);
                HookPipeline.RunAfter(VoteRules.Method, data);
            }
            // The mayor weighs 2 and the other 1 in both votes. Cancel is True only when player 8
            // is eliminated, and the After step still runs then.
            Assert.Equal(new[] { "2 1 7 False", "2 1 8 True" }, seen);
        }

        [Fact]
        public void PipelineRunsByPriorityAndSkipsAThrowingStep()
        {
            var order = new List<string>();
            // Step a, priority 10, runs first though added second. Steps b and c share 20 and keep
            // their registration order.
            HookPipeline.Register("Test.Order", 20, "b", HookPhase.Before, data => order.Add("b"));
            HookPipeline.Register("Test.Order", 10, "a", HookPhase.Before, data =>
            {
                order.Add("a");
                throw new InvalidOperationException("panne");
            });
            HookPipeline.Register("Test.Order", 20, "c", HookPhase.Before, data => order.Add("c"));
            HookPipeline.Register("Test.Order", 0, "after", HookPhase.After, data => order.Add("after"));
            var run = new Dictionary<string, object>();
            // The throwing step is logged with its owner, method and message, and the steps after
            // it still run.
            string log = Output(() => HookPipeline.RunBefore("Test.Order", run));
            HookPipeline.RunAfter("Test.Order", run);
            Assert.Equal(new[] { "a", "b", "c", "after" }, order);
            Assert.Contains("a a échoué sur Test.Order : panne", log);
        }

        [Fact]
        public void DevModeLoadsAnUnstableModOnlyInDevMode()
        {
            var plugin = new GameObject("dev").AddComponent<UnstablePlugin>();
            // Without ModeDev the guard refuses the beta mod and logs why. Binding ModeDev returns
            // the plugin's own entry, so setting it to true lets the same call pass.
            string log = Output(() => Assert.False(DevMode.Guard(plugin, "Essai", "beta")));
            Assert.Contains("Essai est « beta »", log);
            plugin.Config.Bind("Dev", "ModeDev", false, "").Value = true;
            Assert.True(DevMode.Guard(plugin, "Essai", "beta"));
        }
    }
}
