// Stand-in for the Unity engine: Animator (parameters, current state per layer, state lengths and animation events from a layout string), legacy Animation, AnimationClip, controllers, ParticleSystem and NavMeshAgent, and WorldTick that advances them once a frame. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        BasedOnRenderers = 1,
        CullCompletely = 2
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    // One state (or legacy clip) read from a layout string "Name:length[:method@time,method@time][:loop];Name2:...".
    // A name may carry its layer index as "1/Name". Times are in seconds. Optional parts stand in for the
    // controller's transitions: "Param=value[&Param2=value]" enters the state when the parameters come to
    // match (as from Any State; a bool or trigger is "Param=true"), "->Next" enters Next when a
    // state that does not loop has run its length.
    internal sealed class StateSpec
    {
        public string Name;
        public string FullPath;
        public int Layer;
        public float Length = 1f;
        public bool Loop;
        public string Next;
        public List<KeyValuePair<string, string>> When = new List<KeyValuePair<string, string>>();
        public List<KeyValuePair<float, string>> Events = new List<KeyValuePair<float, string>>();

        public static List<StateSpec> Parse(string text)
        {
            List<StateSpec> list = new List<StateSpec>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            foreach (string entry in text.Split(';'))
            {
                string e = entry.Trim();
                if (e.Length == 0)
                {
                    continue;
                }
                string[] parts = e.Split(':');
                StateSpec s = new StateSpec();
                string name = parts[0].Trim();
                int slash = name.IndexOf('/');
                if (slash > 0)
                {
                    int.TryParse(name.Substring(0, slash), out s.Layer);
                    name = name.Substring(slash + 1);
                }
                int dot = name.LastIndexOf('.');
                s.Name = dot >= 0 ? name.Substring(dot + 1) : name;
                s.FullPath = dot >= 0 ? name : "Base Layer." + name;
                float len;
                if (parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out len))
                {
                    s.Length = len;
                }
                for (int i = 2; i < parts.Length; i++)
                {
                    string p = parts[i].Trim();
                    if (p == "loop")
                    {
                        s.Loop = true;
                        continue;
                    }
                    if (p.StartsWith("->", StringComparison.Ordinal))
                    {
                        s.Next = p.Substring(2).Trim();
                        continue;
                    }
                    if (p.IndexOf('=') > 0)
                    {
                        foreach (string c in p.Split('&'))
                        {
                            int eq = c.IndexOf('=');
                            if (eq > 0)
                            {
                                s.When.Add(new KeyValuePair<string, string>(c.Substring(0, eq).Trim(), c.Substring(eq + 1).Trim()));
                            }
                        }
                        continue;
                    }
                    foreach (string ev in p.Split(','))
                    {
                        int at = ev.IndexOf('@');
                        if (at <= 0)
                        {
                            continue;
                        }
                        float t;
                        float.TryParse(ev.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out t);
                        s.Events.Add(new KeyValuePair<float, string>(t, ev.Substring(0, at).Trim()));
                    }
                }
                s.Events.Sort((a, b) => a.Key.CompareTo(b.Key));
                list.Add(s);
            }
            return list;
        }

        // Sends the events whose time lies in [from, to) of a state's own clock (cycles repeat when looping).
        public void FireEvents(GameObject go, float from, float to)
        {
            if (Events.Count == 0 || go == null || to <= from)
            {
                return;
            }
            if (!Loop || Length <= 0f)
            {
                foreach (KeyValuePair<float, string> ev in Events.ToArray())
                {
                    if (ev.Key >= from && ev.Key < to)
                    {
                        go.SendMessage(ev.Value, SendMessageOptions.DontRequireReceiver);
                    }
                }
                return;
            }
            double cycle = Math.Floor(from / Length);
            while (cycle * Length < to)
            {
                foreach (KeyValuePair<float, string> ev in Events.ToArray())
                {
                    double t = cycle * Length + ev.Key;
                    if (t >= from && t < to)
                    {
                        go.SendMessage(ev.Value, SendMessageOptions.DontRequireReceiver);
                    }
                }
                cycle += 1;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal string m_FullPath;
        internal float m_Time;
        internal float m_Length;
        internal bool m_Loop;
        internal float m_Speed;

        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(name) || m_Name == null)
            {
                return false;
            }
            return name == m_Name || name == m_FullPath || name.EndsWith("." + m_Name, StringComparison.Ordinal);
        }

        public bool IsTag(string tag)
        {
            return false;
        }

        public float normalizedTime { get { return m_Length > 0f ? m_Time / m_Length : 0f; } }
        public float length { get { return m_Length; } }
        public bool loop { get { return m_Loop; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return 1f; } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash(m_FullPath ?? ""); } }
        public int nameHash { get { return fullPathHash; } }
        public int tagHash { get { return 0; } }
    }

    public class RuntimeAnimatorController : Object
    {
        // The layout may give the controller its states (same form as Animator.states).
        public string states;

        public virtual AnimationClip[] animationClips
        {
            get { return new AnimationClip[0]; }
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController()
        {
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                states = value != null ? value.states : null;
            }
        }

        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip c;
                return m_Overrides.TryGetValue(name, out c) ? c : null;
            }
            set
            {
                if (value == null)
                {
                    m_Overrides.Remove(name);
                }
                else
                {
                    m_Overrides[name] = value;
                }
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip != null ? this[clip.name] : null; }
            set
            {
                if (clip != null)
                {
                    this[clip.name] = value;
                }
            }
        }

        public override AnimationClip[] animationClips
        {
            get { return m_Controller != null ? m_Controller.animationClips : new AnimationClip[0]; }
        }
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_All = new List<Animator>();

        // Layout: "Name:length[:method@time,...][:loop];..." (first state of a layer is its default state).
        public string states;
        public float speed = 1f;
        public bool applyRootMotion;
        public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public Avatar avatar;
        private RuntimeAnimatorController m_Controller;
        public bool logWarnings = true;
        public bool fireEvents = true;

        private sealed class LayerState
        {
            public StateSpec Spec;
            public float Time;
            public float Weight;
        }

        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, LayerState> m_Layers = new Dictionary<int, LayerState>();
        [NonSerialized]
        private List<StateSpec> m_Specs;
        [NonSerialized]
        private string m_ParsedFrom;

        public Animator()
        {
            s_All.Add(this);
        }

        private static readonly uint[] s_Crc = MakeCrcTable();

        private static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[i] = c;
            }
            return table;
        }

        // A new controller starts again from its default states.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_Layers.Clear();
            }
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (char ch in name ?? "")
            {
                crc = s_Crc[(crc ^ (byte)ch) & 0xFF] ^ (crc >> 8);
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        private List<StateSpec> Specs
        {
            get
            {
                string src = !string.IsNullOrEmpty(states) ? states : (runtimeAnimatorController != null ? runtimeAnimatorController.states : null);
                if (m_Specs == null || !ReferenceEquals(src, m_ParsedFrom))
                {
                    m_Specs = StateSpec.Parse(src);
                    m_ParsedFrom = src;
                }
                return m_Specs;
            }
        }

        private LayerState Layer(int layer)
        {
            LayerState ls;
            if (!m_Layers.TryGetValue(layer, out ls))
            {
                ls = new LayerState();
                ls.Weight = layer == 0 ? 1f : 0f;
                foreach (StateSpec s in Specs)
                {
                    if (s.Layer == layer)
                    {
                        ls.Spec = s;
                        break;
                    }
                }
                m_Layers[layer] = ls;
            }
            return ls;
        }

        private StateSpec FindSpec(string name, int layer)
        {
            string shortName = name;
            int dot = name.LastIndexOf('.');
            if (dot >= 0)
            {
                shortName = name.Substring(dot + 1);
            }
            foreach (StateSpec s in Specs)
            {
                if ((layer < 0 || s.Layer == layer) && (s.Name == name || s.FullPath == name || s.Name == shortName))
                {
                    return s;
                }
            }
            StateSpec made = new StateSpec();
            made.Name = shortName;
            made.FullPath = dot >= 0 ? name : "Base Layer." + name;
            made.Layer = layer < 0 ? 0 : layer;
            return made;
        }

        private StateSpec FindSpec(int hash, int layer)
        {
            foreach (StateSpec s in Specs)
            {
                if ((layer < 0 || s.Layer == layer) && (StringToHash(s.Name) == hash || StringToHash(s.FullPath) == hash))
                {
                    return s;
                }
            }
            StateSpec made = new StateSpec();
            made.Name = "";
            made.FullPath = "";
            made.Layer = layer < 0 ? 0 : layer;
            return made;
        }

        private void Enter(StateSpec spec, int layer, float normalizedTime)
        {
            LayerState ls = Layer(layer < 0 ? spec.Layer : layer);
            bool same = ls.Spec != null && ls.Spec.FullPath == spec.FullPath;
            if (same && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            ls.Spec = spec;
            ls.Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * spec.Length;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(FindSpec(stateName, layer), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(FindSpec(stateNameHash, layer), layer, normalizedTime);
        }

        // Transitions are not blended: the new state starts at once.
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTime);
        }

        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, layer, normalizedTime);
        }

        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer = -1, float fixedTime = 0f)
        {
            StateSpec s = FindSpec(stateName, layer);
            Enter(s, layer, s.Length > 0f ? fixedTime / s.Length : 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState ls = Layer(layerIndex);
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (ls.Spec != null)
            {
                info.m_Name = ls.Spec.Name;
                info.m_FullPath = ls.Spec.FullPath;
                info.m_Length = ls.Spec.Length;
                info.m_Loop = ls.Spec.Loop;
            }
            info.m_Time = ls.Time;
            info.m_Speed = 1f;
            return info;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public bool HasState(int layerIndex, int stateID)
        {
            foreach (StateSpec s in Specs)
            {
                if (s.Layer == layerIndex && (StringToHash(s.Name) == stateID || StringToHash(s.FullPath) == stateID))
                {
                    return true;
                }
            }
            return false;
        }

        public int layerCount
        {
            get
            {
                int n = 1;
                foreach (StateSpec s in Specs)
                {
                    n = Math.Max(n, s.Layer + 1);
                }
                foreach (int l in m_Layers.Keys)
                {
                    n = Math.Max(n, l + 1);
                }
                return n;
            }
        }

        public float GetLayerWeight(int layerIndex)
        {
            return Layer(layerIndex).Weight;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Layer(layerIndex).Weight = weight;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public void SetFloat(int id, float value)
        {
            m_Floats[id] = value;
            Transitions();
        }

        public float GetFloat(int id)
        {
            float v;
            return m_Floats.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public void SetInteger(int id, int value)
        {
            m_Ints[id] = value;
            Transitions();
        }

        public int GetInteger(int id)
        {
            int v;
            return m_Ints.TryGetValue(id, out v) ? v : 0;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public void SetBool(int id, bool value)
        {
            m_Bools[id] = value;
            Transitions();
        }

        public bool GetBool(int id)
        {
            bool v;
            return m_Bools.TryGetValue(id, out v) && v;
        }

        // A trigger stays set until ResetTrigger.
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { m_Bools[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_Bools[id] = false; }

        private bool Holds(KeyValuePair<string, string> cond)
        {
            int id = StringToHash(cond.Key);
            string want = cond.Value;
            int i;
            float f;
            bool b;
            if (m_Ints.TryGetValue(id, out i))
            {
                return int.TryParse(want, out int wi) && wi == i;
            }
            if (m_Floats.TryGetValue(id, out f))
            {
                return float.TryParse(want, NumberStyles.Float, CultureInfo.InvariantCulture, out float wf) && Math.Abs(wf - f) < 1e-4f;
            }
            m_Bools.TryGetValue(id, out b);
            return want == "true" ? b : (want == "false" ? !b : want == "0");
        }

        // Enters, on each layer, the first state whose parameter conditions all hold (if not already in it).
        private void Transitions()
        {
            HashSet<int> done = new HashSet<int>();
            foreach (StateSpec s in Specs)
            {
                if (s.When.Count == 0 || done.Contains(s.Layer))
                {
                    continue;
                }
                bool all = true;
                foreach (KeyValuePair<string, string> c in s.When)
                {
                    all &= Holds(c);
                }
                if (all)
                {
                    done.Add(s.Layer);
                    LayerState ls = Layer(s.Layer);
                    if (ls.Spec != s)
                    {
                        ls.Spec = s;
                        ls.Time = 0f;
                    }
                }
            }
        }

        public void Rebind()
        {
            m_Layers.Clear();
        }

        public bool isInitialized
        {
            get { return true; }
        }

        // Advances every layer's current state by deltaTime (scaled by speed) and sends its animation events.
        public void Update(float deltaTime)
        {
            float dt = deltaTime * speed;
            if (dt <= 0f)
            {
                return;
            }
            if (m_Layers.Count == 0)
            {
                Layer(0);
            }
            foreach (LayerState ls in new List<LayerState>(m_Layers.Values))
            {
                if (ls.Spec == null)
                {
                    continue;
                }
                StateSpec spec = ls.Spec;
                float from = ls.Time;
                ls.Time += dt;
                if (fireEvents)
                {
                    spec.FireEvents(gameObject, from, ls.Time);
                }
                if (ls.Spec == spec && !spec.Loop && !string.IsNullOrEmpty(spec.Next) && ls.Time >= spec.Length)
                {
                    float over = ls.Time - spec.Length;
                    ls.Spec = FindSpec(spec.Next, spec.Layer);
                    ls.Time = 0f;
                    if (fireEvents)
                    {
                        ls.Spec.FireEvents(gameObject, 0f, over);
                    }
                    ls.Time = over;
                }
            }
        }

        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(a => a == null);
            foreach (Animator a in s_All.ToArray())
            {
                if (WorldTick.Live(a))
                {
                    a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        // A placeholder clip lasts one second.
        internal float m_Length = 1f;
        internal StateSpec m_Spec;

        public float length { get { return m_Length; } }
        public WrapMode wrapMode = WrapMode.Default;
        public bool legacy = true;
        public float frameRate = 30f;
    }

    public class AnimationState
    {
        internal StateSpec m_Spec;
        internal bool m_Enabled;

        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public float weight = 1f;
        public int layer;
        public WrapMode wrapMode = WrapMode.Default;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public float length { get { return clip != null ? clip.length : m_Spec.Length; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        internal static readonly List<Animation> s_All = new List<Animation>();

        // Layout: clips as "Name:length[:method@time,...][:loop];..."; the first is the default clip.
        public string states;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        public AnimationClip clip;

        private readonly List<AnimationState> m_States = new List<AnimationState>();
        [NonSerialized]
        private string m_ParsedFrom;
        [NonSerialized]
        private bool m_WasLive;

        public Animation()
        {
            s_All.Add(this);
        }

        private void Sync()
        {
            if (ReferenceEquals(states, m_ParsedFrom))
            {
                return;
            }
            m_ParsedFrom = states;
            foreach (StateSpec s in StateSpec.Parse(states))
            {
                if (Find(s.Name) != null)
                {
                    continue;
                }
                AnimationClip c = new AnimationClip();
                c.name = s.Name;
                c.m_Length = s.Length;
                c.m_Spec = s;
                if (s.Loop)
                {
                    c.wrapMode = WrapMode.Loop;
                }
                AddClip(c, s.Name);
                if (clip == null)
                {
                    clip = c;
                }
            }
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        public AnimationState this[string name]
        {
            get
            {
                Sync();
                return Find(name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            Sync();
            return new List<AnimationState>(m_States).GetEnumerator();
        }

        public int GetClipCount()
        {
            Sync();
            return m_States.Count;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            RemoveClip(newName);
            AnimationState st = new AnimationState();
            st.name = newName;
            st.clip = clip;
            st.wrapMode = clip.wrapMode;
            st.m_Spec = clip.m_Spec ?? new StateSpec { Name = newName, FullPath = newName, Length = clip.length, Loop = clip.wrapMode == WrapMode.Loop };
            m_States.Add(st);
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            m_States.RemoveAll(s => s.clip == clip);
        }

        public bool Play()
        {
            Sync();
            return clip != null && Play(clip.name);
        }

        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            Sync();
            AnimationState st = Find(animation);
            if (st == null)
            {
                return false;
            }
            foreach (AnimationState s in m_States)
            {
                if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer))
                {
                    s.m_Enabled = false;
                    s.time = 0f;
                }
            }
            st.m_Enabled = true;
            st.time = 0f;
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            Play(animation, mode);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.m_Enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState st = Find(name);
            if (st != null)
            {
                st.m_Enabled = false;
                st.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in m_States)
            {
                s.time = 0f;
            }
        }

        public void Sample()
        {
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.m_Enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState st = Find(name);
            return st != null && st.m_Enabled;
        }

        private void Tick(float dt)
        {
            foreach (AnimationState s in m_States.ToArray())
            {
                if (!s.m_Enabled)
                {
                    continue;
                }
                float from = s.time;
                s.time += dt * s.speed;
                s.m_Spec.FireEvents(gameObject, from, s.time);
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever)
                {
                    continue;
                }
                if (s.time >= s.length)
                {
                    s.m_Enabled = false;
                    s.time = 0f;
                }
            }
        }

        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(a => a == null);
            foreach (Animation a in s_All.ToArray())
            {
                bool live = WorldTick.Live(a);
                // Like Unity, the default clip starts when the component becomes active and enabled.
                if (live && !a.m_WasLive && a.playAutomatically)
                {
                    a.Play();
                }
                a.m_WasLive = live;
                if (live)
                {
                    a.Tick(dt);
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        internal static readonly List<ParticleSystem> s_All = new List<ParticleSystem>();

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float playbackSpeed = 1f;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public float emissionRate = 10f;

        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;

        public ParticleSystem()
        {
            s_All.Add(this);
        }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public int particleCount { get { return 0; } }

        private ParticleSystem[] Tree(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Tree(withChildren))
            {
                if (!p.m_Playing || p.m_Paused)
                {
                    p.m_Time = p.m_Paused ? p.m_Time : 0f;
                }
                p.m_Playing = true;
                p.m_Paused = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Tree(withChildren))
            {
                p.m_Playing = false;
                p.m_Paused = false;
                p.m_Time = 0f;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Tree(withChildren))
            {
                if (p.m_Playing)
                {
                    p.m_Paused = true;
                }
            }
        }

        public void Clear(bool withChildren = true)
        {
        }

        public bool IsAlive(bool withChildren = true)
        {
            return m_Playing;
        }

        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(a => a == null);
            foreach (ParticleSystem p in s_All.ToArray())
            {
                if (p.gameObject == null || !p.gameObject.activeInHierarchy || !p.m_Playing || p.m_Paused)
                {
                    continue;
                }
                p.m_Time += dt * p.playbackSpeed;
                if (!p.loop && p.m_Time >= p.startDelay + p.duration + p.startLifetime)
                {
                    p.m_Playing = false;
                    p.m_Time = 0f;
                }
            }
        }
    }

    public class NavMeshAgent : Behaviour
    {
        internal static readonly List<NavMeshAgent> s_All = new List<NavMeshAgent>();

        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public int avoidancePriority = 50;
        public int areaMask = -1;

        [NonSerialized]
        private bool m_HasPath;
        [NonSerialized]
        private bool m_Stopped;
        [NonSerialized]
        private Vector3 m_Destination;
        [NonSerialized]
        private Vector3 m_Velocity;

        public NavMeshAgent()
        {
            s_All.Add(this);
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return true; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 desiredVelocity { get { return m_Velocity; } }
        public Vector3 steeringTarget { get { return destination; } }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }

        public bool isStopped
        {
            get { return m_Stopped; }
            set { m_Stopped = value; }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        public void Stop()
        {
            m_Stopped = true;
            m_Velocity = Vector3.zero;
        }

        public void Resume()
        {
            m_Stopped = false;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        // Moves straight toward the destination at speed, stopping at stoppingDistance.
        private void Tick(float dt)
        {
            m_Velocity = Vector3.zero;
            if (!m_HasPath || m_Stopped || dt <= 0f)
            {
                return;
            }
            Transform t = transform;
            Vector3 pos = t.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= Math.Max(stoppingDistance, 1e-4f))
            {
                return;
            }
            float step = Math.Min(speed * dt, dist - stoppingDistance);
            Vector3 dir = to / dist;
            m_Velocity = dir * speed;
            if (updatePosition)
            {
                t.position = pos + dir * step;
            }
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
        }

        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(a => a == null);
            foreach (NavMeshAgent a in s_All.ToArray())
            {
                if (WorldTick.Live(a))
                {
                    a.Tick(dt);
                }
            }
        }
    }

    // Advances the world once a frame; the player's frame loop calls Frame after the Update pass.
    internal static class WorldTick
    {
        internal static bool Live(Behaviour b)
        {
            return b != null && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy;
        }

        public static void Frame(float dt)
        {
            NavMeshAgent.TickAll(dt);
            Rigidbody.TickAll(dt);
            Physics.Step();
            Animator.TickAll(dt);
            Animation.TickAll(dt);
            ParticleSystem.TickAll(dt);
            AudioSource.TickAll(Time.unscaledDeltaTime);
        }
    }
}
