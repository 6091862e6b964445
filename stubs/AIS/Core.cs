// Stand-in for the studio's AIS framework, which no registry serves: PlayerPrefsX (values live in
// PlayerPrefs under the same key), UI.aspectRatio and InputX (the input switch), written from
// their callers.
using UnityEngine;

namespace AIS
{
	public static class PlayerPrefsX
	{
		public static void Init() {}

		public static bool GetInt(string key, out int value)
		{
			value = PlayerPrefs.GetInt(key);
			return PlayerPrefs.HasKey(key);
		}

		public static bool GetString(string key, out string value)
		{
			value = PlayerPrefs.GetString(key);
			return PlayerPrefs.HasKey(key);
		}

		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

		public static void Save() { PlayerPrefs.Save(); }
	}

	public static class UI
	{
		public static float aspectRatio { get { return (float)Screen.width / Screen.height; } }
	}

	/// <summary>While enabled is false, no button or key answers.</summary>
	public static class InputX
	{
		public static bool enabled = true;

		public static bool GetKeyUp(KeyCode key)
		{
			return enabled && Input.GetKeyUp(key);
		}
	}
}
