// Stand-in for the Unity engine (UnityEngine.Animation): clips come from the game's clip table
// (Resources "AnimationClips": name, length, loop, events, state keys); a clip runs for its length (times its
// speed), fires its events by SendMessage to its GameObject and sets the states its keys give (a panel's
// m_IsActive, a button's m_Interactable, a panel's m_AnchorMin / m_AnchorMax where the slide leaves it).
// Other property curves are art and are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        public AnimationEvent[] events = new AnimationEvent[0];
        internal AnimationStateKey[] m_Keys = new AnimationStateKey[0];
    }

    /// <summary>A key of a state curve: at its time the object at the path below the Animation's object takes the value (an anchor key: the point x, y).</summary>
    [Serializable]
    internal class AnimationStateKey
    {
        public float time;
        public string path;
        public string property;
        public float value;
        public float x, y;
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationState
    {
        internal AnimationClip m_Clip;
        internal Animation m_Owner;
        internal bool m_Playing;
        internal bool m_Queued;

        public string name => m_Clip.name;
        public AnimationClip clip => m_Clip;
        public float length => m_Clip.length;
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public bool enabled { get => m_Playing; set => m_Playing = value; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [Serializable]
        class ClipTable
        {
            public ClipRow[] Clips;
        }

        [Serializable]
        class ClipRow
        {
            public string Name;
            public float Length;
            public bool Loop;
            public AnimationEvent[] Events;
            public AnimationStateKey[] Keys;
        }

        static Dictionary<string, AnimationClip> s_Table;
        internal static readonly List<Animation> s_Playing = new List<Animation>();
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        /// <summary>The game's clip table, read once from Resources.</summary>
        static Dictionary<string, AnimationClip> Table
        {
            get
            {
                if (s_Table == null)
                {
                    s_Table = new Dictionary<string, AnimationClip>();
                    TextAsset asset = Resources.Load<TextAsset>("AnimationClips");
                    if (asset != null)
                        foreach (ClipRow row in JsonUtility.FromJson<ClipTable>(asset.text).Clips)
                            s_Table[row.Name] = new AnimationClip { name = row.Name, length = row.Length, isLooping = row.Loop, events = row.Events, m_Keys = row.Keys };
                }
                return s_Table;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                if (m_States.TryGetValue(name, out AnimationState s)) return s;
                // Any name in the game's clip table gives a state on any Animation in this stub,
                // unlike Unity, where only clips added to this component do.
                if (!Table.TryGetValue(name, out AnimationClip c)) return null;
                return m_States[name] = new AnimationState { m_Clip = c, m_Owner = this };
            }
        }

        public bool isPlaying => m_States.Values.Any(s => s.m_Playing);
        public bool IsPlaying(string name) => m_States.TryGetValue(name, out AnimationState s) && s.m_Playing;

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in m_States.Values)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.m_Playing = o.m_Queued = false;
            s.time = 0f;
            s.m_Playing = true;
            s.m_Queued = false;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            return true;
        }

        /// <summary>Plays the clip once the others of its layer end.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !m_States.Values.Any(o => o.m_Playing && o.layer == s.layer)) Play(animation);
            else s.m_Queued = true;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            // This stub returns the clip's own state, unlike Unity, whose PlayQueued plays and
            // returns a new duplicate state of the clip.
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States.Values) { s.m_Playing = s.m_Queued = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            if (m_States.TryGetValue(name, out AnimationState s)) { s.m_Playing = s.m_Queued = false; s.time = 0f; }
        }

        /// <summary>
        /// This stub enumerates only the states already looked up by name, unlike Unity, which
        /// enumerates a state for each clip on the component.
        /// </summary>
        public IEnumerator GetEnumerator() => m_States.Values.ToList().GetEnumerator();

        /// <summary>Sets the state the key gives to the object at its path.</summary>
        void SetState(AnimationStateKey k)
        {
            Transform t = transform;
            foreach (string part in k.path.Split('/')) t = t?.Find(part);
            if (t == null) return;
            if (k.property == "m_IsActive") t.gameObject.SetActive(k.value != 0f);
            else if (k.property == "m_Interactable")
                foreach (UI.Selectable b in t.GetComponents<UI.Selectable>()) b.interactable = k.value != 0f;
            else if (k.property.StartsWith("m_Anchor") && t is RectTransform rt)
            {
                if (k.property == "m_AnchorMin") rt.anchorMin = new Vector2(k.x, k.y);
                else rt.anchorMax = new Vector2(k.x, k.y);
            }
        }

        /// <summary>Advances every playing clip by the frame's time and fires the events it passes.</summary>
        internal static void StepAll(float dt)
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (a.m_Destroyed || a.gameObject == null || a.gameObject.m_Destroyed) { s_Playing.Remove(a); continue; }
                if (!a.isActiveAndEnabled) continue;
                a.Step(dt);
                if (!a.m_States.Values.Any(s => s.m_Playing || s.m_Queued)) s_Playing.Remove(a);
            }
        }

        void Step(float dt)
        {
            foreach (AnimationState s in m_States.Values.Where(x => x.m_Playing).ToArray())
            {
                if (!s.m_Playing) continue;
                float from = s.time, to = s.time + dt * s.speed;
                bool ends = !s.m_Clip.isLooping && to >= s.length - 1e-4f;
                s.time = to;
                foreach (AnimationEvent e in s.m_Clip.events ?? new AnimationEvent[0])
                    if ((e.time > from || (from == 0f && e.time <= 0f)) && (e.time <= to + 1e-4f || ends))
                    {
                        if (!s.m_Playing || m_Destroyed) break;
                        gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
                    }
                foreach (AnimationStateKey k in s.m_Clip.m_Keys)
                    if (s.m_Playing && (k.time > from || (from == 0f && k.time <= 0f)) && (k.time <= to + 1e-4f || ends)) SetState(k);
                if (s.m_Clip.isLooping)
                {
                    if (s.length > 0f && s.time >= s.length) s.time %= s.length;
                }
                else if (s.m_Playing && (s.speed >= 0f ? s.time >= s.length - 1e-4f : s.time <= 0f))
                {
                    s.m_Playing = false;
                    AnimationState next = m_States.Values.FirstOrDefault(q => q.m_Queued && q.layer == s.layer);
                    if (next != null) Play(next.name);
                }
            }
        }
    }
}
