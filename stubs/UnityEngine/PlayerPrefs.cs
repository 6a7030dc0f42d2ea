// Stand-in for Unity's PlayerPrefs, Screen and SystemInfo (UnityEngine): the save is a text file,
// the screen is 854 by 480.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Typed values in memory, read on first use from the file that the environment variable
	/// PLAYERPREFS names (default playerprefs.txt), one "type key value" line each, tab-separated,
	/// and written there only by Save. Naming another file reads that one, as another device would.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string path;
		private static Dictionary<string, object> values;

		private static Dictionary<string, object> Values
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
				if (file != path)
				{
					path = file;
					values = new Dictionary<string, object>();
					foreach (string[] line in File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('\t')) : new string[0][])
					{
						values[line[1]] = line[0] == "i" ? int.Parse(line[2], CultureInfo.InvariantCulture)
							: line[0] == "f" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
					}
				}
				return values;
			}
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			Dictionary<string, object> saved = Values;
			File.WriteAllLines(path, saved.Select(v => (v.Value is int ? "i" : v.Value is float ? "f" : "s") + "\t" + v.Key + "\t"
				+ Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 854; }
		}

		public static int height
		{
			get { return 480; }
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A stable id of this machine.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName; }
		}
	}
}
