// Plain stand-in for the "Advanced C# Messenger" add-on: named broadcasts to listeners, with no argument or one.
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg);

/// <summary>Broadcasts with no argument. A broadcast nobody listens to does nothing.</summary>
public static class Messenger
{
	static readonly Dictionary<string, Callback> table = new Dictionary<string, Callback>();

	public static void AddListener(string name, Callback handler)
	{
		Callback d;
		table.TryGetValue(name, out d);
		table[name] = d + handler;
	}

	/// <summary>Removes one listener equal to handler (same method on the same object).</summary>
	public static void RemoveListener(string name, Callback handler)
	{
		Callback d;
		if (table.TryGetValue(name, out d)) table[name] = d - handler;
	}

	/// <summary>Calls the listeners there were when it began, so they may add or remove listeners meanwhile.</summary>
	public static void Broadcast(string name)
	{
		Callback d;
		if (table.TryGetValue(name, out d) && d != null) d();
	}
}

/// <summary>Broadcasts carrying one argument of type T; each T has its own listeners.</summary>
public static class Messenger<T>
{
	static readonly Dictionary<string, Callback<T>> table = new Dictionary<string, Callback<T>>();

	public static void AddListener(string name, Callback<T> handler)
	{
		Callback<T> d;
		table.TryGetValue(name, out d);
		table[name] = d + handler;
	}

	public static void RemoveListener(string name, Callback<T> handler)
	{
		Callback<T> d;
		if (table.TryGetValue(name, out d)) table[name] = d - handler;
	}

	public static void Broadcast(string name, T arg)
	{
		Callback<T> d;
		if (table.TryGetValue(name, out d) && d != null) d(arg);
	}
}
