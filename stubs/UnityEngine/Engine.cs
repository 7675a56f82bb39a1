// Stand-in for the Unity player loop: the objects in the world, the life cycle calls, the frame loop, destroys and clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static string ActiveScene = "";
        internal static int BuildingAsset;          // > 0 while a prefab is built: its objects never wake
        static int s_holdWake;                      // > 0 while a scene is built: waking waits for the end
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        public static readonly string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>Set by Application.Quit; the start program ends its loop on it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Advances one frame by deltaTime seconds (before Time.timeScale).</summary>
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.RunPendingLoad();
            RunStarts();
            FixedSteps();
            MouseMessages();
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
            Coroutines.Resume(false);
            Invokes.Run();
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            // Trigger messages come once per frame, after LateUpdate, here; Unity sends them after
            // each physics step, inside the fixed-update loop.
            Physics.UpdateTriggers();
            Coroutines.Resume(true);
            RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Destroys the whole world, kept objects too, and resets time: a fresh process as far as the engine goes.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_roots.ToArray()) DestroyNow(go);
            s_roots.Clear(); s_behaviours.Clear(); s_destroys.Clear();
            Coroutines.Clear(); Invokes.Clear(); Physics.Clear(); Input.Clear();
            Time.Reset();
            Resources.Clear();
            SceneManagement.SceneManager.Reset();
            ActiveScene = "";
            QuitRequested = false;
            PlayerPrefs.Reload();
        }

        // OnMouseDown/OnMouseUp to the collider under the mouse, seen from the main camera.
        static GameObject s_mouseTarget;
        static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0) && Camera.main != null &&
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                s_mouseTarget = hit.collider.gameObject;
                SendMouse(s_mouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && s_mouseTarget != null)
            {
                SendMouse(s_mouseTarget, "OnMouseUp");
                s_mouseTarget = null;
            }
        }
        static void SendMouse(GameObject go, string message)
        {
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToArray())
                if (Call(mb, message) is IEnumerator e) mb.StartCoroutine(e);
        }

        // FixedUpdate at Time.fixedDeltaTime steps of game time, as many as fit in the frame.
        static float s_fixedTime;
        static void FixedSteps()
        {
            s_fixedTime += Time.deltaTime;
            // There is no cap: a long frame runs every fixed step that fits. For example, dt 0.5
            // with fixedDeltaTime 0.02 gives 25 FixedUpdate calls. Unity limits this catch-up with
            // Time.maximumDeltaTime.
            while (s_fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                s_fixedTime -= Time.fixedDeltaTime;
                Time.InFixedStep(true);
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                Time.InFixedStep(false);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] todo = s_behaviours.Where(mb => !mb.m_started && mb.isActiveAndEnabled).ToArray();
                if (todo.Length == 0) return;
                foreach (MonoBehaviour mb in todo)
                {
                    if (mb.m_started || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            }
        }

        // ---- the world ----
        internal static void AddRoot(GameObject go)
        {
            go.m_scene = ActiveScene;
            if (!s_roots.Contains(go)) s_roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) => s_roots.Remove(go);
        internal static int RootIndex(GameObject go) => s_roots.IndexOf(go);
        internal static GameObject[] SceneRoots() => s_roots.ToArray();
        internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
        {
            foreach (GameObject root in s_roots.ToArray())
                foreach (GameObject g in Subtree(root))
                    if (includeInactive || g.activeInHierarchy) yield return g;
        }
        internal static IEnumerable<Component> AllComponents(bool includeInactive) =>
            AllObjects(includeInactive).SelectMany(g => g.m_components.Where(c => !c.m_destroyed).ToArray());
        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.m_children.ToArray())
                foreach (GameObject g in Subtree(t.gameObject)) yield return g;
        }
        internal static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name);
            go.m_placeholder = true;
            return go;
        }

        /// <summary>Builds a scene: objects made inside wake together at the end, as a loaded scene's do.</summary>
        internal static void BuildScene(Action build)
        {
            s_holdWake++;
            try { build?.Invoke(); }
            finally { s_holdWake--; }
            if (s_holdWake == 0)
            {
                FillAll(s_roots.ToArray());
                foreach (GameObject root in s_roots.ToArray())
                    if (root.activeInHierarchy) Activate(root);
            }
        }

        /// <summary>Builds a prefab: what is made inside is an asset that never wakes, to be cloned by Instantiate.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            BuildingAsset++;
            try { return build(); }
            finally { BuildingAsset--; }
        }

        // ---- life cycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && s_holdWake == 0 && c.gameObject.activeInHierarchy) Wake(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                s_behaviours.Add(mb);
                FillFields(mb);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_onEnabled && mb.gameObject.activeInHierarchy && !mb.m_destroyed)
            {
                mb.m_onEnabled = true;
                Call(mb, "OnEnable");
            }
        }
        internal static void Activate(GameObject go)
        {
            if (s_holdWake > 0) return;
            foreach (GameObject g in Subtree(go).ToArray())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToArray())
                        if (g.activeInHierarchy) Wake(mb);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToArray())
                foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToArray())
                {
                    Coroutines.StopAll(mb);
                    Disable(mb);
                }
        }
        internal static void Enable(MonoBehaviour mb) => Wake(mb);
        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled) return;
            mb.m_onEnabled = false;
            Call(mb, "OnDisable");
        }

        // Scene content is all there before the first Awake: fill every behaviour's fields first.
        static void FillAll(IEnumerable<GameObject> roots)
        {
            foreach (GameObject root in roots)
                foreach (GameObject g in Subtree(root).ToArray())
                    foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToArray()) FillFields(mb);
        }

        // A null serialized field of an engine type gets a blank placeholder named after the field, as scene content.
        static void FillFields(MonoBehaviour mb)
        {
            if (mb.m_filled || mb.GetType().Assembly == typeof(Engine).Assembly) return;
            mb.m_filled = true;
            foreach (FieldInfo f in SerializedFields(mb.GetType()))
            {
                Type t = f.FieldType;
                if (f.IsDefined(typeof(HideInInspector), false) || t.Assembly != typeof(Engine).Assembly) continue;
                if (t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)) continue;
                if ((Object)f.GetValue(mb) != null) continue;
                // In Unity an unassigned serialized field stays null; here it gets a child object,
                // so code that reads it finds something instead of failing.
                GameObject g = Placeholder(f.Name);
                g.transform.SetParent(mb.transform, false);
                f.SetValue(mb, t == typeof(GameObject) ? g : (object)g.GetComponent(t));
            }
        }
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_methods[(type, name)] = m;
        }
        /// <summary>Calls a message method (Awake, Update, OnTriggerEnter, ...) if the behaviour has one; an exception is logged, as Unity does.</summary>
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            try
            {
                return m.Invoke(mb, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
        internal static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, name, m.GetParameters().Length == 0 ? new object[0] : new[] { value });
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => s_destroys.Add((obj, Time.time + t));
        static void RunDestroys()
        {
            foreach (var d in s_destroys.ToArray())
                if (d.time <= Time.time)
                {
                    s_destroys.Remove(d);
                    if (d.obj) DestroyNow(d.obj);
                }
        }
        internal static void DestroyNow(Object obj)
        {
            // A Transform passed here takes its whole game object with it; Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                GameObject[] all = Subtree(go).ToArray();
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray()) DestroyComponent(c);
                foreach (GameObject g in all) g.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                else RemoveRoot(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                Disable(mb);
                if (mb.m_awoken) Call(mb, "OnDestroy");
                s_behaviours.Remove(mb);
            }
            c.m_destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            // Unity's Instantiate copies any Object, a material or ScriptableObject too; here only
            // game objects and components are cloned, and anything else comes back as the same
            // instance.
            if (!(original is GameObject) && !(original is Component))
                return original;   // art and data assets are shared
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)pair.Value, map);
            bool active = src.m_activeSelf;
            root.m_activeSelf = false;
            if (BuildingAsset == 0) FillAll(new[] { root });
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.SetActive(active);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer;
            go.m_activeSelf = src.m_activeSelf;
            go.m_placeholder = src.m_placeholder;
            map[src] = go;
            RectTransform st = (RectTransform)src.transform, gt = (RectTransform)go.transform;
            map[st] = gt;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            gt.sizeDelta = st.sizeDelta; gt.anchorMin = st.anchorMin; gt.anchorMax = st.anchorMax; gt.pivot = st.pivot;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_children.ToArray())
            {
                GameObject g = CloneTree(child.gameObject, map);
                RemoveRoot(g);
                g.transform.m_parent = gt;
                gt.m_children.Add(g.transform);
            }
            return go;
        }
        // Copies what Unity would serialize: public or [SerializeField] fields of serializable types;
        // an engine stand-in's own fields are all copied. References into the cloned tree point at the clones.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
        }
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType;
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && Serializable(f.FieldType))
                    f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
