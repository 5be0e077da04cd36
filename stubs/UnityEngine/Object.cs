// Stand-in for the Unity engine (UnityEngine): the object model - Object, GameObject, Component, Behaviour,
// MonoBehaviour - with the life cycle (Awake, OnEnable, Start, Update, OnDestroy), Invoke, coroutines and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;

        public virtual string name { get; set; } = string.Empty;

        public int GetInstanceID() => m_Id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && m_Destroyed;
        public override int GetHashCode() => m_Id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Destroys the object at the end of the frame (or after t seconds), as Unity does.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            if (t > 0f) StandInPlayer.After(t, () => Destroy(obj));
            else StandInPlayer.s_PendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps only a root GameObject, or a component on one, across loads; in this
            // stub the whole root hierarchy of any object is moved to the kept scene.
            if (go != null) go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.s_DontDestroy;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent, false);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        /// <summary>Deep-copies the GameObject hierarchy with its components; references inside the copy point to the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // In this stub an asset comes back as the same object, unlike Unity, which returns a
            // new copy.
            if (original is Sprite || original is TextAsset || original is AudioClip || original is Texture) return original;
            GameObject srcGo = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copyGo = CopyHierarchy(srcGo, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            }
            copyGo.name = srcGo.name + "(Clone)";
            if (parent != null) copyGo.transform.SetParent(parent, worldPositionStays);
            else copyGo.m_Scene = SceneManagement.SceneManager.s_Active;
            copyGo.transform.localPosition = srcGo.transform.localPosition;
            StandInPlayer.Awaken(copyGo);
            return original is GameObject ? (T)(Object)copyGo : (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            src.transform.CopyTo(go.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                foreach (FieldInfo f in AllFields(c.GetType())) f.SetValue(copy, f.GetValue(c));
                copy.m_GameObject = go;
                copy.name = go.name;
                copy.m_Started = false;
                copy.m_Awoken = false;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
            {
                if (child.m_Destroyed || child.gameObject.m_Destroyed) continue;
                GameObject cc = CopyHierarchy(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
                child.CopyTo(cc.transform);
            }
            return go;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in AllFields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
                else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object te)) copy.SetValue(te, i);
                    f.SetValue(c, copy);
                }
                else if (v is ICloneableEvent ev) f.SetValue(c, ev.CloneEvent());
                else if (v is IList list && !(v is Array) && f.FieldType.IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object te) ? te : e);
                    f.SetValue(c, copy);
                }
            }
        }

        /// <summary>Fields a copy carries: every field of an engine component, the serialized ones of a game's.</summary>
        internal static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((t.Namespace ?? "").StartsWith("UnityEngine") || IsSerialized(f))
                        yield return f;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
    }

    /// <summary>Marks engine values that must not be shared between an original and its copy (events).</summary>
    internal interface ICloneableEvent
    {
        object CloneEvent();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneManagement.Scene.Data m_Scene;
        readonly RectTransform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_Transform = new RectTransform { m_GameObject = this, name = name };
            m_Components.Add(m_Transform);
            m_Scene = SceneManagement.SceneManager.s_Loading ?? SceneManagement.SceneManager.s_Active;
            StandInPlayer.s_Objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        public SceneManagement.Scene scene => new SceneManagement.Scene(m_Transform.root.gameObject.m_Scene);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (!was && activeInHierarchy) StandInPlayer.Awaken(this);
            else if (was && !activeInHierarchy) StandInPlayer.Disable(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            c.name = name;
            m_Components.Add(c);
            if (activeInHierarchy && SceneManagement.SceneManager.s_Loading == null) StandInPlayer.Awaken(c);
            return c;
        }

        /// <summary>Finds the component; in the blank scene a missing one is added blank.</summary>
        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            // Unity returns null for a missing component; this stub adds and fills one for any
            // concrete component type, so the call never yields null for such a type.
            if (found == null && !typeof(T).IsAbstract && !typeof(T).IsInterface && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                found = AddComponent(typeof(T));
                BlankScene.Fill((Component)found);
            }
            return (T)found;
        }

        public Component GetComponent(Type type) =>
            m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transform) Collect(c.gameObject, list, includeInactive);
        }

        /// <summary>
        /// In this stub a tag that is not defined gives an empty array, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            StandInPlayer.s_Objects.Where(g => !g.m_Destroyed && g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>Calls the named method (private ones too) on every component of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = StandInPlayer.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                StandInPlayer.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Started;
        internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        /// <summary>A component's name is its GameObject's, as in Unity.</summary>
        public override string name { get => m_GameObject?.name ?? base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string t) => m_GameObject.tag == t;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy) StandInPlayer.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal MonoBehaviour m_Owner;
        internal object m_Wait;
        internal int m_WaitFrame;
        internal bool m_AtEnd;
        internal bool m_Done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = this };
            co.m_Stack.Push(routine);
            StandInPlayer.s_Coroutines.Add(co);
            StandInPlayer.Resume(co);
            return co;
        }

        /// <summary>Stops the coroutine: it resumes no more.</summary>
        public void StopCoroutine(Coroutine routine) => routine.m_Done = true;

        public void Invoke(string methodName, float time) =>
            StandInPlayer.After(time, () => StandInPlayer.Message(this, methodName), this);
    }
}
