// Stand-in for the Unity engine: only the members that src/ and example/ use. No renderer, sound or
// physics; the host (example/) calls Start, Update, the events and RunCoroutines itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            // Only a GameObject can be copied here, and its components are shallow MemberwiseClone
            // copies that share reference fields. Unity also accepts a single component and copies
            // serialized data and children.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            foreach (Component component in source.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            // Here the object only leaves GameObject.live, at once; Unity destroys the object and
            // its components at the end of the frame.
            GameObject.live.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        /// <summary>The objects that exist now: created and not yet destroyed.</summary>
        public static List<GameObject> live = new List<GameObject>();
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        /// <summary>Runs the routine up to its first yield; RunCoroutines resumes it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
            }
        }

        /// <summary>Called by the host once a frame: resumes every routine whose wait is over.
        /// Routines of destroyed objects stop, as in the engine.</summary>
        public static void RunCoroutines()
        {
            foreach (var pair in routines.ToArray())
            {
                CustomYieldInstruction wait = pair.Value.Current as CustomYieldInstruction;
                // Only CustomYieldInstruction waits are honoured; a null or any other yield
                // resumes on the next call.
                if (!GameObject.live.Contains(pair.Key.gameObject) || (wait == null || !wait.keepWaiting) && !pair.Value.MoveNext())
                {
                    routines.Remove(pair);
                }
            }
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>Counts game time (Time.time), so none passes while Time.timeScale is 0.</summary>
    public class WaitForSeconds : CustomYieldInstruction
    {
        float end;
        public WaitForSeconds(float seconds) { end = Time.time + seconds; }
        public override bool keepWaiting { get { return Time.time < end; } }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        DateTime end;
        public WaitForSecondsRealtime(float seconds) { end = DateTime.Now.AddSeconds(seconds); }
        public override bool keepWaiting { get { return DateTime.Now < end; } }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>The game clock, advanced by the host by each frame's time times timeScale.</summary>
        public static float time;
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }

    /// <summary>
    /// No coordinates here, unlike Unity, so every position and rotation is the same empty value.
    /// </summary>
    public struct Vector3 { }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class ColorUtility
    {
        /// <summary>Parses "#RRGGBB"; anything else gives false.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            int rgb;
            // Unity also accepts "#RGB", "#RGBA", "#RRGGBBAA" and color names such as "red"; this
            // stub returns false for all of them.
            if (htmlString == null || htmlString.Length != 7 || htmlString[0] != '#' || !int.TryParse(htmlString.Substring(1), System.Globalization.NumberStyles.AllowHexSpecifier, null, out rgb))
            {
                return false;
            }
            color = new Color((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
            return true;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// This is a plain field the host sets, while Unity returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main;
        public Color backgroundColor;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>No sound device: playing makes no sound.</summary>
    public class AudioSource : Component
    {
        public void Play() { }
    }

    public class ParticleSystem : Component { }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>A per-user data folder; a host may point it elsewhere.</summary>
        public static string persistentDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component { }
}
