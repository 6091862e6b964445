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
			prefs = prefsFile ?? NewFile();
			Console.SetOut(output);
			scene = new Scene(prefs);
		}

		/// <summary>Everything the game printed since it started.</summary>
		public string Printed { get { return output.ToString(); } }

		/// <summary>Saved star ratings: every level 0 stars but theme 0's level 0, which has `best`.</summary>
		public static string Ratings(int best)
		{
			string[] themes = new string[4];
			for (int t = 0; t < 4; t++)
			{
				string[] levels = new string[10];
				for (int l = 0; l < 10; l++)
					levels[l] = "{\"totalstar\":" + Scene.StarsIn(l) + ",\"higest_star\":" + (t + l == 0 ? best : 0) + "}";
				themes[t] = "{\"level\":[" + string.Join(",", levels) + "]}";
			}
			return "s\tLevelStars\t[" + string.Join(",", themes) + "]";
		}

		/// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
		public string Do(params string[] commands)
		{
			int from = output.GetStringBuilder().Length;
			foreach (string c in commands)
				scene.Run(c);
			return output.ToString().Substring(from);
		}

		/// <summary>A start on a PlayerPrefs file that already holds these "i|s TAB key TAB value" lines.</summary>
		public static Play Saved(params string[] lines)
		{
			string file = NewFile();
			File.WriteAllLines(file, lines);
			return new Play(file);
		}

		static string NewFile() { return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"); }

		/// <summary>From the main screen: bike 0, theme 0, then the level, and `wait` seconds (until it is in play).</summary>
		public string ToLevel(int level, string wait = "5")
		{
			return Do("tap Action_Btn_Play", "tap Action_Btn_Choose_Bike_0", "wait 1", "tap Action_Btn_Choose_Theme_0", "wait 1.5",
				"tap Action_Btn_Choose_Level_" + level, "wait " + wait);
		}

		public static T Get<T>(string name) where T : Component { return Scene.Find(name).GetComponent<T>(); }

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
