// Stand-in for the host: BepInEx's part (loads the plugins) and the game's (one game, one local player),
// driven by commands on standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        foreach (string file in Directory.GetFiles(args.Length > 0 ? args[0] : AppContext.BaseDirectory, "*.dll"))
        {
            // Every non-abstract BaseUnityPlugin subclass in every dll gets a GameObject, even
            // without the BepInPlugin attribute that BepInEx's chainloader requires.
            foreach (Type type in Assembly.LoadFrom(file).GetTypes().Where(t => t.IsSubclassOf(typeof(BaseUnityPlugin)) && !t.IsAbstract))
                new GameObject(type.Name).AddComponent(type);
        }
        new GameManager().Spawned();
        var player = new PlayerController(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = string.Join(" ", words.Skip(1));
            float start = player.Position;
            if (line.StartsWith("role ") && Enum.TryParse(rest, out PlayerController.PlayerRole role))
                player.Role = role;
            else if (line == "aim" || line == "aim off")
                player.IsAiming = line == "aim";
            else if (line == "walk")
                player.Tick();
            else if (line.StartsWith("frame") && Enum.TryParse(rest == "" ? "None" : rest, out KeyCode key))
                Engine.Frame(key);
            else if (line.StartsWith("click "))
                Engine.Click(rest);
            else if (line.StartsWith("slide ") && words.Length > 2 && float.TryParse(words.Last(), out float value))
                Engine.Slide(string.Join(" ", words.Skip(1).SkipLast(1)), value);
            else
            {
                Console.WriteLine("role <PlayerRole> | aim [off] | walk | frame [KeyCode] | click <texte> | slide <libellé> <valeur>");
                continue;
            }
            Console.WriteLine($"> {player.Role}, vise : {player.IsAiming}, a avancé de {player.Position - start} (marche : {PlayerController.WalkSpeed})");
        }
    }
}
