// Stand-in of the Messenger and Callback scripts the game uses for its messages: AddListener and
// Broadcast for none, one and two arguments. A message with no listener is dropped.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

public static class Messenger
{
    static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    internal static void Add(string name, Delegate handler)
    {
        listeners[name] = listeners.TryGetValue(name, out Delegate d) ? Delegate.Combine(d, handler) : handler;
    }

    internal static T Get<T>(string name) where T : Delegate
    {
        return listeners.TryGetValue(name, out Delegate d) ? d as T : null;
    }

    public static void AddListener(string name, Callback handler) { Add(name, handler); }
    public static void Broadcast(string name) { Get<Callback>(name)?.Invoke(); }
}

public static class Messenger<T>
{
    public static void AddListener(string name, Callback<T> handler) { Messenger.Add(name, handler); }
    public static void Broadcast(string name, T arg1) { Messenger.Get<Callback<T>>(name)?.Invoke(arg1); }
}

public static class Messenger<T, U>
{
    public static void AddListener(string name, Callback<T, U> handler) { Messenger.Add(name, handler); }
    public static void Broadcast(string name, T arg1, U arg2) { Messenger.Get<Callback<T, U>>(name)?.Invoke(arg1, arg2); }
}
