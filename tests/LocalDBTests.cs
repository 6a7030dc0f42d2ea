using System;
using System.IO;
using com.taltetix.sdk;
using UnityEngine;
using Xunit;

/// <summary>
/// An earlier run's save and the games service's unlocks, then the one Init of the process. What
/// Init loaded is kept here, as the tests go on to change it.
/// </summary>
public class SaveFixture
{
	public readonly int gold, totalStar, totalScore, magnetCount, shieldCount;
	public readonly bool[] carUnlocked;

	public SaveFixture()
	{
		string file = Path.GetTempFileName();
		// Each line uses the stub's tab-separated "type key value" form, and all of them are "i"
		// integers. Gold and magnet are written with LocalDB.SALT added.
		File.WriteAllText(file, string.Join("\n", "i\t.gold.\t" + (LocalDB.SALT + 1000), "i\t.star.00\t5", "i\t.star.01\t2",
			"i\t.score.00\t100", "i\t.slot.01\t0", "i\t.carUnlock.3\t1", "i\t.weaponUnlock.1\t1", "i\t.weaponLevel.1\t2",
			"i\t.magnet.\t" + (LocalDB.SALT + 5), "i\tstarPerfectOne\t1"));
		// The stub compares this variable with the path it last read, so its next access loads
		// this file in place of any earlier one.
		Environment.SetEnvironmentVariable("PLAYERPREFS", file);
		// This runs before Init so that the unlock is already at the service when Init runs.
		TaltetixSDK.unlockAchievement("ACHIEVEMENT_ID_3");

		LocalDB.Init();
		(gold, totalStar, totalScore, magnetCount, shieldCount) = (LocalDB.gold, LocalDB.totalStar, LocalDB.totalScore, LocalDB.magnetCount, LocalDB.shieldCount);
		// The array is cloned so that the snapshot does not follow later changes to the live
		// array.
		carUnlocked = (bool[])LocalDB.carUnlocked.Clone();
	}
}

public class LocalDBTests : IClassFixture<SaveFixture>
{
	private const int SALT = LocalDB.SALT;
	private readonly SaveFixture loaded;

	public LocalDBTests(SaveFixture loaded)
	{
		this.loaded = loaded;
	}

	/// <summary>
	/// Reads the stub service's entry for an achievement id; the tests take 0 there to mean
	/// unlocked.
	/// </summary>
	private static bool AtService(int achievement)
	{
		return TaltetixSDK.achievements["ACHIEVEMENT_ID_" + achievement] == 0;
	}

	[Fact]
	public void InitLoadsTheSaveAndSyncsAchievements()
	{
		// The save held star.00 = 5 and star.01 = 2. The expected per-level stars of 3 and 2 and
		// the total of SALT + 5 fit a cap of 3 stars per level, and level 0,2, which is absent,
		// reads as -1.
		Assert.Equal((SALT + 5, SALT + 100), (loaded.totalStar, loaded.totalScore));
		Assert.Equal((3, 2, -1), (LocalDB.levelStars[0, 0], LocalDB.levelStars[0, 1], LocalDB.levelStars[0, 2]));
		// slot.01 was saved as 0 and reads as false; level 0,2 is absent from the save and reads
		// as true.
		Assert.Equal((false, true), (LocalDB.levelFirstSlot[0, 1], LocalDB.levelFirstSlot[0, 2]));
		Assert.Equal(new[] { true, false, false, true, false, false }, loaded.carUnlocked);
		Assert.Equal((SALT + 5, SALT + 1), (loaded.magnetCount, loaded.shieldCount));
		Assert.True(LocalDB.sceneUnlocked[0]);
		Assert.Equal(SALT + 300, loaded.gold);
		// The -1 default tells a key that Init wrote as 0 apart from one that is missing.
		Assert.Equal(0, PlayerPrefs.GetInt(".changeDataWay.", -1));

		// Only achievement 3 was unlocked beforehand, yet after Init the test expects the local
		// flags to be set and achievement 4 to be at the service.
		Assert.True(LocalDB.isLoadAchieve);
		Assert.True(AtService(4));
		Assert.True(LocalDB.clearanceThree);
		Assert.Equal(1, PlayerPrefs.GetInt("clearThree"));
	}

	[Fact]
	public void SaveWritesTheFileANewLoadReadsAndClearEmptiesIt()
	{
		// Pointing PLAYERPREFS at a copy makes the stub drop its memory and read the copy, so
		// reading 2 back proves the value went through the file.
		string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
		LocalDB.updateReview(2);
		LocalDB.save();
		File.Copy(file, file + ".copy", true);
		Environment.SetEnvironmentVariable("PLAYERPREFS", file + ".copy");
		try
		{
			Assert.Equal(2, PlayerPrefs.GetInt(".review."));
			LocalDB.Clear();
			Assert.Equal(-1, PlayerPrefs.GetInt(".review.", -1));
		}
		finally
		{
			// Restoring the variable makes the stub reload the original file, which save has just
			// brought up to date, for the tests that follow.
			Environment.SetEnvironmentVariable("PLAYERPREFS", file);
		}
	}

