// Stand-in for the UFPS target event system (vp_TargetEvent, vp_TargetEventReturn, vp_TargetEventOptions): events by target object and name, written from the game's calls.
using System;
using System.Collections.Generic;

[Flags]
public enum vp_TargetEventOptions
{
    Default = 0,
    DontRequireReceiver = 1
}

// Receivers kept per target object (by reference) and event name. A send that finds no receiver does nothing.
internal class vp_TargetEventTable
{
    private Dictionary<object, Dictionary<string, Delegate>> m_targets = new Dictionary<object, Dictionary<string, Delegate>>(ReferenceEqualityComparer.Instance);

    public void Add(object target, string name, Delegate callback)
    {
        if (target == null || name == null || callback == null)
        {
            return;
        }
        Dictionary<string, Delegate> names;
        if (!m_targets.TryGetValue(target, out names))
        {
            names = new Dictionary<string, Delegate>();
            m_targets[target] = names;
        }
        Delegate old;
        names.TryGetValue(name, out old);
        names[name] = Delegate.Combine(old, callback);
    }

    public void Remove(object target, string name, Delegate callback)
    {
        Dictionary<string, Delegate> names;
        if (target == null || name == null || callback == null || !m_targets.TryGetValue(target, out names))
        {
            return;
        }
        Delegate old;
        if (!names.TryGetValue(name, out old))
        {
            return;
        }
        Delegate rest = Delegate.Remove(old, callback);
        if (rest == null)
        {
            names.Remove(name);
            if (names.Count == 0)
            {
                m_targets.Remove(target);
            }
        }
        else
        {
            names[name] = rest;
        }
    }

    public Delegate Get(object target, string name)
    {
        Dictionary<string, Delegate> names;
        Delegate d;
        if (target == null || name == null || !m_targets.TryGetValue(target, out names) || !names.TryGetValue(name, out d))
        {
            return null;
        }
        return d;
    }
}

public static class vp_TargetEvent
{
    private static vp_TargetEventTable m_table = new vp_TargetEventTable();

    public static void Register(object target, string name, Action callback)
    {
        m_table.Add(target, name, callback);
    }

    public static void Unregister(object target, string name, Action callback)
    {
        m_table.Remove(target, name, callback);
    }

    /// <summary>
    /// The options argument is never read by any Send in this stub. A send with no receiver stays
    /// silent even without DontRequireReceiver, where UFPS reports the missing receiver as an
    /// error.
    /// </summary>
    public static void Send(object target, string name, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action d = m_table.Get(target, name) as Action;
        if (d != null)
        {
            d();
        }
    }
}

public static class vp_TargetEvent<T>
{
    private static vp_TargetEventTable m_table = new vp_TargetEventTable();

    public static void Register(object target, string name, Action<T> callback)
    {
        m_table.Add(target, name, callback);
    }

    public static void Unregister(object target, string name, Action<T> callback)
    {
        m_table.Remove(target, name, callback);
    }

    public static void Send(object target, string name, T arg1, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action<T> d = m_table.Get(target, name) as Action<T>;
        if (d != null)
        {
            d(arg1);
        }
    }
}

public static class vp_TargetEvent<T, U>
{
    private static vp_TargetEventTable m_table = new vp_TargetEventTable();

    public static void Register(object target, string name, Action<T, U> callback)
    {
        m_table.Add(target, name, callback);
    }

    public static void Unregister(object target, string name, Action<T, U> callback)
    {
        m_table.Remove(target, name, callback);
    }

    public static void Send(object target, string name, T arg1, U arg2, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action<T, U> d = m_table.Get(target, name) as Action<T, U>;
        if (d != null)
        {
            d(arg1, arg2);
        }
    }
}

public static class vp_TargetEvent<T, U, V>
{
    private static vp_TargetEventTable m_table = new vp_TargetEventTable();

    public static void Register(object target, string name, Action<T, U, V> callback)
    {
        m_table.Add(target, name, callback);
    }

    public static void Unregister(object target, string name, Action<T, U, V> callback)
    {
        m_table.Remove(target, name, callback);
    }

    public static void Send(object target, string name, T arg1, U arg2, V arg3, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action<T, U, V> d = m_table.Get(target, name) as Action<T, U, V>;
        if (d != null)
        {
            d(arg1, arg2, arg3);
        }
    }
}

// Asks the receiver registered on a target for a value; with no receiver the answer is the type's default.
public static class vp_TargetEventReturn<R>
{
    private static vp_TargetEventTable m_table = new vp_TargetEventTable();

    public static void Register(object target, string name, Func<R> callback)
    {
        m_table.Add(target, name, callback);
    }

    public static void Unregister(object target, string name, Func<R> callback)
    {
        m_table.Remove(target, name, callback);
    }

    public static R Send(object target, string name, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Func<R> d = m_table.Get(target, name) as Func<R>;
        if (d == null)
        {
            return default(R);
        }
        return d();
    }
}
