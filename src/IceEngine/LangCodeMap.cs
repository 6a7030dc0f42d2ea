/*
 * Turns a SystemLanguage name into a short language code, handing back any name it does not know
 * unchanged.
 */
using System.Collections.Generic;

namespace IceEngine.Utils
{
	/// <summary>
	/// Unity's language names, as Application.systemLanguage gives them, to ISO 639-1 codes.
	/// </summary>
	public sealed class LangCodeMap
	{
		/// <summary>
		/// Keys match SystemLanguage's names. Chinese and ChineseSimplified share "zh", while
		/// ChineseTraditional gives "zh-TW", which is not two letters.
		/// </summary>
		private static readonly Dictionary<string, string> codes = new Dictionary<string, string>
		{
			{ "Afrikaans", "af" }, { "Arabic", "ar" }, { "Basque", "eu" }, { "Belarusian", "be" },
			{ "Bulgarian", "bg" }, { "Catalan", "ca" }, { "Chinese", "zh" }, { "ChineseSimplified", "zh" },
			{ "ChineseTraditional", "zh-TW" }, { "Czech", "cs" }, { "Danish", "da" }, { "Dutch", "nl" },
			{ "English", "en" }, { "Estonian", "et" }, { "Faroese", "fo" }, { "Finnish", "fi" },
			{ "French", "fr" }, { "German", "de" }, { "Greek", "el" }, { "Hebrew", "he" },
			{ "Hungarian", "hu" }, { "Icelandic", "is" }, { "Indonesian", "id" }, { "Italian", "it" },
			{ "Japanese", "ja" }, { "Korean", "ko" }, { "Latvian", "lv" }, { "Lithuanian", "lt" },
			{ "Norwegian", "no" }, { "Polish", "pl" }, { "Portuguese", "pt" }, { "Romanian", "ro" },
			{ "Russian", "ru" }, { "SerboCroatian", "sh" }, { "Slovak", "sk" }, { "Slovenian", "sl" },
			{ "Spanish", "es" }, { "Swedish", "sv" }, { "Thai", "th" }, { "Turkish", "tr" },
			{ "Ukrainian", "uk" }, { "Vietnamese", "vi" }
		};

		private LangCodeMap() { }

		/// <summary>
		/// A name that is not in the map comes back as given.
		/// </summary>
		public static string GetCode(string language)
		{
			string code;
			// Lookup is case-sensitive: "english" comes back as "english". "Unknown" comes back as
			// "Unknown", and a null name throws ArgumentNullException.
			return codes.TryGetValue(language, out code) ? code : language;
		}
	}
}
