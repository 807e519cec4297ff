// Stand-in for the Unity engine: Animator (parameters, current state per layer, state lengths, animation events, simple transitions and child poses from a layout string), legacy Animation, AnimationClip, controllers, ParticleSystem, NavMeshAgent, and WorldTick that advances them once a frame. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    // One state (or legacy clip) read from a layout string, entries separated by ';':
    //   Name:length[:method@time,method@time][:Param=value&Param2=value][:->Next][:loop]
    // The parts after the length may come in any order. Times are in seconds; each method@time is an
    // animation event sent by SendMessage to the object's scripts when the state's clock passes it.
    // A name may carry its layer index ("1/ReloadRight") and a layer path ("BaseLayer.Dead").
    // "Param=value" stands in for the controller's transitions: when a Set call makes all of them hold,
    // the layer enters the state (a bool is "Param=true"). "->Next" enters Next once a state that does
    // not loop has run its length. "pose Child=(x,y,z)&Child2=(x,y,z)" stands in for a clip moving
    // bones: while the state plays on layer 0, those children of the animator's object stand at those
    // local positions (and go back where they began when a state without them plays).
    // A state the layout does not list lasts one second.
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
        public Dictionary<string, Vector3> Poses = new Dictionary<string, Vector3>();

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
                    if (p.StartsWith("pose ", StringComparison.Ordinal))
                    {
                        foreach (string c in p.Substring(5).Split('&'))
                        {
                            int eq = c.IndexOf('=');
                            string[] n = c.Substring(eq + 1).Trim().Trim('(', ')').Split(',');
                            s.Poses[c.Substring(0, eq).Trim()] = new Vector3(float.Parse(n[0], CultureInfo.InvariantCulture),
                                float.Parse(n[1], CultureInfo.InvariantCulture), float.Parse(n[2], CultureInfo.InvariantCulture));
                        }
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
                        // A method that no script defines is skipped silently, while Unity logs
                        // that the animation event has no receiver.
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

        // The short name, the full path, or the short name under any layer name ("BaseLayer.Dead").
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(m_Name))
            {
                return false;
            }
            // Here any name ending in "." plus the short name matches, whatever layer it names.
            // Unity matches only the state's full path or its short name.
            return name == m_Name || name == m_FullPath || name.EndsWith("." + m_Name, StringComparison.Ordinal);
        }

        public float normalizedTime { get { return m_Length > 0f ? m_Time / m_Length : 0f; } }
        public float length { get { return m_Length; } }
    }

    public class RuntimeAnimatorController : Object
    {
        // The layout may give the controller its states (same form as Animator.states).
        public string states;
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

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
                // With no override set this returns null. Unity instead gives back the
                // controller's original clip of that name.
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
                    // The Animator never reads these overrides back, so a state keeps the length
                    // and events from its layout. In Unity the overriding clip is the one that
                    // plays.
                    m_Overrides[name] = value;
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_All = new List<Animator>();

        // Layout: "Name:length[:method@time,...][:Param=value][:->Next][:loop][:pose Child=(x,y,z)];..." (see StateSpec);
        // the first state of a layer is its default state.
        public string states;
        public float speed = 1f;
        public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
        private RuntimeAnimatorController m_Controller;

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
        // Where each posed child stood before any pose moved it.
        private readonly Dictionary<Transform, Vector3> m_Rest = new Dictionary<Transform, Vector3>();
        [NonSerialized]
        private List<StateSpec> m_Specs;
        [NonSerialized]
        private string m_ParsedFrom;

        public Animator()
        {
            s_All.Add(this);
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

        // Parameter names are kept by a CRC-32 of the name.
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
                string src = !string.IsNullOrEmpty(states) ? states : (m_Controller != null ? m_Controller.states : null);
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

        // The state by short name or path; a state the layout does not list gets a one-second stand-in.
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
            // An unknown name still yields a state here, one second long, and Play enters it.
            // Unity only warns that the state could not be found and leaves the layer as it was.
            StateSpec made = new StateSpec();
            made.Name = shortName;
            made.FullPath = dot >= 0 ? name : "Base Layer." + name;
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

        // A hash of 0 means the layer's current state.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            StateSpec spec = null;
            if (stateNameHash == 0)
            {
                spec = Layer(layer < 0 ? 0 : layer).Spec;
            }
            else
            {
                foreach (StateSpec s in Specs)
                {
                    if ((layer < 0 || s.Layer == layer) && (StringToHash(s.Name) == stateNameHash || StringToHash(s.FullPath) == stateNameHash))
                    {
                        spec = s;
                        break;
                    }
                }
            }
            if (spec != null)
            {
                Enter(spec, layer, normalizedTime);
            }
        }

        // Transitions are not blended: the new state starts at once.
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTime);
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
            }
            info.m_Time = ls.Time;
            return info;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Layer(layerIndex).Weight = weight;
        }

        public void SetFloat(string name, float value)
        {
            // Any name is stored under its hash, whether or not the controller declares it. Unity
            // warns that a parameter that does not exist cannot be set, and ignores the call.
            m_Floats[StringToHash(name)] = value;
            Transitions();
        }

        public float GetFloat(string name)
        {
            float v;
            return m_Floats.TryGetValue(StringToHash(name), out v) ? v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[StringToHash(name)] = value;
            Transitions();
        }

        public int GetInteger(string name)
        {
            int v;
            return m_Ints.TryGetValue(StringToHash(name), out v) ? v : 0;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[StringToHash(name)] = value;
            Transitions();
        }

        private bool Holds(KeyValuePair<string, string> cond)
        {
            int id = StringToHash(cond.Key);
            string want = cond.Value;
            int i;
            float f;
            bool b;
            if (m_Ints.TryGetValue(id, out i))
            {
                int wi;
                return int.TryParse(want, NumberStyles.Integer, CultureInfo.InvariantCulture, out wi) && wi == i;
            }
            if (m_Floats.TryGetValue(id, out f))
            {
                float wf;
                return float.TryParse(want, NumberStyles.Float, CultureInfo.InvariantCulture, out wf) && Math.Abs(wf - f) < 1e-4f;
            }
            m_Bools.TryGetValue(id, out b);
            return want == "true" ? b : (want == "false" ? !b : want == "0");
        }

        // Enters, on each layer, the first state whose parameter conditions all hold (if not already in it).
        private void Transitions()
        {
            // The state changes inside the Set call itself. Unity evaluates transitions in the
            // animator's next update, so a state query made right after a Set still shows the old
            // state there.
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
                spec.FireEvents(gameObject, from, ls.Time);
                if (ls.Spec == spec && !spec.Loop && !string.IsNullOrEmpty(spec.Next) && ls.Time >= spec.Length)
                {
                    float over = ls.Time - spec.Length;
                    ls.Spec = FindSpec(spec.Next, spec.Layer);
                    ls.Time = 0f;
                    ls.Spec.FireEvents(gameObject, 0f, over);
                    ls.Time = over;
                }
            }
            Pose();
        }

        // Puts the children that a state poses where layer 0's current state wants them.
        private void Pose()
        {
            StateSpec current = Layer(0).Spec;
            foreach (StateSpec s in Specs)
            {
                foreach (string child in s.Poses.Keys)
                {
                    foreach (Transform t in transform)
                    {
                        if (t.name == child && !m_Rest.ContainsKey(t))
                        {
                            m_Rest[t] = t.localPosition;
                        }
                    }
                }
            }
            foreach (KeyValuePair<Transform, Vector3> rest in m_Rest)
            {
                Vector3 at;
                rest.Key.localPosition = current != null && current.Poses.TryGetValue(rest.Key.name, out at) ? at : rest.Value;
            }
        }

        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(a => a == null);
            foreach (Animator a in s_All.ToArray())
            {
                if (WorldTick.Live(a))
                {
                    a.Update(dt);
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        // A placeholder clip lasts one second.
        internal float m_Length = 1f;
        internal StateSpec m_Spec;
    }

    // A clip added to a legacy Animation, with its play clock.
    internal sealed class AnimationState
    {
        public string Name;
        public AnimationClip Clip;
        public StateSpec Spec;
        public bool Playing;
        public float Time;
    }

    public class Animation : Behaviour
    {
        internal static readonly List<Animation> s_All = new List<Animation>();

        // Layout: clips as "Name:length[:method@time,...][:loop];..."; the first is the default clip.
        public string states;
        public bool playAutomatically = true;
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
                if (s.Name == name)
                {
                    return s;
                }
            }
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            RemoveClip(newName);
            AnimationState st = new AnimationState();
            st.Name = newName;
            st.Clip = clip;
            st.Spec = clip.m_Spec ?? new StateSpec { Name = newName, FullPath = newName, Length = clip.m_Length };
            m_States.Add(st);
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.Name == clipName);
        }

        public bool Play()
        {
            Sync();
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            Sync();
            AnimationState st = Find(animation);
            if (st == null)
            {
                return false;
            }
            // Here every clip's time goes back to zero, the requested clip's included. Unity's
            // Play leaves an already playing clip where it is and only stops the others.
            foreach (AnimationState s in m_States)
            {
                s.Playing = false;
                s.Time = 0f;
            }
            st.Playing = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.Playing = false;
                s.Time = 0f;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.Playing)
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
            return st != null && st.Playing;
        }

        private void Tick(float dt)
        {
            foreach (AnimationState s in m_States.ToArray())
            {
                if (!s.Playing)
                {
                    continue;
                }
                float from = s.Time;
                s.Time += dt;
                s.Spec.FireEvents(gameObject, from, s.Time);
                if (!s.Spec.Loop && s.Time >= s.Spec.Length)
                {
                    s.Playing = false;
                    s.Time = 0f;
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

    // Effects are not simulated; Play is accepted.
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public class NavMeshAgent : Behaviour
    {
        internal static readonly List<NavMeshAgent> s_All = new List<NavMeshAgent>();

        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;

        [NonSerialized]
        private bool m_HasPath;
        [NonSerialized]
        private Vector3 m_Destination;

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
            // Any target is accepted and reported as reachable. Unity returns false when the agent
            // is not on a NavMesh, and it paths around obstacles instead of heading straight
            // there.
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        // Moves straight toward the destination at speed, stopping at stoppingDistance.
        private void Tick(float dt)
        {
            if (!m_HasPath || dt <= 0f)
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
            // The agent moves at full speed from the first frame, with no acceleration as Unity
            // has. The step is cut so it halts exactly stoppingDistance short: with speed 3.5, dt
            // 0.1 and a point 5 away with stoppingDistance 1, it moves 0.35.
            float step = Math.Min(speed * dt, dist - stoppingDistance);
            Vector3 dir = to / dist;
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
            AudioSource.TickAll(Time.unscaledDeltaTime);
        }
    }
}
