// Stand-in for the Unity engine: components and their messages, keys, the immediate-mode GUI (printed to
// the console) and the system language. Engine is the host's side of it, not Unity's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>Pas de scènes ici : tout objet vit jusqu'à la fin.</summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class MonoBehaviour : Object
    {
    }

    public class GameObject : Object
    {
        internal static readonly List<MonoBehaviour> Components = new List<MonoBehaviour>();

        public GameObject(string name) { }

        public T AddComponent<T>() where T : MonoBehaviour { return (T)AddComponent(typeof(T)); }

        /// <summary>Crée le composant et appelle son <c>Awake</c>, comme Unity.</summary>
        public MonoBehaviour AddComponent(Type componentType)
        {
            var component = (MonoBehaviour)Activator.CreateInstance(componentType);
            Components.Add(component);
            Send(component, "Awake");
            return component;
        }

        internal static void Send(MonoBehaviour component, string message)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            component.GetType().GetMethod(message, Flags)?.Invoke(component, null);
        }
    }

    /// <summary>Le côté hôte : une image, et ce que le joueur fait dans la suivante.</summary>
    public static class Engine
    {
        /// <summary>Cette touche enfoncée : tous les <c>Update</c>, puis tous les <c>OnGUI</c>.</summary>
        public static void Frame(KeyCode pressed = KeyCode.None)
        {
            Input.Pressed = pressed;
            foreach (string message in new[] { "Update", "OnGUI" })
            {
                foreach (MonoBehaviour component in GameObject.Components.ToArray())
                    GameObject.Send(component, message);
            }
            Input.Pressed = KeyCode.None;
            GUILayout.Click = GUILayout.SlideLabel = null;
        }

        public static void Click(string text) { GUILayout.Click = text; }

        public static void Slide(string label, float value) { GUILayout.SlideLabel = label; GUILayout.SlideValue = value; }
    }

    public enum KeyCode
    {
        None = 0,
        F8 = 289,
    }

    public static class Input
    {
        internal static KeyCode Pressed;

        public static bool GetKeyDown(KeyCode key) { return key == Pressed; }
    }

    public static class GUILayout
    {
        internal static string Click;
        internal static string SlideLabel;
        internal static float SlideValue;
        private static string _lastLabel;

        public static void Label(string text)
        {
            _lastLabel = text;
            Console.WriteLine("[Label] " + text);
        }

        public static bool Toggle(bool value, string text)
        {
            value ^= text == Click;
            Console.WriteLine($"[Toggle] [{(value ? "x" : " ")}] {text}");
            return value;
        }

        /// <summary>Le curseur sous le dernier libellé.</summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue)
        {
            if (SlideLabel != null && SlideLabel == _lastLabel)
                value = Math.Max(leftValue, Math.Min(rightValue, SlideValue));
            Console.WriteLine($"[Slider] {leftValue} <{value}> {rightValue}");
            return value;
        }
    }

    public enum SystemLanguage
    {
        English,
        German,
        Spanish,
        Turkish,
        Italian,
    }

    public static class Application
    {
        /// <summary>Celle du système ; une autre : l'anglais.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string name = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.English;
            }
        }
    }
}
