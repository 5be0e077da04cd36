// Stand-in for the Unity player loop: the host steps frames with a fixed Time.deltaTime; each frame runs Start,
// Update, coroutines, Invoke timers, the animation clips, the layout, end-of-frame coroutines and the destroys of that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandInPlayer
    {
        internal sealed class Timer
        {
            public float Due;
            public Action Action;
            public object Owner;
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Timer> s_Timers = new List<Timer>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Action> s_FrameStart = new List<Action>();
        static bool s_InEndPass;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Seconds one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Everything the game logs, in order (the host prints it, tests read it).</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Every frame advances time by the same FrameTime, unlike Unity, where deltaTime is
            // the measured length of the last frame.
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.s_TapFrame = Input.s_TapPending ? Time.frameCount : Input.s_TapFrame;
            Input.s_TapPending = false;

            foreach (Action a in s_FrameStart.ToArray()) { s_FrameStart.Remove(a); a(); }

            StartNew();

            foreach (MonoBehaviour b in Live().ToArray())
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Message(b, "Update");

            foreach (Timer t in s_Timers.Where(t => t.Due <= Time.time + 1e-4f).ToArray())
            {
                s_Timers.Remove(t);
                if (!(t.Owner is Object o) || o) t.Action();
            }

            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && !(co.m_Wait is WaitForEndOfFrame) && Ready(co)) Resume(co);

            Animation.StepAll(FrameTime);
            StartNew();

            // The canvases lay out before the frame ends: scroll views place their content's cells by the scroll.
            foreach (UI.ScrollRect s in AllComponents().OfType<UI.ScrollRect>().ToArray()) s.Layout();

            s_InEndPass = true;
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_Wait is WaitForEndOfFrame && (!co.m_AtEnd || Time.frameCount > co.m_WaitFrame)) Resume(co);
            s_InEndPass = false;

            foreach (Object o in s_PendingDestroy.ToArray()) DestroyNow(o);
            s_PendingDestroy.Clear();
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>Start for the behaviours made since the last pass, before they update or the frame ends.</summary>
        static void StartNew()
        {
            foreach (MonoBehaviour b in Live().ToArray())
                if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Message(b, "Start");
                }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Forgets every object, scene, coroutine and timer (a fresh start of the player).</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_Objects.ToArray()) g.m_Destroyed = true;
            foreach (Component c in s_Objects.SelectMany(g => g.m_Components)) c.m_Destroyed = true;
            s_Objects.Clear(); s_Coroutines.Clear(); s_Timers.Clear(); s_PendingDestroy.Clear(); s_FrameStart.Clear();
            Log.Clear();
            Animation.s_Playing.Clear();
            Time.time = 0; Time.frameCount = 0;
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>The live root objects of every loaded scene, in the order they were made.</summary>
        public static GameObject[] Roots() =>
            s_Objects.Where(g => !g.m_Destroyed && g.transform.parent == null && g.activeSelf).ToArray();

        internal static IEnumerable<MonoBehaviour> Live() =>
            s_Objects.Where(g => !g.m_Destroyed).SelectMany(g => g.m_Components).OfType<MonoBehaviour>();

        internal static IEnumerable<Component> AllComponents() =>
            s_Objects.Where(g => !g.m_Destroyed && g.activeInHierarchy).SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed);

        internal static void After(float seconds, Action action, object owner = null) =>
            s_Timers.Add(new Timer { Due = Time.time + seconds, Action = action, Owner = owner });

        #region Life cycle

        /// <summary>Awake and OnEnable for every component of the hierarchy that is active now.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) Awaken(c);
            foreach (Transform child in go.transform) Awaken(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (c.m_Destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Message(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.m_Destroyed) Message(c, "OnEnable");
        }

        /// <summary>OnDisable for the hierarchy; its coroutines stop as Unity stops them.</summary>
        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.enabled && c.m_Awoken) Message(c, "OnDisable");
                foreach (Coroutine co in s_Coroutines) if (ReferenceEquals(co.m_Owner, c)) co.m_Done = true;
            }
            foreach (Transform child in go.transform) Disable(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = go.transform.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && c.m_Awoken && c.gameObject.activeInHierarchy) Message(c, "OnDisable");
                if (c.m_Awoken) Message(c, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                foreach (Coroutine co in s_Coroutines) if (ReferenceEquals(co.m_Owner, c)) co.m_Done = true;
                s_Timers.RemoveAll(tm => ReferenceEquals(tm.Owner, c));
            }
            else obj.m_Destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_Methods[(type, name)] = m;
        }

        /// <summary>Calls a message method if the component has it; an IEnumerator one runs as a coroutine.</summary>
        internal static void Message(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(c, m, null);
        }

        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            object ret;
            try
            {
                ret = m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            // Any message here that returns an IEnumerator starts as a coroutine, Awake and Update
            // included, while Unity runs only Start and some event messages as coroutines.
            if (ret is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
        }

        #endregion

        #region Coroutines

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case null: return Time.frameCount > co.m_WaitFrame;
                case WaitForSeconds w: return Time.time + 1e-4f >= w.m_Until;
                case WaitForSecondsRealtime w: return Time.time + 1e-4f >= w.m_Until;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction c: return !c.keepWaiting;
                default: return Time.frameCount > co.m_WaitFrame;
            }
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal static void Resume(Coroutine co)
        {
            if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; return; }
            co.m_Wait = null;
            while (co.m_Stack.Count > 0 && !co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds ws) ws.m_Until = Time.time + ws.m_Seconds;
                if (y is WaitForSecondsRealtime wr) wr.m_Until = Time.time + wr.m_Seconds;
                if (y is CustomYieldInstruction c && !c.keepWaiting) continue;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                co.m_AtEnd = s_InEndPass;
                return;
            }
            co.m_Done = true;
        }

        #endregion
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_Until;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Counts game time here, the same clock as WaitForSeconds, while Unity's
    /// WaitForSecondsRealtime counts unscaled real time.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_Until;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
        public override bool keepWaiting => Time.time + 1e-4f < m_Until;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// A handler added after Complete has run is never called here; Unity calls a handler added
        /// to an already completed operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
