/*
 * Draws one in-game settings panel listing every registered mod, opened and closed with F8.
 * EnsureInstalled creates a single GameObject that survives scene loads and carries the component,
 * once per process. Update flips the open flag on each key press. While the panel is open, OnGUI
 * draws each mod's enable toggle, its optional chapter and wiki labels, and a slider for each
 * integer field. Each mod is a dictionary of getters and setters, so every change goes back
 * through the mod's own setter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LycansMods.Shared
{
    /// <summary>Le panneau de configuration en jeu : F8 l'ouvre et le ferme.</summary>
    public class ModConfigPanel : MonoBehaviour
    {
        public const KeyCode Key = KeyCode.F8;

        private bool _open;

        /// <summary>Un seul panneau dans le processus, qui liste tous les mods.</summary>
        public static void EnsureInstalled()
        {
            if (!ModRegistry.FirstTime("lycans.mods.config.panel"))
                return;
            var panel = new GameObject("LycansMods.ModConfigPanel");
            DontDestroyOnLoad(panel);
            panel.AddComponent<ModConfigPanel>();
        }

        private void Update()
        {
            if (Input.GetKeyDown(Key))
                _open = !_open;
        }

        private void OnGUI()
        {
            if (!_open)
                return;
            // ToArray walks a copy, so a setter that changes the registry does not disturb this
            // loop.
            foreach (IDictionary<string, object> mod in ModConfigRegistry.Mods.ToArray())
            {
                bool enabled = ((Func<bool>)mod["get"])();
                if (GUILayout.Toggle(enabled, (string)mod["name"]) != enabled)
                    ((Action<bool>)mod["set"])(!enabled);
                if (mod.TryGetValue("chapter", out object chapter))
                    GUILayout.Label((string)chapter);
                if (mod.TryGetValue("wiki", out object wiki))
                    GUILayout.Label(Translations.Text(((string[])wiki)[0], ((string[])wiki)[1]));
                foreach (object[] field in (List<object[]>)mod["fields"])
                {
                    // Only integer fields get a control. Their slots are: 1 label, 2 getter, 3
                    // setter, 4 minimum, 5 maximum.
                    if ((int)field[0] != (int)ModConfigFieldType.Int)
                        continue;
                    int value = ((Func<int>)field[2])();
                    GUILayout.Label((string)field[1]);
                    // The float slider value is rounded to a whole number, for example 49.6
                    // becomes 50. The setter runs only when that number differs from the current
                    // value.
                    int chosen = (int)Math.Round(GUILayout.HorizontalSlider(value, (int)field[4], (int)field[5]));
                    if (chosen != value)
                        ((Action<int>)field[3])(chosen);
                }
            }
        }
    }
}
