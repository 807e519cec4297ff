// Stand-in for the UFPS global event system (vp_GlobalEvent, vp_GlobalEventReturn, vp_GlobalCallback): events by name, written from the game's calls.
using System;
using System.Collections.Generic;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);
public delegate void vp_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);
public delegate R vp_GlobalCallbackReturn<R>();
public delegate R vp_GlobalCallbackReturn<T, R>(T arg1);

// Receivers kept by event name; sending a name nobody registered does nothing.
internal static class vp_GlobalEventTable
{
    /// <summary>
    /// A null name or callback is ignored in this stub, while UFPS's vp_GlobalEvent.Register throws
    /// ArgumentNullException for them.
    /// </summary>
    public static void Add(Dictionary<string, Delegate> table, string name, Delegate callback)
    {
        if (name == null || callback == null)
        {
            return;
        }
        Delegate old;
        table.TryGetValue(name, out old);
        table[name] = Delegate.Combine(old, callback);
    }

    public static void Remove(Dictionary<string, Delegate> table, string name, Delegate callback)
    {
        Delegate old;
        if (name == null || callback == null || !table.TryGetValue(name, out old))
        {
            return;
        }
        Delegate rest = Delegate.Remove(old, callback);
        if (rest == null)
        {
            table.Remove(name);
        }
        else
        {
            table[name] = rest;
        }
    }

    public static Delegate Get(Dictionary<string, Delegate> table, string name)
    {
        Delegate d;
        if (name == null || !table.TryGetValue(name, out d))
        {
            return null;
        }
        return d;
    }
}

public static class vp_GlobalEvent
{
    private static Dictionary<string, Delegate> m_table = new Dictionary<string, Delegate>();

    public static void Register(string name, vp_GlobalCallback callback)
    {
        vp_GlobalEventTable.Add(m_table, name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallback callback)
    {
        vp_GlobalEventTable.Remove(m_table, name, callback);
    }

    public static void Send(string name)
    {
        vp_GlobalCallback d = vp_GlobalEventTable.Get(m_table, name) as vp_GlobalCallback;
        if (d != null)
        {
            d();
        }
    }
}

public static class vp_GlobalEvent<T>
{
    private static Dictionary<string, Delegate> m_table = new Dictionary<string, Delegate>();

    public static void Register(string name, vp_GlobalCallback<T> callback)
    {
        vp_GlobalEventTable.Add(m_table, name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallback<T> callback)
    {
        vp_GlobalEventTable.Remove(m_table, name, callback);
    }

    public static void Send(string name, T arg1)
    {
        vp_GlobalCallback<T> d = vp_GlobalEventTable.Get(m_table, name) as vp_GlobalCallback<T>;
        if (d != null)
        {
            d(arg1);
        }
    }
}

public static class vp_GlobalEvent<T, U>
{
    private static Dictionary<string, Delegate> m_table = new Dictionary<string, Delegate>();

    public static void Register(string name, vp_GlobalCallback<T, U> callback)
    {
        vp_GlobalEventTable.Add(m_table, name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallback<T, U> callback)
    {
        vp_GlobalEventTable.Remove(m_table, name, callback);
    }

    public static void Send(string name, T arg1, U arg2)
    {
        vp_GlobalCallback<T, U> d = vp_GlobalEventTable.Get(m_table, name) as vp_GlobalCallback<T, U>;
        if (d != null)
        {
            d(arg1, arg2);
        }
    }
}

public static class vp_GlobalEvent<T, U, V>
{
    private static Dictionary<string, Delegate> m_table = new Dictionary<string, Delegate>();

    public static void Register(string name, vp_GlobalCallback<T, U, V> callback)
    {
        vp_GlobalEventTable.Add(m_table, name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallback<T, U, V> callback)
    {
        vp_GlobalEventTable.Remove(m_table, name, callback);
    }

    public static void Send(string name, T arg1, U arg2, V arg3)
    {
        vp_GlobalCallback<T, U, V> d = vp_GlobalEventTable.Get(m_table, name) as vp_GlobalCallback<T, U, V>;
        if (d != null)
        {
            d(arg1, arg2, arg3);
        }
    }
}

// Asks the registered receiver for a value; with no receiver the answer is the type's default.
public static class vp_GlobalEventReturn<R>
{
    private static Dictionary<string, Delegate> m_table = new Dictionary<string, Delegate>();

    public static void Register(string name, vp_GlobalCallbackReturn<R> callback)
    {
        vp_GlobalEventTable.Add(m_table, name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallbackReturn<R> callback)
    {
        vp_GlobalEventTable.Remove(m_table, name, callback);
    }

    public static R Send(string name)
    {
        vp_GlobalCallbackReturn<R> d = vp_GlobalEventTable.Get(m_table, name) as vp_GlobalCallbackReturn<R>;
        if (d == null)
        {
            return default(R);
        }
        return d();
    }
}

public static class vp_GlobalEventReturn<T, R>
{
    private static Dictionary<string, Delegate> m_table = new Dictionary<string, Delegate>();

    public static void Register(string name, vp_GlobalCallbackReturn<T, R> callback)
    {
        vp_GlobalEventTable.Add(m_table, name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallbackReturn<T, R> callback)
    {
        vp_GlobalEventTable.Remove(m_table, name, callback);
    }

    public static R Send(string name, T arg1)
    {
        vp_GlobalCallbackReturn<T, R> d = vp_GlobalEventTable.Get(m_table, name) as vp_GlobalCallbackReturn<T, R>;
        if (d == null)
        {
            return default(R);
        }
        return d(arg1);
    }
}
