// Stand-in for the Unity engine: coroutines and the things they yield (WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction,
// AsyncOperation, nested IEnumerator/Coroutine), and the Invoke/InvokeRepeating timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        private bool m_allow = true;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : m_progress; }
        }

        public bool allowSceneActivation
        {
            get { return m_allow; }
            set { m_allow = value; }
        }

        internal void Finish()
        {
            m_isDone = true;
            m_progress = 1f;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        internal object m_wait;
        internal float m_until;
        internal int m_frame;
        internal bool m_done;
        internal Coroutine m_waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
        }
    }

    internal static class Coroutines
    {
        internal enum Phase
        {
            Update,
            EndOfFrame,
            Fixed
        }

        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static void Clear()
        {
            s_running.Clear();
        }

        internal static void Start(Coroutine co)
        {
            s_running.Add(co);
            Step(co);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_owner == (object)owner && !co.m_done && match(co))
                {
                    co.m_done = true;
                    s_running.Remove(co);
                }
            }
        }

        // Runs the routine to its next yield and records what it waits for.
        private static void Step(Coroutine co)
        {
            if (co.m_done)
            {
                return;
            }
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                World.Report(e);
                more = false;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.m_routine.Current;
            co.m_wait = y;
            co.m_frame = Time.frameCount;
            if (y is WaitForSeconds)
            {
                co.m_until = Time.time + ((WaitForSeconds)y).m_seconds;
            }
            else if (y is IEnumerator && !(y is Coroutine))
            {
                Coroutine child = co.m_owner.StartCoroutine((IEnumerator)y);
                if (child == null || child.m_done)
                {
                    co.m_wait = null;
                    if (child != null)
                    {
                        Step(co);
                    }
                    return;
                }
                child.m_waiter = co;
                co.m_wait = child;
            }
            else if (y is Coroutine)
            {
                Coroutine child = (Coroutine)y;
                if (child.m_done)
                {
                    co.m_wait = null;
                    Step(co);
                    return;
                }
                child.m_waiter = co;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_running.Remove(co);
            Coroutine waiter = co.m_waiter;
            if (waiter != null && !waiter.m_done && waiter.m_wait == co)
            {
                waiter.m_wait = null;
                Step(waiter);
            }
        }

        private static bool Alive(Coroutine co)
        {
            MonoBehaviour mb = co.m_owner;
            return !mb.m_destroyed && mb.m_gameObject != null && mb.m_gameObject.activeInHierarchy;
        }

        internal static void Run(Phase phase)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                if (!Alive(co))
                {
                    co.m_done = true;
                    s_running.Remove(co);
                    continue;
                }
                if (Ready(co, phase))
                {
                    Step(co);
                }
            }
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_wait;
            if (w is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }
            if (w is WaitForFixedUpdate)
            {
                return phase == Phase.Fixed && Time.frameCount > co.m_frame;
            }
            if (phase != Phase.Update)
            {
                return false;
            }
            if (w is Coroutine)
            {
                return false;
            }
            if (Time.frameCount <= co.m_frame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.m_until;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return true;
        }
    }

    internal static class Invokes
    {
        private class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Clear()
        {
            s_entries.Clear();
        }

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_entries.Add(new Entry { Owner = owner, Method = method, Time = UnityEngine.Time.time + time, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_entries.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_entries.Exists(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        internal static void Run()
        {
            foreach (Entry e in s_entries.ToArray())
            {
                if (!s_entries.Contains(e) || UnityEngine.Time.time < e.Time)
                {
                    continue;
                }
                if (e.Owner.m_destroyed)
                {
                    s_entries.Remove(e);
                    continue;
                }
                if (!e.Owner.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (e.Repeat > 0f)
                {
                    e.Time += e.Repeat;
                }
                else
                {
                    s_entries.Remove(e);
                }
                MethodInfo m = Messages.Find(e.Owner.GetType(), e.Method, null);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                // When the only method of that name takes one parameter, it is called with null
                // here; Unity's Invoke calls only methods without parameters and logs an error for
                // others.
                World.Call(e.Owner, m, m.GetParameters().Length == 0 ? null : new object[] { null });
            }
        }
    }
}
