// Stand-in for UnityEngine's platform services: Screen (1280 x 720), Input (set by the host),
// PlayerPrefs (a text file whose path the host sets), Resources (prefabs the host registers),
// Debug and the Inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets the touches, tilt and the key released this frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static KeyCode? keyUp;

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyUp(KeyCode key)
		{
			return keyUp == key;
		}
	}

	/// <summary>Int and string keys, kept in a text file: one "i|s TAB key TAB value" a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t', 3);
					values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : (object)p[2];
				}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static string GetString(string key)
		{
			object v;
			return values.TryGetValue(key, out v) ? v as string : null;
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add((kv.Value is int ? "i\t" : "s\t") + kv.Key + "\t" + kv.Value);
			if (file != null)
				File.WriteAllLines(file, lines);
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Keeps a prefab under its path, out of the scene: it gets no messages.</summary>
		public static void Register(string path, GameObject prefab)
		{
			Engine.roots.Remove(prefab);
			assets[path] = prefab;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			return assets.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static void UnloadUnusedAssets() {}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class HideInInspector : Attribute {}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}
}
