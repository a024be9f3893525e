// A plain stand-in for the Unity engine, written from the scripts' calls: only the types and
// members that src/ and the example use, translation only, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public enum KeyCode { Space, Escape }

    public enum ForceMode { Impulse }

    public class Object {
        // Takes the object out of the world, so it gets no more calls.
        public static void Destroy(GameObject obj){
            // Removes the components at once, unlike Unity, which waits until after the current
            // Update loop.
            World.components.RemoveAll(c => c.gameObject == obj);
        }

        // Nothing to do: there is only one scene.
        public static void DontDestroyOnLoad(Object target){
        }
    }

    public class GameObject : Object {
        public string name;
        public string tag;
        public Transform transform { get; }
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name){
            this.name = name;
            transform = AddComponent<Transform>();
        }

        // Calls the component's Awake once it is added.
        public T AddComponent<T>() where T : Component, new(){
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            World.components.Add(component);
            World.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value){
            // Only sets the flag, unlike Unity, which also sends OnEnable or OnDisable and
            // deactivates the children; here each child keeps its own activeSelf.
            activeSelf = value;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // Its own object first, then up the parents.
        public T GetComponentInParent<T>() where T : Component {
            for(Transform t = transform; t != null; t = t.parent){
                T found = t.GetComponent<T>();
                if(found != null){
                    return found;
                }
            }
            return null;
        }
    }

    // Translation only: a child's position is its parent's position plus its localPosition.
    public class Transform : Component {
        public Vector3 localPosition;
        /// <summary>
        /// A plain field: assigning it keeps localPosition, so the world position moves, unlike
        /// Unity's parent setter, which keeps the world position.
        /// </summary>
        public Transform parent;

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(Vector3 translation){
            localPosition = localPosition + translation;
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    // Mass 1; World's physics step applies gravity and velocity.
    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode){
            velocity = velocity + force;
        }
    }

    public class Collider : Component {
        public bool isTrigger;
    }

    // Centred on its object's position.
    public class BoxCollider : Collider {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class Collision {
        public Collider collider;
    }

    public class SpriteRenderer : Component {
        public bool flipX;
    }

    public class CanvasGroup : Component {
        public float alpha = 1f;
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input {
        internal static KeyCode[] down = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(down, key) >= 0;
    }

    public static class Cursor {
        public static bool visible { get; set; } = true;
    }

    public static class Application {
        public static event Action quitting;

        public static void Quit(){
            // Only raises quitting and returns, unlike a Unity player, which also shuts down.
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
    }
}
