// Stand-in for the rest of the Unity API the game's scripts call: time, saved preferences,
// resources, the application, logging, random numbers, keys and the editor's attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	/// <summary>
	/// Integer preferences kept in the file that File names (by default PlayerPrefs.txt in the
	/// working folder, or the PLAYER_PREFS environment variable), one "key=value" a line.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string file = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt";
		private static Dictionary<string, int> values;

		public static string File
		{
			get { return file; }
			set { file = value; values = null; }
		}

		private static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (System.IO.File.Exists(file))
					{
						foreach (string line in System.IO.File.ReadAllLines(file))
						{
							int eq = line.LastIndexOf('=');
							int v;
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v))
							{
								values[line.Substring(0, eq)] = v;
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			System.IO.File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>What the host registered under the path, else null.</summary>
		public static T Load<T>(string path) where T : Object
		{
			Object found = Engine.Load(path);
			if (found is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
			{
				return go.GetComponent<T>();
			}
			return found as T;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Engine.Output.WriteLine("Opened " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
	}

	/// <summary>
	/// An echo request sent in the background. It goes to the host the PING_HOST setting names, by
	/// default this machine, not to the address the caller names.
	/// </summary>
	public sealed class Ping
	{
		private readonly Task<PingReply> reply;

		public Ping(string address)
		{
			reply = new System.Net.NetworkInformation.Ping().SendPingAsync(Environment.GetEnvironmentVariable("PING_HOST") ?? "127.0.0.1", 1000);
		}

		public bool isDone { get { return reply.IsCompleted && !reply.IsFaulted && reply.Result.Status == IPStatus.Success; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output.WriteLine(message); }
		public static void LogWarning(object message) { Engine.Output.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Engine.Output.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Engine.Output.WriteLine("Exception: " + e); }
	}

	public static class Random
	{
		private static System.Random rng = new System.Random();
		private static int _seed;

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		/// <summary>From min up to, but not including, max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	/// <summary>Particles are not drawn, so there is nothing to play.</summary>
	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}

namespace UnityEngine.SceneManagement
{
}
