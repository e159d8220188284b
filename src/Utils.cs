using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class Utils
{
	#region Fields
	public const bool DEBUG = true;
	public static readonly Color BUTTON_HOVER_COLOR = new Color(0.75f, 0.75f, 0.75f, 1f);
	public static readonly Color BUTTON_PRESSED_COLOR = new Color(0.55f, 0.55f, 0.55f, 1f);
	#endregion Fields

	#region Methods
	public static void Log(string s)
	{
		Debug.Log(s);
	}

	private static System.Random rng = new System.Random();

	//created just for easier-ness to of shuffling lists
	public static void Shuffle<T>(this IList<T> list)
	{
		int n = list.Count;
		while (n > 1)
		{
			n--;
			// k ranges over 0..n inclusive so an item may stay where it is.
			int k = rng.Next(n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	#region Extensions
	/// <summary>
	/// Returns null when no object has the tag or it lacks a T; errors are logged only when error
	/// is true.
	/// </summary>
	public static T FindWithTag<T>(string tag, bool error = true) where T : Component
	{
		T component = null;
		GameObject obj = GameObject.FindWithTag(tag);
		if (obj == null)
		{
			if (error)
			{
				Debug.LogError("There must be a game object with " + tag + " tag attached to this scene");
			}
			return component;
		}
		component = obj.GetComponent<T>();
		if (component == null)
		{
			if (error)
			{
				Debug.LogError("There must be some type of componenet attached to the game object wth the " + tag);
			}
			return component;
		}
		return component;
	}

	public static List<T> FindGameObjectsWithTag<T>(string tag, bool error = true) where T : Component
	{
		List<T> list = new List<T>();
		GameObject[] objects = GameObject.FindGameObjectsWithTag(tag);
		if (objects == null)
		{
			if (error)
			{
				Debug.LogError("There we no game objects found with that tag");
			}
			return list;
		}

		foreach (GameObject obj in objects)
		{
			T component = obj.GetComponent<T>();
			if (component == null)
			{
				if (error)
				{
					Debug.LogError("The game object: " + obj.name + " did not have the correct component on it");
				}
				// Stops at the first object without a T and returns only the components found
				// before it.
				return list;
			}
			list.Add(component);
		}
		return list;
	}

	/// <summary>
	/// Returns the first component of type T in this games objects children, regardless of depth
	/// </summary>
	/// <typeparam name="T">The type to look for</typeparam>
	/// <param name="on">The component this component is on</param>
	/// <param name="includeInactive">If true, search in inactive game objects</param>
	/// <returns></returns>
	public static T GetComponentInChildren<T>(Component on, bool includeInactive) where T : Component
	{
		T[] children = on.GetComponentsInChildren<T>(includeInactive);
		// Returns the first match, or null when none exist.
		if (children == null || children.Length == 0)
		{
			return null;
		}
		else
		{
			return children[0];
		}
	}

	/// <summary>
	/// Returns the first component of type T in this games objects children, regardless of depth
	/// </summary>
	/// <typeparam name="T">The type to look for</typeparam>
	/// <param name="on">The component this component is on</param>
	/// <param name="includeInactive">If true, search in inactive game objects</param>
	/// <returns></returns>
	public static T GetComponentInChildren<T>(GameObject on, bool includeInactive) where T : Component
	{
		T[] children = on.GetComponentsInChildren<T>(includeInactive);
		if (children == null || children.Length == 0)
		{
			return null;
		}
		else
		{
			return children[0];
		}
	}

	#endregion Extensions

	#region Delegating
	public delegate void SteppedFunction(float step);

	/// <summary>
	/// Calls a function after a certain amount of time.
	/// </summary>
	/// <param name="on">The monobehavior on which the coroutine should be tied</param>
	/// <param name="f">The function to call after some time has elapsed</param>
	/// <param name="time">How much time shoudl pass before f is called</param>
	public static Coroutine DelayedCall(MonoBehaviour on, Action f, float time)
	{

		IEnumerator coroutine = After(f, time);
		return on.StartCoroutine(coroutine);
	}

	private static IEnumerator After(Action f, float time)
	{
		yield return new WaitForSeconds(time);
		f();
	}

	/// <summary>
	/// Calls f each frame with a value rising from 0 to 1 over until seconds.
	/// </summary>
	public static Coroutine For(MonoBehaviour on, float until, Utils.SteppedFunction f)
	{
		return on.StartCoroutine(LoopFunction(until, f));
	}

	public delegate bool Predicate();

	/// <summary>
	/// Calls the function while the predicate returns true.
	/// </summary>
	/// <param name="on">The behavior to start the coroutine on</param>
	/// <param name="predicate">If false the coroutine ends</param>
	/// <param name="f">Function to call</param>
	/// <param name="delay">(optional) A delay between calls of f</param>
	public static Coroutine While(MonoBehaviour on, Utils.Predicate predicate, Action f, float delay = 0)
	{
		return on.StartCoroutine(While(predicate, f, delay));
	}

	/// <summary>
	/// The predicate is checked before every call, so f never runs if it starts false.
	/// </summary>
	private static IEnumerator While(Utils.Predicate predicate, Action f, float delay)
	{
		while (predicate())
		{
			f();
			if (delay > 0)
			{
				yield return new WaitForSeconds(delay);
			}
			else
			{
				yield return null;
			}
		}
	}

	//time in seconds to animate from 0 to 1 over
	private static IEnumerator LoopFunction(float until, Utils.SteppedFunction f)
	{
		float i = 0;
		// until of 0 gives an infinite step, so f is called once with 1.
		float step = 1 / until;
		// The last call gets 1, since Lerp clamps even when i passes 1 before the loop ends.
		while (i < 1.0)
		{
			i += step * Time.deltaTime;
			f(Mathf.Lerp(0, 1, i));
			yield return null;
		}
	}

	//this coroutine waits until it can access the internet and calls the onComplete
	//function when it can
	public static IEnumerator WaitForWifi(Action onComplete, float pingWaitTime = 2f)
	{
		// Checks reachability every 0.2 seconds before trying to ping.
		while (Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return new WaitForSeconds(0.2f);
		}

		bool connectionSuccess = false;
		while (!connectionSuccess)
		{
			float pingStartTime = Time.time;
			Ping ping = new Ping("8.8.8.8");
			connectionSuccess = true;
			// A ping taking longer than pingWaitTime counts as failed; another ping is tried one
			// second later, with no limit on retries.
			while (!ping.isDone)
			{
				yield return new WaitForSeconds(0.05f);
				if ((Time.time - pingStartTime) > pingWaitTime)
				{
					connectionSuccess = false;
					break;
				}
			}
			if (!connectionSuccess)
			{
				yield return new WaitForSeconds(1f);
			}
		}
		onComplete();
		yield return null;
	}

	

	#endregion Delegating
	#endregion Methods
}
