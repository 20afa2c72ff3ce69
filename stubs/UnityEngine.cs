// A plain stand-in for the Unity engine, so that the game's scripts build and run without it. It
// renders nothing: what the engine would show or do is printed, a line each. It holds only the
// types and members that the scripts call, and what the engine's part (example/) sets: the scene's
// objects, the screen's size, and each frame's click point and released key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // As in Unity, an object whose scene is gone counts as null.
        protected virtual bool alive => true;

        public static implicit operator bool(Object o) => o != null && o.alive;

        public static T FindObjectOfType<T>() where T : Component
        {
            return GameObject.scene.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        protected override bool alive => gameObject;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // The routine runs to its end at once.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class GameObject : Object
    {
        // The loaded scene's objects, in the order they were made.
        public static readonly List<GameObject> scene = new List<GameObject>();

        readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        protected override bool alive => scene.Contains(this);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Console.WriteLine($"SetActive {name} {value}");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        // Calls the named method, public or not, on each component that has one.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component component in GetComponents<Component>())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(component, null);
                    received = true;
                }
            }
            if (!received)
            {
                Console.WriteLine($"SendMessage {methodName} has no receiver!");
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class CanvasGroup : Component
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("PlayOneShot " + clip.name);
    }

    public class GUIStyleState
    {
    }

    public class GUIStyle
    {
        public string name;
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles;
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawTexture(Rect position, Texture2D image) => Show("DrawTexture " + image.name, position);

        public static void Label(Rect position, string text, GUIStyle style) => Show($"Label {style.name} \"{text}\"", position);

        // True for the first button of the frame that holds the click point; the line also tells
        // which state the style's normal now holds.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            string look = style.normal == style.active ? "active" : style.normal == style.focused ? "focused" : "normal";
            Rect shown = Show($"Button {style.name} \"{text}\" {look}", position);
            if (Input.clickPoint == null || !shown.Contains(Input.clickPoint.Value))
            {
                return false;
            }
            Input.clickPoint = null;
            return true;
        }

        // Prints the rect in screen pixels, after the matrix.
        static Rect Show(string what, Rect position)
        {
            Rect r = new Rect(position.x * matrix.m00 + matrix.m03, position.y * matrix.m11 + matrix.m13, position.width * matrix.m00, position.height * matrix.m11);
            Console.WriteLine(FormattableString.Invariant($"{what} ({r.x:0.##},{r.y:0.##},{r.width:0.##},{r.height:0.##})"));
            return r;
        }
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

        public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3();
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    // Scale and translation only: the scripts never rotate.
    public struct Matrix4x4
    {
        public float m00, m11, m03, m13;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1 };

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { m00 = s.x, m11 = s.y, m03 = pos.x, m13 = pos.y };
    }

    // Keys kept in playerprefs.txt in the current folder, a "key=value" line each, read when asked
    // and written at each Set, so that they last from one start to the next.
    public static class PlayerPrefs
    {
        const string path = "playerprefs.txt";

        static Dictionary<string, string> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Set(string key, object value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static string GetString(string key) => Read().GetValueOrDefault(key, "");

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int value) ? value : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        public static void SetInt(string key, int value) => Set(key, value);
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        // Set by the engine's part for each frame: the key released and the click point in screen pixels.
        public static KeyCode keyUp;
        public static Vector3? clickPoint;

        public static bool GetKeyUp(KeyCode key) => key == keyUp;
    }

    public static class Screen
    {
        public static int width = 1280, height = 800, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static string identifier;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit() => Console.WriteLine("Quit");

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Console.WriteLine("LoadLevelAsync " + name);
            return new AsyncOperation();
        }
    }

    public class AsyncOperation
    {
        public bool isDone => true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HideInInspector : Attribute
    {
    }
}

// Only so that `using UnityEngine.UI;` compiles: the scripts use none of its types.
namespace UnityEngine.UI
{
    class Graphic
    {
    }
}
