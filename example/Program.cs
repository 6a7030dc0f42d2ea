/*
 * Runs the game's scripts without the engine, in a fixed order. It sets the rank server from the
 * first argument and loads the saved data. It then builds the sound and ornament objects, runs two
 * frames, presses a controller key, plays music and saves progress. Last, it uploads a score and
 * asks the rank server for a board, printing what each step changed.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part: sets the scripts going as a scene and the game's start would. Its
/// argument is the rank server's URL.
/// </summary>
public class Program
{
	public static void Main(string[] args)
	{
		TaltetixConf.Init(1, args[0]);
		LocalDB.Init();
		// gold and totalStar are kept offset by LocalDB.SALT, so subtracting it gives the plain
		// counts.
		Console.WriteLine("Loaded: gold " + (LocalDB.gold - LocalDB.SALT) + ", stars " + (LocalDB.totalStar - LocalDB.SALT));

		GameObject sound = new GameObject("sound");
		sound.AddComponent<SoundManager>();
		GameObject ornament = new GameObject("ornament");
		foreach (string name in new[] { "Object001", "Object002" })
		{
			GameObject part = new GameObject(name);
			part.transform.SetParent(ornament.transform);
			part.AddComponent<MeshRenderer>().bounds = new Bounds { size = new Vector3(1f, 1f, 3f) };
		}
		ornament.AddComponent<Ornament>();
		Host.RunFrame(0.02f);
		// The first frame passes no keys. This one reports KeypadEnter as gone down, and
		// Input.GetKeyDown sees that only within this frame.
		Host.RunFrame(0.02f, KeyCode.KeypadEnter);
		Console.WriteLine("Remote: enter down " + TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_ENTER) + ", back down " + TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_BACK));
		Console.WriteLine("Ornament: parts at z " + ornament.transform.GetChild(0).localPosition.z + " and " + ornament.transform.GetChild(1).localPosition.z);

		NibiruListener.OnControllerKeyDownEvent += (player, key) => Console.WriteLine("Controller: player " + player + ", key " + key + " down");
		NibiruHelper.Instance.ShowCursor(true);
		com.hlsdk.nibiru.NibiruHelper.Instance().PressKey(0, NibiruHelper.KEYCODE_A);

		SoundManager.PlayMusic(1);
		Console.WriteLine("Music: playing " + sound.GetComponent<AudioSource>().isPlaying + " at volume " + LocalDB.musicVolume);
		LocalDB.updateStar(0, 0, 3);
		LocalDB.updateScore(0, 0, 1200);
		LocalDB.updateGold(50);
		LocalDB.save();
		Console.WriteLine("Saved: gold " + (LocalDB.gold - LocalDB.SALT) + ", stars " + (LocalDB.totalStar - LocalDB.SALT));

		TaltetixRank.Upload("score", 1200f, "car " + LocalDB.curCarIdx, -1, reply => Console.WriteLine("Uploaded: " + reply), Console.WriteLine);
		TaltetixRank.GetRank("score", 0, 9, 0, items => items.ForEach(i => Console.WriteLine("Rank: " + i.uid + " " + i.score + " " + i.countryCode + " " + i.data)), Console.WriteLine);
	}
}
