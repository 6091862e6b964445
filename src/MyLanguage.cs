/*
 * Swaps the title artwork to match the selected localization language. Start applies the language
 * at once and again after five seconds, then on every languageChanged event. change maps the
 * language name to a texture, and the tex setter shows the localized title button with that
 * texture. Any name not listed, such as English, shows the English button instead.
 */
using UnityEngine;
using System.Collections;

using AIS;

public class MyLanguage : MonoBehaviour {

	public AISLocalizationController.Language currentLanguage;

	[HideInInspector] public AISLocalizationController.Language lastLanguage;

	public GameObject obj_English_titlebutton;

	public GameObject obj_other_titlebutton;

	public Material Title_image;

	public Texture2D tArabic,tChinise_simplified,tDutch,tFranch,tGerman,tHindi,tJapanise,tKorean,tRusian, tSpanish;

	public string CurrentLaun;


	IEnumerator Start () {

		CurrentLaun = AISLocalizationController.GetSelectedLanguage.ToString();
		change ();
		// The handler is attached only after five seconds; the title is brought up to date then,
		// so a language picked earlier still shows.
		yield return new WaitForSeconds(5);
		CurrentLaun = AISLocalizationController.GetSelectedLanguage.ToString();
		change ();
		AISLocalizationController.Instance.languageChanged += delegate {

			CurrentLaun = AISLocalizationController.GetSelectedLanguage.ToString();

			change();
		    
			
		};
	}
	/// <summary>
	/// Write-only. Assigning sets mainTexture on the Title_image material asset, so every renderer
	/// using that material changes with it.
	/// </summary>
	Texture2D tex
	{
		set{
			
			obj_English_titlebutton.SetActive(false);
			obj_other_titlebutton.SetActive(true);
			Title_image.mainTexture = value;
		}
	}

	void change()
	{
		  
			// Compares the exact enum name strings, so a language missing from this chain falls
			// through to the English button.
			if (CurrentLaun == "Arabic") {
			
				tex=tArabic;
			}
			else if (CurrentLaun == "Chinese") {
			
				tex=tChinise_simplified;
			}
			else if (CurrentLaun == "Dutch") {
			
				tex=tDutch;
			}
		else if (CurrentLaun == "French") {
			
			tex=tFranch;
		}
		else if (CurrentLaun == "German") {
			
			tex=tGerman;
		}
		else if (CurrentLaun == "Hindi") {
			
			tex=tHindi;
		}
		else if (CurrentLaun == "Japanese") {
			
			tex=tJapanise;
		}
		else if (CurrentLaun == "Korean") {
			
			tex=tKorean;
		}
		else if (CurrentLaun == "Russian") {
			
			tex=tRusian;
		}
		else if (CurrentLaun == "Spanish") {
			
				tex=tSpanish;
		 
		}
		else{
		
			obj_other_titlebutton.SetActive(false);
			obj_English_titlebutton.SetActive(true);
		}
	}
}
