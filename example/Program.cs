// The start: builds the scene, plays it from commands on standard input, and saves PlayerPrefs at
// the end of input, as Unity does on quit. Optional argument: the PlayerPrefs file.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Scene scene = new Scene(args.Length > 0 ? args[0] : "playerprefs.txt");
			string line;
			while ((line = Console.ReadLine()) != null)
				scene.Run(line);
			PlayerPrefs.Save();
		}
	}
}
