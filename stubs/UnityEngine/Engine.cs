// Stand-in for the Unity player loop, which is not rebuilt: the host loads a scene through
// LoadScene, runs frames through Frame, registers resources and feeds keys. Messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable and SendMessage) are found by name, private ones
// of base classes too, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static bool loading;
		internal static int frame;

		/// <summary>Where Debug.Log, Application.OpenURL and the plug-ins print.</summary>
		public static TextWriter Output = Console.Out;

		/// <summary>Set by Application.Quit; the host ends its loop.</summary>
		public static bool QuitRequested;

		/// <summary>
		/// Unloads the scene there is, builds a new one with build, then wakes its active objects as
		/// Unity does once a scene's objects and their fields are all in place.
		/// </summary>
		public static void LoadScene(Action build)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					Destroy(go);
				}
			}
			objects.Clear();
			resources.Clear();
			keysDown.Clear();
			QuitRequested = false;
			Time.time = 0;
			frame = 0;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && go.activeInHierarchy)
				{
					ActiveChanged(go, true);
				}
			}
		}

		/// <summary>
		/// Registers what Resources.Load returns for a path. A GameObject registered here is a prefab:
		/// it leaves the scene and only its copies play.
		/// </summary>
		public static void AddResource(string path, Object resource)
		{
			if (resource is GameObject go)
			{
				MarkAsset(go);
			}
			resources[path] = resource;
		}

		private static void MarkAsset(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform)
			{
				MarkAsset(child.gameObject);
			}
		}

		internal static Object Load(string path)
		{
			Object found;
			return resources.TryGetValue(path, out found) ? found : null;
		}

		/// <summary>A key pressed during the next frame, as Input.GetKeyDown reads it.</summary>
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		/// <summary>
		/// Runs one frame of deltaTime seconds: Start for what has not started, Update, the
		/// coroutines, then LateUpdate.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.smoothDeltaTime = Time.smoothDeltaTime <= 0 ? deltaTime : Time.smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			Time.time += deltaTime;

			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					behaviours.AddRange(go.components.OfType<MonoBehaviour>());
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && b.isActiveAndEnabled)
				{
					Call(b, "Update", null);
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				foreach (Coroutine c in b.coroutines.ToArray())
				{
					if (c.lastFrame != frame && Time.time >= c.resumeAt && b.coroutines.Contains(c))
					{
						Step(b, c);
					}
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && b.isActiveAndEnabled)
				{
					Call(b, "LateUpdate", null);
				}
			}
			keysDown.Clear();
		}

		internal static void Step(MonoBehaviour owner, Coroutine c)
		{
			c.lastFrame = frame;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				owner.coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
		}

		/// <summary>
		/// Calls a message on a component if it has a method of that name, logging what it throws as
		/// Unity does.
		/// </summary>
		internal static void Call(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>
		/// A game object came into or out of the hierarchy's active state: Awake and OnEnable, or
		/// OnDisable and the end of its coroutines, for it and its active children.
		/// </summary>
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (loading)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (active)
				{
					Wake(c);
				}
				else if (c is Behaviour b)
				{
					Disable(b);
					if (b is MonoBehaviour mb)
					{
						mb.coroutines.Clear();
					}
				}
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
				{
					ActiveChanged(child.gameObject, active);
				}
			}
		}

		private static void Wake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy)
			{
				return;
			}
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (c is Behaviour b && b.enabled && !b.live)
			{
				b.live = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void Added(Component c)
		{
			if (!loading)
			{
				Wake(c);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading || !b.gameObject.activeInHierarchy)
			{
				return;
			}
			if (b.enabled)
			{
				Wake(b);
			}
			else
			{
				Disable(b);
			}
		}

		/// <summary>OnDisable, once for each OnEnable.</summary>
		private static void Disable(Behaviour b)
		{
			if (b.live)
			{
				b.live = false;
				Call(b, "OnDisable", null);
			}
		}

		/// <summary>
		/// Unity's serializer gives serialized List fields (public or [SerializeField]) empty lists.
		/// </summary>
		internal static void InitSerializedLists(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (serialized && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
					{
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					ActiveChanged(go, false);
				}
				foreach (Transform child in go.transform)
				{
					Destroy(child.gameObject);
				}
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					Disable(b);
				}
				if (c is MonoBehaviour mb)
				{
					mb.coroutines.Clear();
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		/// <summary>
		/// Copies a game object (or the one a component is on) with its children and components;
		/// references to objects inside the copied hierarchy are pointed at their copies.
		/// </summary>
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (o is Component c && !(c is Transform))
				{
					Remap(c, map);
				}
			}
			if (!loading && copy.activeInHierarchy)
			{
				ActiveChanged(copy, true);
			}
			return map[original];
		}

		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parent = parent;
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				clone.gameObject = go;
				if (clone is Behaviour b)
				{
					b.live = false;
				}
				if (clone is MonoBehaviour mb)
				{
					mb.awoken = mb.started = false;
					mb.coroutines = new List<Coroutine>();
				}
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform)
			{
				Copy(child.gameObject, go.transform, map);
			}
			return go;
		}

		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.ContainsKey(o))
					{
						f.SetValue(c, map[o]);
					}
					else if (value is IList list && !(value is Array))
					{
						IList fresh = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list)
						{
							fresh.Add(item is Object io && map.ContainsKey(io) ? map[io] : item);
						}
						f.SetValue(c, fresh);
					}
				}
			}
		}
	}
}
