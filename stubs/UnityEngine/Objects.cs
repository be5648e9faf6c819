// Stand-in for the Unity engine: objects, components and the transform hierarchy, doing their work
// plainly (no rendering, no sound, no real physics engine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject is accepted here. Unity also clones from a component and returns
            // the copy's matching component, where this cast throws.
            return ((GameObject)original).Clone();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The object stops taking part at once and leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroying = true;
        }

        /// <summary>
        /// Only a GameObject is accepted here, while Unity also takes a component and keeps that
        /// component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool destroying;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            live.Add(this);
        }

        public Transform transform { get; }

        public Renderer renderer => (Renderer)GetComponent("Renderer");

        internal bool alive => !destroying && (transform.parent == null || transform.parent.gameObject.alive);

        public static GameObject Find(string name)
        {
            // This compares whole names and can return an object already marked for destroying.
            // Unity's Find skips inactive objects and reads a name containing '/' as a path.
            return live.FirstOrDefault(g => g.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => IsA(c.GetType(), type));
        }

        private static bool IsA(Type type, string name)
        {
            return type != null && (type.Name == name || IsA(type.BaseType, name));
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// Takes this object and its children out of the scene, as an asset that is only copied.
        /// </summary>
        internal void Unlist()
        {
            live.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.Unlist();
        }

        internal GameObject Clone()
        {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(this, null, copies);
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in copies)
                if (pair.Key is Component original && !(original is Transform)) CopyFields(original, (Component)pair.Value, copies);
            foreach (object value in copies.Values.ToList())
                if (value is MonoBehaviour script) Engine.Send(script, "Awake");
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            var copy = new GameObject(original.name);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var twin = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(twin);
                copies[component] = twin;
            }
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Copies the component's own fields; references into the copied tree point at the copies.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> copies)
        {
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(fields))
                {
                    object value = field.GetValue(from);
                    // Every field is copied, private ones included, and an array or list stays
                    // shared with the original. Unity copies only serialized fields and gives the
                    // copy its own arrays and lists.
                    field.SetValue(to, value != null && copies.TryGetValue(value, out object copy) ? copy : value);
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public Renderer renderer => gameObject.renderer;

        public Animation animation => (Animation)GetComponent("Animation");

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Unity's log; written to standard error so that the player's own lines stay apart.
        /// </summary>
        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        /// <summary>
        /// A new parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform Find(string name)
        {
            // Only direct children with the whole name are matched, whereas Unity's Find also
            // accepts a path.
            return children.Find(child => child.name == name);
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    /// <summary>
    /// A plain perspective camera that looks along +z from its world position.
    /// </summary>
    public class Camera : Component
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// The stub takes the first live camera whatever its tag. Unity's Camera.main looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.live.Where(g => g.alive).Select(g => g.GetComponent("Camera")).OfType<Camera>().FirstOrDefault();

        private float focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * focal / d.z, Screen.height / 2f + d.y * focal / d.z, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 d = new Vector3((position.x - Screen.width / 2f) * position.z / focal, (position.y - Screen.height / 2f) * position.z / focal, position.z);
            return transform.position + d;
        }
    }

    /// <summary>
    /// An axis-aligned box of the given size around the object's world position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2 && Math.Abs(d.z) < (size.z + other.size.z) / 2;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying stays true until Stop, while in Unity it turns false by itself when the
        /// clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Component
    {
        public Color color;
    }

    public class Animation : Component
    {
        public string playing;

        /// <summary>
        /// The stub always returns true, while Unity returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material
    {
        public Texture2D mainTexture;
    }

    /// <summary>
    /// A blank placeholder that holds only its name.
    /// </summary>
    public class Texture2D : Object
    {
        public Texture2D(string name)
        {
            this.name = name;
        }
    }

    public class GUIStyle
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
