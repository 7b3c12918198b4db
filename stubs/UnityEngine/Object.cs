// Stand-in for the Unity engine, not Unity itself: the scene's objects and components, with just
// the members the game's scripts and its example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this one does not overload ==, so a destroyed object still compares
    /// unequal to null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Clones the object with its children and components, points references into the original
        /// tree at the clone's own parts, and wakes the clone when it is active.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = cloneTree(original, map);
            foreach (var copy in map.Values)
                remap(copy, map);
            clone.transform.parent = parent;
            Engine.wake();
            return clone;
        }

        // Only game objects are destroyed here.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes components and finishes at the end of the frame. This
            // stub casts to GameObject, so passing a component throws, and it removes the object
            // and its subtree from the engine at once.
            var go = (GameObject)obj;
            Engine.s_objects.RemoveAll(g => g.within(go));
            go.m_destroyed = true;
        }

        static GameObject cloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name, whereas Unity appends (Clone) to it.
            var clone = (GameObject)original.MemberwiseClone();
            clone.m_components = new List<Component>();
            map[original] = clone;
            foreach (var comp in original.m_components)
            {
                var copy = (Component)comp.MemberwiseClone();
                var mb = copy as MonoBehaviour;
                if (mb != null)
                    mb.m_state = 0;
                clone.m_components.Add(copy);
                map[comp] = copy;
            }
            Engine.s_objects.Add(clone);
            foreach (var child in original.transform.children())
                cloneTree(child.gameObject, map);
            return clone;
        }

        static void remap(Object copy, Dictionary<Object, Object> map)
        {
            for (var type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(copy) as Object;
                    Object mapped;
                    if (value != null && map.TryGetValue(value, out mapped))
                        field.SetValue(copy, mapped);
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.s_objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var comp = new T();
            comp.gameObject = this;
            m_components.Add(comp);
            Engine.wake();
            return comp;
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        internal bool within(GameObject root)
        {
            return this == root || (transform.parent != null && transform.parent.gameObject.within(root));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public int childCount { get { return children().Count; } }

        public Transform GetChild(int index)
        {
            return children()[index];
        }

        internal List<Transform> children()
        {
            return Engine.s_objects.Where(g => g.transform.parent == this).Select(g => g.transform).ToList();
        }
    }

    public class MonoBehaviour : Component
    {
        // 0: new, 1: awake, 2: started.
        internal int m_state;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.s_routines.Remove(routine);
        }

        /// <summary>
        /// Calls Awake, Start or Update as the engine finds them: by name, private or protected,
        /// on the script or the classes it derives from.
        /// </summary>
        internal void call(string method)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
