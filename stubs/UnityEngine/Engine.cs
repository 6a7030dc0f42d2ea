// Stand-in for Unity's input, time, log and language (UnityEngine), and for the host that runs the frames:
// not the engine, only the members the game's scripts call.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		KeypadEnter,
		Escape,
		UpArrow,
		RightArrow,
		DownArrow,
		LeftArrow,
		Keypad0,
		Keypad1,
		Keypad2,
		Keypad3,
		Keypad4,
		Menu
	}

	public static class Input
	{
		internal static KeyCode[] keysDown = new KeyCode[0];

		/// <summary>
		/// True for a key that went down in the current frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// The language of this machine's UI culture, Unknown where none fits.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				string name = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	/// <summary>
	/// The host's part, not Unity's: the engine's main loop, one frame a call.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Runs one frame of the given length in which the given keys went down: Update runs on
		/// every enabled MonoBehaviour of every live object.
		/// </summary>
		public static void RunFrame(float deltaTime, params KeyCode[] keysDown)
		{
			Time.deltaTime = deltaTime;
			Input.keysDown = keysDown;
			foreach (MonoBehaviour behaviour in Object.live.OfType<MonoBehaviour>().ToArray())
			{
				if (behaviour.enabled)
					Object.Message(behaviour, "Update");
			}
		}
	}
}
