// Stand-in for the Unity engine: time, input, 2D physics, rendering, sound, UI and scenes as src/ calls
// them. Nothing is drawn or heard and no body moves by itself: what the scripts ask of the engine is kept
// where the host can read it, and the host gives input, time and contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Return }

    public static class Input {
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> keysPressed = new HashSet<string>(), keysDown = new HashSet<string>();

        public static bool GetButton(string name) => buttons.TryGetValue(name, out var held) && held;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0;
        public static bool GetKeyDown(string name) => keysDown.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());

        public static void SetButton(string name, bool held) => buttons[name] = held;
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>GetKeyDown is true for that key during the next Frame only.</summary>
        public static void PressKey(string name) => keysPressed.Add(name.ToLowerInvariant());

        internal static void BeginFrame() {
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
        }
        internal static void EndFrame() => keysDown.Clear();
        internal static void Reset() {
            buttons.Clear();
            axes.Clear();
            keysPressed.Clear();
        }
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Rigidbody2D : Component {
        /// <summary>The force added since the last physics step began.</summary>
        public Vector2 totalForce;
        public void AddForce(Vector2 force) => totalForce = totalForce + force;
        public void MovePosition(Vector2 position) => transform.position = position;
    }

    public class Joint2D : Behaviour {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
    }
    public class FixedJoint2D : Joint2D { }
    public class SpringJoint2D : Joint2D { }
    public class HingeJoint2D : Joint2D { }

    public struct ContactPoint2D {
        public Vector2 point;
    }

    public class Collision2D {
        public GameObject gameObject { get; }
        public Rigidbody2D rigidbody { get; }
        public ContactPoint2D[] contacts { get; }

        /// <summary>A contact with other at point, for the host to send as OnCollisionEnter2D.</summary>
        public Collision2D(GameObject other, Vector2 point) {
            gameObject = other;
            rigidbody = other.GetComponent<Rigidbody2D>();
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
    }
    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
    public class Sprite : Object { }

    public class Animator : Behaviour {
        /// <summary>The state last played.</summary>
        public string lastPlayed;
        public void Play(string stateName) => lastPlayed = stateName;
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour {
        /// <summary>The clips played, in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;
    }

    public static class Cursor {
        public static bool visible = true;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        /// <summary>True once Quit was asked.</summary>
        public static bool quitAsked;
        public static void Quit() => quitAsked = true;
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    public static class SceneManager {
        static Scene active;
        /// <summary>Raised after a load, for the host to build the scene that is now active.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the scene's objects and makes the name the active scene.</summary>
        public static void LoadScene(string sceneName) {
            foreach (var gameObject in GameObject.scene.ToArray()) Object.Destroy(gameObject);
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }
    }
}