	[Fact]
	public void LevelResultsMoveTotalsUnlockScenesAndGrantAchievements()
	{
		int stars = LocalDB.totalStar;
		int score = LocalDB.totalScore;
		// Two scores for the same level raise the total by 800, not 1300, so only the better score
		// is kept.
		LocalDB.updateStar(1, 0, 2);
		LocalDB.updateScore(1, 0, 500);
		LocalDB.updateScore(1, 0, 800);
		Assert.Equal((stars + 2, score + 800), (LocalDB.totalStar, LocalDB.totalScore));
		Assert.Equal(2, PlayerPrefs.GetInt(".star.10"));

		// Level 0 already had 2 stars. The expected gain of 45 equals 1 more there plus 3 for each
		// of the other 14 levels, the same cap of 3 seen in the save. Afterwards scene 1 is
		// expected to be unlocked and scene 2 not.
		for (int i = 0; i < 15; i++)
			LocalDB.updateStar(1, i, 5);
		Assert.Equal(stars + 45, LocalDB.totalStar);
		Assert.Equal((true, false), (LocalDB.sceneUnlocked[1], LocalDB.sceneUnlocked[2]));
		Assert.True(LocalDB.starPerfectTwo && AtService(5));

		// The big and sub level record, a perfect result and a slot result are expected to put
		// achievements 1 and 2 at the service and to be saved under their keys.
		LocalDB.updateMaxBigLevel(2);
		LocalDB.updateMaxSubLevel(7);
		LocalDB.updatePerfect(1, 0, 1);
		LocalDB.updateLevelSlot(1, 0, false);
		Assert.True(AtService(1) && AtService(2));
		Assert.Equal((2, 7, 1, 0), (PlayerPrefs.GetInt(".bigLevel."), PlayerPrefs.GetInt(".subLevel."), PlayerPrefs.GetInt(".perfect.10"), PlayerPrefs.GetInt(".slot.10")));
	}

	[Fact]
	public void WalletClampsAtSaltAndCountsOnlyGains()
	{
		int gained = LocalDB.totalGainGold;
		// Spends 10 more than the balance above SALT. The balance stops at SALT and the gain
		// counter does not move, because only gains count.
		LocalDB.updateGold(-(LocalDB.gold - SALT) - 10);
		Assert.Equal((SALT, gained), (LocalDB.gold, LocalDB.totalGainGold));
		Assert.False(AtService(10));

		// One million gained at once is enough for the million-gold flag and achievement 10.
		LocalDB.updateGold(1000000);
		Assert.Equal((SALT + 1000000, gained + 1000000), (LocalDB.gold, LocalDB.totalGainGold));
		Assert.True(LocalDB.gainGold1Million && AtService(10));
		// With the live balance forced down to SALT, resetGold is expected to bring back SALT +
		// 1000000.
		LocalDB.gold = SALT;
		LocalDB.resetGold();
		Assert.Equal(SALT + 1000000, LocalDB.gold);

		// The magnet counter also stops at SALT, however large the spend.
		LocalDB.updateMagnet(-1000);
		LocalDB.updateShield(2);
		Assert.Equal((SALT, loaded.shieldCount + 2), (LocalDB.magnetCount, LocalDB.shieldCount));
	}

	[Fact]
	public void GarageGrantsAllCarsAndMaxWeapons()
	{
		// Cars 0 to 4 alone do not set unlockAllCar. The secret car completes the set, after which
		// the saved current car reads 5 and the flag is saved as the string "True".
		for (int i = 0; i < 5; i++)
			LocalDB.updateCarUnlocked(i, true);
		Assert.False(LocalDB.unlockAllCar);
		LocalDB.updateSecretCar(true);
		Assert.True(LocalDB.unlockAllCar && AtService(7));
		Assert.Equal((5, "True"), (PlayerPrefs.GetInt(".currentCar."), PlayerPrefs.GetString(".secretCarUnlocked.")));

		LocalDB.updateCarSkill2(2, 7);
		LocalDB.updateCurWeapon(1);
		LocalDB.updateWeaponUnlocked(0, true);
		LocalDB.updateWeaponUnlocked(1, true);
		// Level 4 on all three weapons is not enough. Only after weapon 2 is unlocked and raised
		// to 5 is upgradeAllWeaponMax expected.
		for (int i = 0; i < 3; i++)
			LocalDB.updateWeaponLevel(i, 4);
		Assert.False(LocalDB.upgradeAllWeaponMax);
		LocalDB.updateWeaponUnlocked(2, true);
		LocalDB.updateWeaponLevel(2, 5);
		Assert.True(LocalDB.upgradeAllWeaponMax && AtService(8));
		Assert.Equal((7, 1), (PlayerPrefs.GetInt(".carActiveSkill2.2"), PlayerPrefs.GetInt(".currentWeapon.")));
	}

	[Fact]
	public void SettingsAndSessionFlagsReadBackAsSet()
	{
		// Gravity is saved as 0 for false, and the volumes are saved under the plain keys "sound"
		// and "music".
		LocalDB.updateUseGravity(false);
		LocalDB.updateSoundVolume(0.25f);
		LocalDB.updateMusicVolume(0.5f);
		Assert.Equal((0, 0.25f, 0.5f), (PlayerPrefs.GetInt(".gravity."), PlayerPrefs.GetFloat("sound"), PlayerPrefs.GetFloat("music")));

		// updateActive(true) is expected to clear activeTrigger, and false to set it.
		LocalDB.updateActive(true);
		Assert.True(LocalDB.gameActive() && !LocalDB.activeTrigger);
		LocalDB.updateActive(false);
		Assert.True(!LocalDB.gameActive() && LocalDB.activeTrigger);
		LocalDB.updateKilledBoss(true);
		LocalDB.updateFirstPlay(false);
		LocalDB.updateSceneUnlocked(2, true);
		Assert.True(LocalDB.isKilledBoss());
		Assert.Equal((0, 1), (PlayerPrefs.GetInt(".firstPlay."), PlayerPrefs.GetInt("Scene2")));
	}

	[Fact]
	public void TenRevivesGrantTheirAchievement()
	{
		// Brings the count to 9 whatever earlier tests left, so the next revive is the tenth.
		LocalDB.updateReviveCount(9 - LocalDB.reviveCount);
		Assert.False(LocalDB.revive10);
		LocalDB.updateReviveCount(1);
		Assert.True(LocalDB.revive10 && AtService(9));
	}
}
