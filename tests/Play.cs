using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

// The scripts keep static state, as the game does between scenes: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh start of the game: static state as at launch, its own PlayerPrefs file, the
	/// example's scene, played by the example's commands.</summary>
	public sealed class Play : IDisposable
	{
		public readonly Scene scene;
		public readonly string prefs;
		readonly StringWriter output = new StringWriter();
		readonly TextWriter console = Console.Out;

		public unsafe Play(string prefsFile = null)
		{
			// A fresh launch: every static field of the game and its stand-ins back to its default,
			// then each type's static initializer run again.
			foreach (Type t in typeof(UI_Script).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters)
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null)
					((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
			}
			prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
			Console.SetOut(output);
			scene = new Scene(prefs);
		}

		/// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
		public string Do(params string[] commands)
		{
			int from = output.GetStringBuilder().Length;
			foreach (string c in commands)
				scene.Run(c);
			return output.ToString().Substring(from);
		}

		public string Status() { return Do("status").Trim(); }

		public string Show(string name) { return Scene.Show(Find(name)); }

		public static GameObject Find(string name)
		{
			return Engine.All().Find(g => g.name == name && g.activeInHierarchy) ?? Engine.All().Find(g => g.name == name);
		}

		/// <summary>Quits as Unity does (PlayerPrefs saved) and starts again on the same file.</summary>
		public Play Restart()
		{
			PlayerPrefs.Save();
			Dispose();
			return new Play(prefs);
		}

		public void Dispose()
		{
			Console.SetOut(console);
		}
	}
}
