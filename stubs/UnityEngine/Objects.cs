// Stand-in for the Unity engine: the scene's objects and components, and Engine, through which the
// code that plays the host (the example, the tests) steps frames. No renderer and no physics solver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>Copies a GameObject and each of its components with their public field values, bound to the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform))) {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(clone, field.GetValue(component));
                copy.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj) {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is GameObject gameObject) {
                GameObject.scene.Remove(gameObject);
                foreach (var component in gameObject.components) component.destroyed = true;
            } else if (obj is Component component) {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>False for null or destroyed objects.</summary>
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name) {
            this.name = name;
            transform = Add(new Transform());
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name, private ones included, on each MonoBehaviour, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null) {
            foreach (var behaviour in GetComponents<MonoBehaviour>()) behaviour.Call(methodName, value);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        internal void Call(string methodName, object value = null) {
            var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>Setting it keeps the world position, as Unity does.</summary>
        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>Moves by the translation turned by this transform's rotation.</summary>
        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>What the engine does for the scripts, offered to the code that plays the host.</summary>
    public static class Engine {
        /// <summary>Advances Time, calls Start once on each enabled script of an active object before its first
        /// frame, then FixedUpdate and Update on each. Objects made during a frame start on the next.</summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            var objects = GameObject.scene.ToArray();
            foreach (var body in objects.SelectMany(g => g.GetComponents<Rigidbody2D>())) body.totalForce = new Vector2(0, 0);
            foreach (var name in new[] { "Start", "FixedUpdate", "Update" })
                foreach (var behaviour in objects.SelectMany(g => g.GetComponents<MonoBehaviour>())) {
                    if (!behaviour || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
                    if (name == "Start") {
                        if (behaviour.started) continue;
                        behaviour.started = true;
                    } else if (!behaviour.started) continue;
                    behaviour.Call(name);
                }
            Input.EndFrame();
        }

        /// <summary>The engine's statics as at launch; SceneManager.LoadScene empties the scene.</summary>
        public static void Reset() {
            Time.time = 0;
            Input.Reset();
            Physics2D.gravity = new Vector2(0, -9.81f);
            Cursor.visible = true;
            Application.quitAsked = false;
        }
    }
}
