// Stand-in of Unity for running the game's scripts outside Unity; not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        E = 101, Q = 113
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new();
        internal static readonly HashSet<int> buttons = new();
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);

        internal static void Clear()
        {
            keys.Clear();
            buttons.Clear();
            mouseScrollDelta = default;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error rather than to Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static System.Random rng = new();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Resources
    {
        /// <summary>
        /// Any path yields a new empty object named after the path, whereas Unity returns null when
        /// nothing is found.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var o = (T)Activator.CreateInstance(typeof(T));
            o.name = path;
            return o;
        }
    }

    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Material : Object { }
    public class Camera : Behaviour { }
    public class Light : Behaviour { public float intensity = 1; }
    public class MeshFilter : Component { public Mesh mesh; }
    public class MeshRenderer : Component { public Material material; }
}
