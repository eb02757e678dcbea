// Plain stand-in for the Unity engine: objects, components, game objects and transforms, with
// only the members that the game's scripts and the start use. It is not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        // Takes effect at the end of the frame, or after t seconds of game time.
        public static void Destroy(Object obj, float t)
        {
            if (obj)
                Engine.destroys.Add((obj, t));
        }

        // The components of that type on active objects of the current scene.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T t && c)
                            found.Add(t);
            return found.ToArray();
        }

        // Copies the whole hierarchy under parent, at the parent's position; fields that point
        // inside the original point at their copies.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // The original is cast to GameObject, so passing a component throws here, whereas
            // Unity's Instantiate also accepts a component and returns its copy. The clone's root
            // is placed exactly at the parent's position, keeping the original's world rotation.
            // Unity instead keeps the original's local position and rotation relative to the new
            // parent.
            GameObject source = (GameObject)(Object)original;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, parent, parent.position - source.transform.position, copies);
            copy.name = source.name + "(Clone)";
            foreach (Object o in copies.Values)
                if (o is Component c && !(c is Transform))
                    Repoint(c, copies);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Vector3 shift, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.position = source.transform.position + shift;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.parent = parent;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour m)
                    m.started = false;
                copy.components.Add(k);
                copies[c] = k;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, shift, copies);
            return copy;
        }

        static void Repoint(Component c, Dictionary<Object, Object> copies)
        {
            for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && copies.TryGetValue(o, out Object n))
                        f.SetValue(c, n);
                    else if (v is Object[] a)
                    {
                        Object[] b = (Object[])a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (!ReferenceEquals(b[i], null) && copies.TryGetValue(b[i], out Object m))
                                b[i] = m;
                        f.SetValue(c, b);
                    }
                    else if (v is ICollection && !(v is System.Array))
                        f.SetValue(c, System.Activator.CreateInstance(v.GetType(), v));
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.owner.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal bool Runs => this && enabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine to its first yield now; the frames step it on from there.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.routines.Add((this, routine));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly int born = Engine.frame;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.owner.activeInHierarchy);

        // Joins the current scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { owner = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && c)
                    return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                if (child.owner.activeSelf)
                {
                    found = child.owner.GetComponentInChildren<T>();
                    if (found != null)
                        return found;
                }
            }
            return default;
        }

        // An active object of the current scene with that name, or null.
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (g.name == name && g.activeInHierarchy)
                    return g;
            return null;
        }
    }

    public class Transform : Component
    {
        Vector3 place;
        Transform above;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Rotation is a plain value: setting it neither turns nor moves the children, unlike
        /// Unity, where turning a parent carries its children round with it.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Moving a transform moves its children with it.
        public Vector3 position
        {
            get => place;
            set
            {
                Vector3 shift = value - place;
                place = value;
                foreach (Transform child in children)
                    child.position += shift;
            }
        }

        // Keeps the world position.
        public Transform parent
        {
            get => above;
            set
            {
                above?.children.Remove(this);
                above = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only direct children whose name matches exactly are found; Unity's Transform.Find also
        /// follows slash-separated paths down to deeper descendants.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
                if (child.name == name)
                    return child;
            return null;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
                child.parent = null;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
    }
}
