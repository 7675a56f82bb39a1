// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour: the object model and life cycle, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal bool m_destroyed;
        readonly int m_id = ++s_nextId;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_id;

        internal bool Alive => !m_destroyed;
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => m_id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Engine.DestroyNow(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_scene = Engine.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.AllComponents(false).FirstOrDefault(c => type.IsInstanceOfType(c));
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.AllComponents(false).OfType<T>().ToArray();
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_placeholder;   // blank stand-in for scene content that is not written
        internal bool m_asset;         // a prefab: never wakes, lives in no scene
        internal string m_scene;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_asset = Engine.BuildingAsset > 0;
            // New objects get a RectTransform here, while Unity gives a plain Transform to objects
            // made in code.
            m_transform = new RectTransform();
            Attach(m_transform);
            if (!m_asset) Engine.AddRoot(this);
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_destroyed && !m_asset && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(m_transform.root.gameObject.m_scene);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            // On a placeholder object, asking for a missing concrete component adds and returns
            // it, whereas Unity's GetComponent returns null.
            if (m_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !m_destroyed)
                return AddComponent(type);
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string typeName) => m_components.FirstOrDefault(c => c.GetType().Name == typeName && !c.m_destroyed);
        public T[] GetComponents<T>() => m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy && !go.m_asset) return;
            if (go.m_asset && !inactive && !go.m_activeSelf) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform t in go.transform.m_children.ToArray()) Collect(t.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// The options argument is ignored, so no error is logged when nothing receives the
        /// message, unlike Unity with RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                Engine.CallMessage(mb, methodName, value);
        }

        // Finds an active object by name or by path from a root; a missing one answers with a placeholder.
        public static GameObject Find(string name)
        {
            // When nothing matches, a placeholder object is returned instead of the null Unity
            // gives, so callers never see a failed find.
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.SceneRoots())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = parts.Length > 1 ? root.transform.FindExisting(parts[1]) : root.transform;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
            }
            else
            {
                foreach (GameObject root in Engine.SceneRoots())
                {
                    GameObject g = FindIn(root, name);
                    if (g != null) return g;
                }
            }
            string last = name.Substring(name.LastIndexOf('/') + 1);
            Debug.Log("[engine] GameObject.Find(\"" + name + "\") found nothing: a placeholder stands in");
            return Engine.Placeholder(last);
        }
        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform t in go.transform.m_children.ToArray())
            {
                GameObject g = FindIn(t.gameObject, name);
                if (g != null) return g;
            }
            return null;
        }
        /// <summary>
        /// There is no list of defined tags here: an unknown tag gives null or an empty array,
        /// while Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.AllObjects(false).Where(g => g.tag == tag).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject != null ? m_gameObject.name : base.name; set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string t) => m_gameObject.tag == t;
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Enable(mb); else Engine.Disable(mb);
                }
            }
        }
        internal void SetEnabledSilently(bool value) => m_enabled = value;
        public bool isActiveAndEnabled => m_enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled, m_filled;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
        }
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, null, routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);
        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => Invokes.Cancel(this, null);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
        public bool IsInvoking(string methodName) => Invokes.IsInvoking(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }
}
