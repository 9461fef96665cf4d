// Stand-in for the Unity engine: objects, game objects, components, transforms and MonoBehaviour.
// Plain and deterministic; rotations are kept but not inherited, as nothing in the game turns.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // The engine's null check: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        // Carried out at the end of the frame.
        public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add((GameObject)obj);

        /// <summary>
        /// Passing a component here throws InvalidCastException. Unity keeps the component's whole
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        // A copy with its children; serialized fields are copied, the others keep their initial values.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Activate(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var n = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // References are copied as they are, so a field that points into the
                        // original's hierarchy still points there. Unity remaps such references to
                        // the matching objects of the copy.
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            object v = f.GetValue(c);
                            // Arrays are cloned shallowly. Unity also copies serialized non-Object
                            // values deeply.
                            f.SetValue(n, v is Array a ? a.Clone() : v);
                        }
                    }
                }
                n.gameObject = copy;
                copy.components.Add(n);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        // Components of the loaded scene, on active objects unless includeInactive.
        public static T[] FindObjectsOfType<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (GameObject go in PlayerLoop.SceneObjects(includeInactive))
            {
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            PlayerLoop.roots.Add(this);
        }

        // Stand-in: a prefab asset, kept out of the running scene.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            PlayerLoop.roots.Remove(go);
            return go;
        }

        public Transform transform { get; }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            if (!value)
            {
                PlayerLoop.Deactivate(this);
            }
            active = value;
            PlayerLoop.Activate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            PlayerLoop.Activate(this);
            return c;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        // The first active object of the scene with that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.SceneObjects(false))
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 d = value - _parent.position, s = _parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 world = position;
                if (_parent == null)
                {
                    PlayerLoop.roots.Remove(gameObject);
                }
                else
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (value == null)
                {
                    PlayerLoop.roots.Add(gameObject);
                }
                else
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        // Runs the named method of this component once, after that much game time.
        public void Invoke(string methodName, float time) =>
            PlayerLoop.invokes.Add((Time.time + time, this, methodName));

        public static void print(object message) => Debug.Log(message);
    }
}
