// Stands in for the Unity engine, which cannot be had here: only the members that src/ calls,
// plain enough for the player loop in Player.cs to run the scripts as Unity would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component
    {
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        readonly string name;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public static GameObject Find(string name)
        {
            return all.Find(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }
    }

    public class Canvas : Component
    {
        /// <summary>
        /// A fixed 800 by 600 rectangle in this stub, whereas Unity's pixelRect follows the
        /// canvas's actual render size.
        /// </summary>
        public Rect pixelRect { get; } = new Rect(0, 0, 800, 600);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color green => new Color { g = 1, a = 1 };
    }

    public static class GUI
    {
        public static Color color;

        // The text of the last label drawn, which the player loop prints.
        internal static string shown = string.Empty;

        /// <summary>
        /// Draws nothing: unlike Unity, which paints the text at position in GUI.color, this stub
        /// ignores both and only records the text.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            shown = text;
        }
    }

    public enum KeyCode
    {
        Return
    }

    public static class Input
    {
        public static string inputString { get; internal set; } = string.Empty;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Return && inputString.Contains('\n');
        }
    }

    public static class Application
    {
        internal static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class AudioClip
    {
    }
}

namespace UnityEngine.UI
{
}
