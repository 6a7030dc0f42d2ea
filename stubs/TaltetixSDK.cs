// Stand-in for the game's platform SDK on the device (Java class com.taltetix.sdk.TaltetixSDK): ads,
// sign-in and the games service are not here. It shows no ad, signs in a local player and keeps the
// game's ten achievements for as long as the process runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.taltetix.sdk
{
	public class TaltetixSDK
	{
		public static string player;

		/// <summary>
		/// Each achievement's state: 1 revealed, 0 unlocked.
		/// </summary>
		public static readonly Dictionary<string, int> achievements = Enumerable.Range(1, 10).ToDictionary(i => "ACHIEVEMENT_ID_" + i, i => 1);

		public static void showAd(int mode, int pos)
		{
			Console.WriteLine("An ad was asked for (mode " + mode + ", place " + pos + "); none is shown here.");
		}

		public static bool signIn()
		{
			player = "local";
			return true;
		}

		public static string loadAchievements()
		{
			return "[" + string.Join(",", achievements.Select(a => "{\"id\": \"" + a.Key + "\", \"state\": " + a.Value + "}")) + "]";
		}

		public static void unlockAchievement(string id)
		{
			if (achievements.ContainsKey(id))
				achievements[id] = 0;
		}
	}
}
