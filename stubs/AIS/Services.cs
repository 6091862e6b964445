// Plain stand-ins for the AIS framework's ad, share, HUD and exit services: ads and sign-in are
// not rebuilt here. Each call prints a line; AISFBShare.Init answers OnInitComplete, and
// AISAdsScreen shows or hides its dialog (buttons OnOKClicked and OnCancelClicked).
using System;
using UnityEngine;

namespace AIS
{
	public class AISFBShare
	{
		public static AISFBShare Instance = new AISFBShare();

		public void Init(MonoBehaviour listener)
		{
			listener.SendMessage("OnInitComplete");
		}
	}

	public static class AISAdManager
	{
		public static void ShowAds(bool show) { Console.WriteLine("[ads] show ads " + show); }

		public static void LoadGoogleInterstisialDelay() { Console.WriteLine("[ads] load interstitial"); }
	}

	public class AISAndroidNativeBridge
	{
		public static AISAndroidNativeBridge Instance = new AISAndroidNativeBridge();

		public void HideRectAds(bool hide) { Console.WriteLine("[ads] hide rect ads " + hide); }
	}

	public class AISHud
	{
		public static AISHud Instance = new AISHud();

		public void HideProcessingWithSuccess(string message) { Console.WriteLine("[hud] " + message); }

		public void HideProcessingWithError(string message) { Console.WriteLine("[hud] " + message); }
	}

	public class AISExitPopUp
	{
		public static AISExitPopUp Instance = new AISExitPopUp();

		public void ShowExitDialog(bool show) { Console.WriteLine("[exit] exit dialog " + show); }
	}

	public class AISAdsScreen : MonoBehaviour
	{
		public static AISAdsScreen Instance;
		public GameObject dialog;

		void Awake()
		{
			Instance = this;
		}

		public void ShowDialog(bool show)
		{
			if (show)
				gameObject.SetActive(true);
			dialog.SetActive(show);
		}
	}
}
