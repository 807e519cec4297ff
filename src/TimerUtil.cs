/*
 * Keeps a static list of pending timers that a single runner component checks every frame. The
 * static entry points create the runner on first use. Update collects every due timer into a
 * second list before calling any, so callbacks can add or cancel timers without disturbing the
 * pass. Each timer also carries a cancelled flag, because a timer already collected for this frame
 * must be skipped if an earlier callback cancelled it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delayed and repeating callbacks on the game clock (Time.time, so they stop while the game is
/// paused with timeScale 0). The timers are run by one hidden object that lives across scenes.
/// CancelAll(name) drops every pending timer whose callback method has that name.
/// </summary>
public class TimerUtil : MonoBehaviour
{
    public delegate void Callback();

    public delegate void ArgCallback(object arg);

    private class Event
    {
        /// <summary>
        /// The callback is stored as a plain Delegate, and m_hasArg decides which delegate type it
        /// is cast back to.
        /// </summary>
        public Delegate m_method;
        public object m_arg;
        public bool m_hasArg;
        public float m_dueTime;
        public float m_interval;
        public bool m_repeat;
        public bool m_cancelled;
    }

    private static TimerUtil m_instance;
    private static List<Event> m_events = new List<Event>();
    private static List<Event> m_running = new List<Event>();

    public static void In(float delay, Callback callback)
    {
        Add(callback, null, false, delay, 0f, false);
    }

    public static void In(float delay, ArgCallback callback, object arg)
    {
        Add(callback, arg, true, delay, 0f, false);
    }

    /// <summary>
    /// First call after delay, then again every interval until cancelled.
    /// </summary>
    public static void InSchedule(float delay, Callback callback, float interval)
    {
        Add(callback, null, false, delay, interval, true);
    }

    public static void CancelAll(string methodName)
    {
        for (int i = 0; i < m_events.Count; i++)
        {
            Event e = m_events[i];
            // Only the method name is compared, so timers of that method on every object and class
            // are cancelled.
            if (e.m_method != null && e.m_method.Method.Name == methodName)
            {
                e.m_cancelled = true;
            }
        }
        // Flagging before removing also stops timers already collected in this frame's running
        // list.
        m_events.RemoveAll(e => e.m_cancelled);
    }

    public static void DestroyAll()
    {
        for (int i = 0; i < m_events.Count; i++)
        {
            // These are flagged for the same reason, so that callbacks collected this frame skip
            // them.
            m_events[i].m_cancelled = true;
        }
        m_events.Clear();
    }

    private static void Add(Delegate method, object arg, bool hasArg, float delay, float interval, bool repeat)
    {
        // A null callback is ignored and adds no timer.
        if (method == null)
        {
            return;
        }
        EnsureRunner();
        Event e = new Event();
        e.m_method = method;
        e.m_arg = arg;
        e.m_hasArg = hasArg;
        // A negative delay is treated as 0. At Time.time 10, a delay of 2 makes the timer due at
        // 12, checked on the first frame at or after that.
        e.m_dueTime = Time.time + Mathf.Max(delay, 0f);
        e.m_interval = interval;
        e.m_repeat = repeat;
        m_events.Add(e);
    }

    private static void EnsureRunner()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("TimerUtil");
            UnityEngine.Object.DontDestroyOnLoad(go);
            m_instance = go.AddComponent<TimerUtil>();
        }
    }

    private void Update()
    {
        float now = Time.time;
        m_running.Clear();
        for (int i = 0; i < m_events.Count; i++)
        {
            if (m_events[i].m_dueTime <= now)
            {
                m_running.Add(m_events[i]);
            }
        }
        for (int i = 0; i < m_running.Count; i++)
        {
            Event e = m_running[i];
            if (e.m_cancelled)
            {
                continue;
            }
            if (e.m_repeat)
            {
                // Repeats are rescheduled from the current frame, not the old due time. Due 12,
                // run at 12.03 with interval 1 gives 13.03, so late frames do not pile up. An
                // interval of 0 runs every frame.
                e.m_dueTime = now + Mathf.Max(e.m_interval, 0f);
            }
            else
            {
                // A one-shot timer is removed before its call, so the callback can schedule itself
                // again.
                e.m_cancelled = true;
                m_events.Remove(e);
            }
            // A throwing callback is logged, and the remaining due timers still run.
            try
            {
                if (e.m_hasArg)
                {
                    ((ArgCallback)e.m_method)(e.m_arg);
                }
                else
                {
                    ((Callback)e.m_method)();
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
        m_running.Clear();
    }

    private void OnDestroy()
    {
        // The pending list is static and survives. The next Add creates a new runner for it.
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
}
