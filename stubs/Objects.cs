// Stand-in for the Unity engine's objects and components: GameObjects in a scene or as prefab
// assets, Instantiate (a deep copy named "<name>(Clone)") and end-of-frame Destroy. Headless:
// renderers, particles and audio keep values only; colliders are spheres of a radius the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool destroyed => false;

        /// <summary>
        /// Only this bool conversion sees destruction. There is no == overload, so a destroyed
        /// object compared with null gives false here, while Unity's == gives true.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, since a Component throws on this cast; Unity
            // copies a component's whole GameObject and returns the matching component.
            GameObject source = (GameObject)original;
            GameObject copy = source.Copy(null, source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only Awake is sent to the copies here; Unity also calls OnEnable.
            foreach (GameObject o in copy.Hierarchy()) o.Awaken();
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // A Component or an asset passed here is ignored. Unity removes a destroyed component,
            // and it refuses to destroy an asset with an error.
            if (obj is GameObject go && !go.isAsset) Scene.pendingDestroy.Add(go);
        }
    }

    // The live scene: its objects in the order they were made, and what ends with the frame.
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> pendingDestroy = new HashSet<GameObject>();
        internal static int nextId;

        internal static void DestroyPending()
        {
            foreach (GameObject go in pendingDestroy)
            {
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject o in go.Hierarchy()) o.gone = true;
            }
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.gone);
        }

        internal static void Clear()
        {
            foreach (GameObject o in objects) o.gone = true;
            objects.Clear();
            pendingDestroy.Clear();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool gone;
        internal readonly int id = ++Scene.nextId;

        // A live scene object, as in Unity.
        public GameObject(string name) : this(name, false) { }

        // Host: a prefab asset (asset = true), never found, updated or awakened.
        public GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            AddComponent<Transform>();
            if (!asset) Scene.objects.Add(this);
        }

        internal override bool destroyed => gone;

        public Transform transform => (Transform)components[0];
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        // Host: puts a component on the object.
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent to the new component here; Unity calls Awake on it at once when the
            // object is active.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject o in child.gameObject.Hierarchy()) yield return o;
        }

        internal IEnumerable<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>();

        internal GameObject Copy(Transform parent, string copyName)
        {
            GameObject copy = new GameObject(copyName, false) { tag = tag };
            copy.components.Clear();
            foreach (Component c in components) copy.components.Add(c.CopyTo(copy));
            if (parent != null) copy.transform.AttachLocal(parent);
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform, child.gameObject.name);
            return copy;
        }

        internal void Awaken()
        {
            foreach (MonoBehaviour b in Behaviours.ToList())
            {
                if (!this) return;
                b.Send("Awake");
            }
            foreach (AudioSource a in components.OfType<AudioSource>())
                if (a.playOnAwake) a.Play();
        }

        internal bool Live => !gone && !isAsset;

        static IEnumerable<GameObject> LiveObjects => Scene.objects.Where(o => !o.gone);

        public static GameObject Find(string name) => LiveObjects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Any tag string is accepted here; Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => LiveObjects.FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => LiveObjects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;

        internal override bool destroyed => gameObject == null || gameObject.gone;

        // Field values as they stand on the original, public and private alike.
        internal virtual Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class Transform : Component
    {
        Quaternion localRotationValue = Quaternion.identity;
        Transform parentValue;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition;

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
            set => localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentValue;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        internal void AttachLocal(Transform newParent)
        {
            parentValue = newParent;
            newParent.children.Add(this);
        }

        /// <summary>
        /// Only this transform's own localScale is applied, not its parents'; Unity's
        /// TransformPoint applies the scale of the whole parent chain.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(localScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void Translate(Vector3 v) => position += rotation * v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z) => localRotationValue = localRotationValue * Quaternion.Euler(x, y, z);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position, Vector3.up);

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList()) child.parent = null;
        }

        internal override Component CopyTo(GameObject owner)
        {
            Transform t = (Transform)base.CopyTo(owner);
            t.children = new List<Transform>();
            t.parentValue = null;
            return t;
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Material
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; private set; } = new Material();

        internal override Component CopyTo(GameObject owner)
        {
            Renderer r = (Renderer)base.CopyTo(owner);
            r.material = new Material();
            return r;
        }
    }

    public class ParticleRenderer : Renderer
    {
        public float velocityScale;
    }

    public class ParticleEmitter : Component
    {
        public float minSize, maxSize;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // Looks straight down (-y): screen x follows world x, screen y follows world z,
    // a screen point's z is the distance below the camera.
    public class Camera : Behaviour
    {
        /// <summary>
        /// true by default here; a new Unity camera is perspective.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        public static Camera main =>
            (Camera)GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null);

        // World units from the middle of the screen to its top edge, at a distance below the camera.
        float HalfHeight(float distance) =>
            orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            float distance = eye.y - p.y, pixels = Screen.height / 2f / HalfHeight(distance);
            return new Vector3(Screen.width / 2f + (p.x - eye.x) * pixels, Screen.height / 2f + (p.z - eye.z) * pixels, distance);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 eye = transform.position;
            float units = HalfHeight(s.z) / (Screen.height / 2f);
            return new Vector3(eye.x + (s.x - Screen.width / 2f) * units, eye.y - s.z, eye.z + (s.y - Screen.height / 2f) * units);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }
}
