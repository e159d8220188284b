using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A value that tells its listeners when it is set; a listener whose owner has been destroyed is
/// dropped instead of called.
/// </summary>
public class Listenable<T>
{
	private T _value;
	private List<Tuple<MonoBehaviour, Action<T>>> listeners = new List<Tuple<MonoBehaviour, Action<T>>>();

	public T value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
			listeners.RemoveAll(l => l.First == null);
			foreach (Tuple<MonoBehaviour, Action<T>> listener in listeners.ToArray())
			{
				listener.Second(value);
			}
		}
	}

	public void Listen(MonoBehaviour owner, Action<T> listener)
	{
		listeners.Add(new Tuple<MonoBehaviour, Action<T>>(owner, listener));
	}
}
