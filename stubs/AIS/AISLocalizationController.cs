// Stand-in for the AIS framework's localisation: the selected language (English until one is
// picked) and the event raised when its menu picks another.
using System;

namespace AIS
{
	public class AISLocalizationController
	{
		public enum Language { English, Arabic, Chinese, Dutch, French, German, Hindi, Japanese, Korean, Russian, Spanish }

		public static AISLocalizationController Instance = new AISLocalizationController();
		static Language selected = Language.English;

		public static Language GetSelectedLanguage { get { return selected; } }

		public event Action languageChanged;

		/// <summary>What the language menu does when a language is picked.</summary>
		public void SelectLanguage(Language language)
		{
			selected = language;
			if (languageChanged != null)
				languageChanged();
		}
	}
}
