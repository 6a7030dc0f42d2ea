/*
 * Holds the game's saved progress and settings in static fields and mirrors each of them to Unity
 * PlayerPrefs. Init runs once per process. It reads every key into the fields and then asks
 * TaltetixFacade to load achievements. The service's JSON comes back through loadAchievement,
 * which reconciles the local flags with it. After that, each update method changes one field and
 * writes its key at once, and several of them check an achievement condition and call
 * updateAchievement. Gold, the item counts and the star and score totals are kept offset by SALT,
 * while save and the paths that call it flush PlayerPrefs to disk.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Every member is static and the constructor is private, so no instance can be created and all
/// callers share the same fields.
/// </summary>
public sealed class LocalDB
{
    /// <summary>
    /// Once this is set, Init returns immediately, so the ad request, sign-in and reload of every
    /// key are not repeated in the same run.
    /// </summary>
    private static bool _hasInit = false; //是否已经初始化db

    /// <summary>
    /// Offset added to gold, the magnet and shield counts, totalStar and totalScore; the real
    /// amount is the field minus SALT, so a field equal to SALT means zero. Example: a new save
    /// reads gold as SALT + 300 = -9476592, which stands for 300 coins.
    /// </summary>
    public const int SALT = -9476892; //盐, 用于一些数据存储加密
    /// <summary>
    /// Sum of the stored star counts over all 45 levels plus SALT once Init has run; updateStar
    /// keeps it current by adding the difference for one level.
    /// </summary>
    public static int totalStar = 0;
    /// <summary>
    /// Written as given by updateMaxBigLevel, which also drives the clearance achievements.
    /// </summary>
    public static int maxBigLevel = 0;
    public static int maxSubLevel = 0;
    /// <summary>
    /// Indexed [scene, level] for 3 scenes of 15 levels; entries range from -1, meaning no stored
    /// value, up to 3.
    /// </summary>
    public static int[,] levelStars = new int[3, 15];
    public static int[,] levelPerfect = new int[3, 15];
    /// <summary>
    /// Per-level scores; totalScore holds their sum plus SALT and is adjusted by updateScore.
    /// </summary>
    public static int[,] levelScore = new int[3, 15];
    public static bool useGravitySensor = true;
    /// <summary>
    /// Six cars; Init always loads index 0 as unlocked, and index 5 is the one updateSecretCar
    /// unlocks and selects.
    /// </summary>
    public static bool[] carUnlocked = new bool[6];
    public static bool[] weaponUnlocked = new bool[3];
    /// <summary>
    /// -1 is also the default Init uses when no weapon key is stored.
    /// </summary>
    public static int curWeaponIdx = -1; //未配备武器
    public static int curCarIdx = -1;
    /// <summary>
    /// UPGRADE_WEAPON_MAX needs every entry here at 4 or more with every weapon unlocked.
    /// </summary>
    public static int[] weaponLevel = new int[3]; //武器1, 2, 3等级
    /// <summary>
    /// Ratios of the screen size to an 854 x 480 reference, set in Init; a 1708 x 960 screen gives
    /// 2 and 2.
    /// </summary>
    public static float scaleX = 1f;
    public static float scaleY = 1f;
    public static float mouseMoveRatio = 0.035f;
    /// <summary>
    /// Kept with the SALT offset; Init defaults it to SALT + 1, one shield, and updateShield never
    /// lets it fall below SALT.
    /// </summary>
    public static int shieldCount = 0;
    public static int magnetCount = 0;
    public static int reviewed = 0;
    public static float soundVolume = 1f;
    public static float musicVolume = 1f;
    public static bool[] sceneUnlocked = new bool[3];
    /// <summary>
    /// Init treats a missing key as true, so a level counts as main line until updateLevelSlot
    /// writes false.
    /// </summary>
    public static bool[,] levelFirstSlot = new bool[3, 15]; //每一关作为主线
    public static bool firstPlay = true;
    public static int[] carSkill2Id = new int[6];
    public static bool secretCarUnlocked = false;

    /// <summary>
    /// Init sets this back to true on its single pass.
    /// </summary>
    public static bool firstEnter = true;//用于区分战斗记录的场景是第一次进入(第一次开始游戏)还是死亡后重新由复活或放弃进入
    /// <summary>
    /// Starts at SALT, zero coins, until Init loads the stored value.
    /// </summary>
    public static int gold = SALT;
    public static int totalScore = 0;
    /// <summary>
    /// Set by updateActiveTrigger, which updateActive calls with the opposite of its argument.
    /// </summary>
    public static bool activeTrigger = false; //激活trigger
    /// <summary>
    /// Set true at the start of loadAchievement, so it shows the achievement callback has arrived.
    /// </summary>
    public static bool isLoadAchieve = false; //是否加载成就

    /* ==================== 成就区 ==================== */
    public enum AchievementType //成就类型
    {
        /// <summary>
        /// Members map in order to service ids ACHIEVEMENT_ID_1 through ACHIEVEMENT_ID_10 in
        /// updateAchievement, which also logs the member's numeric value.
        /// </summary>
        CLEARANCE_ONE, //一周 攻克1章
        CLEARANCE_TWO, //二周 攻克2章
        CLEARANCE_THREE, //三周 攻克3章
        STAR_PERFECT_ONE, //吞星菜鸟 集齐1章所有星
        STAR_PERFECT_TWO, //吞星高手 集齐2章所有星
        STAR_PERFECT_THREE, //吞星那达慕 集齐3章所有星
        UNLOCK_ALL_CAR, //开局无樯 解锁所有战机
        UPGRADE_WEAPON_MAX, //来把大的 武器全部满级
        REVIVE10, //不怕死 同时进行10次复活
        GAIN_GOLD_1_MILLION //万元户 得到1000000个金币
    }

    /// <summary>
    /// Local copies of the ten achievement states: Init loads them, loadAchievement and
    /// updateAchievement change them, and the update methods skip their checks once the matching
    /// flag is true.
    /// </summary>
    public static bool clearanceOne = false; //是否通关第一章
    public static bool clearanceTwo = false; //是否通关第二章
    public static bool clearanceThree = false; //是否通关第三章
    public static bool starPerfectOne = false; //是否收集完毕第一章
    public static bool starPerfectTwo = false; //是否收集完毕第二章
    public static bool starPerfectThree = false; //是否收集完毕第三章
    public static bool unlockAllCar = false; //是否解锁所有战机
    public static bool upgradeAllWeaponMax = false; //是否升级所有武器(满级)
    public static bool revive10 = false; //是否复活达10次以上
    public static bool gainGold1Million = false; //是否收集金币达1000000
    /// <summary>
    /// Cumulative across runs; updateReviveCount adds to it and stores it under TOTAL_REVIVE.
    /// </summary>
    public static int reviveCount = 0; //复活次数
    /// <summary>
    /// Lifetime coins earned, with no SALT offset; spending does not lower it.
    /// </summary>
    public static int totalGainGold = 0; //总获得金币
    /// <summary>
    /// Held as 1 or 0 and read through isKilledBoss.
    /// </summary>
    private static int killedBoss = 0; //是否杀死BOSS

    /* ==================== 成就区 ==================== */
    private static string GOLD = ".gold."; //金币：金币数值
    private static string BIG_LEVEL = ".bigLevel."; //最大通关的级数
    private static string SUB_LEVEL = ".subLevel."; //最大通关的子级数
    /// <summary>
    /// Per-level keys append the scene and level numbers as text, e.g. scene 1, level 12 gives
    /// ".star.112"; per-item keys append only the index, e.g. CAR_UNLOCK for car 3 gives
    /// ".carUnlock.3".
    /// </summary>
    private static string LEVEL_STAR = ".star."; //关卡num n完成的星级
    private static string LEVEL_PERFECT = ".perfect."; //关卡num n完成的难度
    private static string LEVEL_SCORE = ".score."; //关卡num n中获得的分数
    private static string USE_GRAVITY = ".gravity."; //使用重力感应 0不使用，1使用
    private static string CAR_UNLOCK = ".carUnlock."; //战机n是否已经解锁
    private static string WEAPON_UNLOCK = ".weaponUnlock."; //武器n是否已经解锁
    private static string CURRENT_CAR = ".currentCar."; //当前战机编号
    private static string CURRENT_WEAPON = ".currentWeapon."; //当前武器编号
    private static string WEAPON_LEVEL = ".weaponLevel."; //武器n的等级
    private static string SHIELD = ".shield."; //护盾数量
    private static string MAGNET = ".magnet."; //磁铁数量
    private static string REVIEWED = ".review."; //给与好评的状态：0未评分，1已评分
    private static string SLOT = ".slot."; //该关作为主线还是支线：0支线，1主线
    private static string GAME_ACTIVE = ".active."; //游戏正常退出状态
    private static string FIRST_PLAY = ".firstPlay."; //是否第一次游戏
    /// <summary>
    /// Init reads this with a sentinel default, so a missing key marks a save that has not yet been
    /// through the gold reset; Init then writes 0, so the reset is done once.
    /// </summary>
    private static string CHANGE_DATA_WAY = ".changeDataWay."; //改变存储架构 19870816改变数据存储架构
    private static string CAR_ACTIVE_SKILL2 = ".carActiveSkill2."; //战机被激活的主动技能2
    private static string SECRET_CAR_UNLOCK = ".secretCarUnlocked."; //隐藏战机是否解锁
    private static string FIRST_ENTER = ".firstEnter."; //是否第一次进入游戏战斗场景，不包括复活等再次进入。
    private static string KILLED_BOSS = ".killedBoss."; //是否杀死BOSS（场景unlock条件）
    private static string ACTIVE_TRIGGER = ".triggerActive"; //激活是否生效，不能由youmi传入的值直接获得

    // 成就字符串
    private static string CLEARANCE_ONE = "clearOne";
    /// <summary>
    /// These keys hold 1 or 0 for each local achievement flag, followed by the keys of the revive
    /// and lifetime gold counters.
    /// </summary>
    private static string CLEARANCE_TWO = "clearTwo";
    private static string CLEARANCE_THREE = "clearThree";
    private static string STAR_PERFECT_ONE = "starPerfectOne";
    private static string STAR_PERFECT_TWO = "starPerfectTwo";
    private static string STAR_PERFECT_THREE = "starPerfectThree";
    private static string UNLOCK_ALL_CAR = "unlockAllCar";
    private static string UPGRADE_WEAPON_MAX = "upgradeWeaponMax";
    private static string REVIVE10 = "revive20";
    private static string GAIN_GOLD_1_MILLION = "gainGold1Million";
    private static string TOTAL_REVIVE = "reviveCount";
    private static string TOTAL_GAIN_GOLD = "totalGainGold";

    private static Dictionary<string, int> gf = null;

    private LocalDB()
	{
	}

    /// <summary>
    /// Removes every PlayerPrefs key, the volume and scene keys included; the static fields keep
    /// their current values.
    /// </summary>
    public static void Clear()
    {
        PlayerPrefs.DeleteAll();
    }

	/// <summary>
	/// Callers must run this before reading the fields, which hold only their initializer values
	/// until then.
	/// </summary>
	public static void Init()
    {
        if (_hasInit) return;
        TaltetixFacade.Instance.ShowAd(AD_MODE.INTERSTITIAL, AD_POS.GAME_START); //游戏公共插屏广告
        TaltetixFacade.Instance.SignIn(null, null);
        //加载存储数据
        gold = PlayerPrefs.GetInt(GOLD, LocalDB.SALT + 300);
        // Resets gold to 300 coins when a stored value exists but the CHANGE_DATA_WAY key is
        // missing; a fresh install reads the default gold and is left alone.
        if (gold != LocalDB.SALT + 300 && PlayerPrefs.GetInt(CHANGE_DATA_WAY, 19870816) == 19870816) //证明改换过存储机制，而金币已经获得，需要将金币置为300
        {
            gold = SALT + 300;
            PlayerPrefs.SetInt(GOLD, gold);
        }
        PlayerPrefs.SetInt(CHANGE_DATA_WAY, 0); //为防止出现无限重置金币，将值置为0

        _hasInit = true;
        // Marks the next battle scene entry as a first entry rather than a return after revive or
        // giving up.
        firstEnter = true;
        //下面开始实际赋值
        scaleX = Screen.width / 854f;
        scaleY = Screen.height / 480f;

        mouseMoveRatio = 0.035f;

        //大小级
        maxBigLevel = PlayerPrefs.GetInt(BIG_LEVEL, 0);
        maxSubLevel = PlayerPrefs.GetInt(SUB_LEVEL, 0);

        //重力感应开关
        useGravitySensor = PlayerPrefs.GetInt(USE_GRAVITY, 1) > 0;

        int i = 0;
        int j = 0;
        int sceneCount = 3; //三个场景
        int levelCount = 15; //每个场景15个关卡
        int levelStarValue = 0;
        totalStar = 0;
        for (i = 0; i < sceneCount; i++)
        {
            for (j = 0; j < levelCount; j++)
            {
                //星级
                levelStarValue = PlayerPrefs.GetInt(LEVEL_STAR + i + j, -1); //这里小一定要是小于0的，否则无法区别已解锁无星的那种情况
                // Only positive values add to totalStar, capped at 3; a -1 entry stays -1 in the
                // array. Example: a stored 5 goes into the array as 3 and adds 3.
                if (levelStarValue > 0)
                {
                    if (levelStarValue > 3) levelStarValue = 3;
                    totalStar += levelStarValue;
                }
                levelStars[i, j] = levelStarValue;

                //难度
                levelPerfect[i, j] = PlayerPrefs.GetInt(LEVEL_PERFECT + i + j, 0);

                //分数
                levelScore[i, j] = PlayerPrefs.GetInt(LEVEL_SCORE + i + j, 0);
                // Summed with no reset first; it starts from the initializer's 0 because Init runs
                // only once.
                totalScore += levelScore[i, j];

                //主线关卡
                if (PlayerPrefs.GetInt(SLOT + i + j, 1) > 0)
                {
                    // A missing SLOT key defaults to 1, so levels count as main line until
                    // updateLevelSlot writes 0.
                    levelFirstSlot[i, j] = true;
                }
                else
                {
                    levelFirstSlot[i, j] = false;
                }
            }
        }

        // The SALT offset is added once, after all 45 levels are summed; updateStar and
        // updateScore later add only differences and so keep it.
        totalStar += SALT;
        totalScore += SALT;

        //战机
        curCarIdx = PlayerPrefs.GetInt(CURRENT_CAR, 0);
        // Written before the loop reads it, so car 0 always loads as unlocked.
        PlayerPrefs.SetInt(CAR_UNLOCK + 0, 1); //第一台车是初始车，所以解锁，否则前期可能导致出问题
        for (i = carUnlocked.Length - 1; i >= 0; i--)
        {
            if (PlayerPrefs.GetInt(CAR_UNLOCK + i, 0) > 0)
            {
                carUnlocked[i] = true;
            }
            else
            {
                carUnlocked[i] = false;
            }
            // Each car's second active skill is read in the same pass as its unlock state.
            carSkill2Id[i] = PlayerPrefs.GetInt(CAR_ACTIVE_SKILL2 + i, -1); //无效id为-1
        }

        //武器
        curWeaponIdx = PlayerPrefs.GetInt(CURRENT_WEAPON, -1); //-1为默认未激活武器
        for (i = weaponUnlocked.Length - 1; i >= 0; i--)
        {
            if (PlayerPrefs.GetInt(WEAPON_UNLOCK + i, 0) > 0)
            {
                weaponUnlocked[i] = true;
            }
            else
            {
                weaponUnlocked[i] = false;
            }
            // A missing level key gives level 0 for that weapon.
            weaponLevel[i] = PlayerPrefs.GetInt(WEAPON_LEVEL + i, 0);
        }

        // Missing item keys default to SALT + 1, one magnet and one shield.
        magnetCount = PlayerPrefs.GetInt(MAGNET, LocalDB.SALT + 1);
        shieldCount = PlayerPrefs.GetInt(SHIELD, LocalDB.SALT + 1);

        reviewed = PlayerPrefs.GetInt(REVIEWED, 0);
        // Plain keys shared with updateSoundVolume and updateMusicVolume; SoundManager.Awake
        // applies these fields.
        soundVolume = PlayerPrefs.GetFloat("sound", 1f);
        musicVolume = PlayerPrefs.GetFloat("music", 1f);

        // Scene 0 is forced unlocked before the loop, the same way as car 0.
        PlayerPrefs.SetInt("Scene" + 0, 1); //第一个是初始场景，所以解锁，否则可能导致出问题
        for (i = sceneUnlocked.Length - 1; i >= 0; i--)
        {
            if (PlayerPrefs.GetInt("Scene" + i, 0) > 0)
            {
                sceneUnlocked[i] = true;
            }
            else
            {
                sceneUnlocked[i] = false;
            }
        }

        if (PlayerPrefs.GetInt(FIRST_PLAY, 1) > 0) //1为初始，0为根值
        {
            firstPlay = true;
        }
        else
        {
            firstPlay = false;
        }

        // Stored as the text of bool.ToString by updateSecretCar; bool.Parse reads it back
        // ignoring case, with "false" when the key is missing.
        secretCarUnlocked = bool.Parse(PlayerPrefs.GetString(SECRET_CAR_UNLOCK, "false"));
        // Stored as 1 or 0 by updateKilledBoss.
        killedBoss = PlayerPrefs.GetInt(KILLED_BOSS, 0);

        if (PlayerPrefs.GetInt(ACTIVE_TRIGGER, 0) > 0) //0为初始值
        {
            activeTrigger = true;
        }
        else
        {
            activeTrigger = false;
        }

        //成就值
        if (PlayerPrefs.GetInt(CLEARANCE_ONE, 0) == 0)
        {
            // Any non-zero stored value counts as reached; each flag below follows the same rule.
            clearanceOne = false;
        }
        else
        {
            clearanceOne = true;
        }
        if (PlayerPrefs.GetInt(CLEARANCE_TWO, 0) == 0)
        {
            clearanceTwo = false;
        }
        else
        {
            clearanceTwo = true;
        }
        if (PlayerPrefs.GetInt(CLEARANCE_THREE, 0) == 0)
        {
            clearanceThree = false;
        }
        else
        {
            clearanceThree = true;
        }
        if (PlayerPrefs.GetInt(STAR_PERFECT_ONE, 0) == 0)
        {
            starPerfectOne = false;
        }
        else
        {
            starPerfectOne = true;
        }
        if (PlayerPrefs.GetInt(STAR_PERFECT_TWO, 0) == 0)
        {
            starPerfectTwo = false;
        }
        else
        {
            starPerfectTwo = true;
        }
        if (PlayerPrefs.GetInt(STAR_PERFECT_THREE, 0) == 0)
        {
            starPerfectThree = false;
        }
        else
        {
            starPerfectThree = true;
        }
        if (PlayerPrefs.GetInt(UNLOCK_ALL_CAR, 0) == 0)
        {
            unlockAllCar = false;
        }
        else
        {
            unlockAllCar = true;
        }
        if (PlayerPrefs.GetInt(UPGRADE_WEAPON_MAX, 0) == 0)
        {
            upgradeAllWeaponMax = false;
        }
        else
        {
            upgradeAllWeaponMax = true;
        }
        if (PlayerPrefs.GetInt(REVIVE10, 0) == 0)
        {
            revive10 = false;
        }
        else
        {
            revive10 = true;
        }
        if (PlayerPrefs.GetInt(GAIN_GOLD_1_MILLION, 0) == 0)
        {
            gainGold1Million = false;
        }
        else
        {
            gainGold1Million = true;
        }
        reviveCount = PlayerPrefs.GetInt(TOTAL_REVIVE, 0);
        // All flags and counters are loaded before the achievement request that follows, since
        // loadAchievement compares the service state against them.
        totalGainGold = PlayerPrefs.GetInt(TOTAL_GAIN_GOLD, 0);

        //加载成就
        TaltetixFacade.Instance.LoadAchievements(loadAchievement);
    }

    /// <summary>
    /// Flushes PlayerPrefs to disk; the update methods only write to PlayerPrefs, and this is
    /// called after loadAchievement merges and whenever updateAchievement reaches an achievement.
    /// </summary>
    public static void save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Callback 加载成就
    /// </summary>
    public static void loadAchievement(string achieveJson)
    {
        // Set before parsing, so it is already true if the JSON cannot be read.
        isLoadAchieve = true;
        string id = string.Empty;
        bool isUnLock = false;
        JsonData entry = null;
        // Expects a JSON array of objects with a string "id" and an integer "state"; a state of 0
        // is read as unlocked on the service.
        List<JsonData> achieveArray = JsonMapper.ToObject<List<JsonData>>(achieveJson);
        for (int i = achieveArray.Count - 1; i >= 0; i--)
        {
            entry = achieveArray[i];
            // Each known id is merged the same way: unlocked on the service but not locally sets
            // the local flag and key to 1, while unlocked locally but not on the service calls
            // UnlockAchievement to send it. No local flag is cleared here, unknown ids are
            // ignored, and the save after the loop flushes the changes.
            if (entry != null)
            {
                id = (string)entry["id"];     // 成就Id
                isUnLock = (int)entry["state"] == 0;    // 解锁状态
                switch (id)
                {
                    // Example: state 0 with clearanceOne false gives isUnLock true, so the flag
                    // becomes true and CLEARANCE_ONE becomes 1; state 1 with clearanceOne true
                    // takes the second branch and reports the unlock.
                    case "ACHIEVEMENT_ID_1":
                        if (isUnLock != clearanceOne)
                        {
                            if (isUnLock)
                            {
                                clearanceOne = isUnLock;
                                PlayerPrefs.SetInt(CLEARANCE_ONE, 1);
                            }
                            else if(clearanceOne)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_2":
                        if (isUnLock != clearanceTwo)
                        {
                            if (isUnLock)
                            {
                                clearanceTwo = isUnLock;
                                PlayerPrefs.SetInt(CLEARANCE_TWO, 1);
                            }
                            else if (clearanceTwo)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_3":
                        if (isUnLock != clearanceThree)
                        {
                            if (isUnLock)
                            {
                                clearanceThree = isUnLock;
                                PlayerPrefs.SetInt(CLEARANCE_THREE, 1);
                            }
                            else if (clearanceThree)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_4":
                        if (isUnLock != starPerfectOne)
                        {
                            if (isUnLock)
                            {
                                starPerfectOne = isUnLock;
                                PlayerPrefs.SetInt(STAR_PERFECT_ONE, 1);
                            }
                            else if (starPerfectOne)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_5":
                        if (isUnLock != starPerfectTwo)
                        {
                            if (isUnLock)
                            {
                                starPerfectTwo = isUnLock;
                                PlayerPrefs.SetInt(STAR_PERFECT_TWO, 1);
                            }
                            else if (starPerfectTwo)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_6":
                        if (isUnLock != starPerfectThree)
                        {
                            if (isUnLock)
                            {
                                starPerfectThree = isUnLock;
                                PlayerPrefs.SetInt(STAR_PERFECT_THREE, 1);
                            }
                            else if (starPerfectThree)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_7":
                        if (isUnLock != unlockAllCar)
                        {
                            if (isUnLock)
                            {
                                unlockAllCar = isUnLock;
                                PlayerPrefs.SetInt(UNLOCK_ALL_CAR, 1);
                            }
                            else if (unlockAllCar)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_8":
                        if (isUnLock != upgradeAllWeaponMax)
                        {
                            if (isUnLock)
                            {
                                upgradeAllWeaponMax = isUnLock;
                                PlayerPrefs.SetInt(UPGRADE_WEAPON_MAX, 1);
                            }
                            else if (upgradeAllWeaponMax)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_9":
                        if (isUnLock != revive10)
                        {
                            if (isUnLock)
                            {
                                revive10 = isUnLock;
                                PlayerPrefs.SetInt(REVIVE10, 1);
                            }
                            else if (revive10)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                    case "ACHIEVEMENT_ID_10":
                        if (isUnLock != gainGold1Million)
                        {
                            if (isUnLock)
                            {
                                gainGold1Million = isUnLock;
                                PlayerPrefs.SetInt(GAIN_GOLD_1_MILLION, 1);
                            }
                            else if (gainGold1Million)
                            {
                                TaltetixFacade.Instance.UnlockAchievement(id);
                            }
                        }
                        break;
                }
            }
        }

        //提交成就
        save();
    }

    /// <summary>
    /// 更新最大章节
    /// </summary>
    /// <param name="level">Level.</param>
    public static void updateMaxBigLevel(int level)
    {
        // Stores the level as given, with no comparison to the current maximum. A level of 1 or
        // more reaches CLEARANCE_ONE and 2 or more also reaches CLEARANCE_TWO, each only while
        // unset; level 2 with neither flag set calls updateAchievement twice.
        maxBigLevel = level;
        PlayerPrefs.SetInt(BIG_LEVEL, level);
        if (level >= 1)
        {
            if (!clearanceOne)
            {
                updateAchievement(AchievementType.CLEARANCE_ONE, true);
            }

            if (level >= 2)
            {
                if (!clearanceTwo)
                {
                    updateAchievement(AchievementType.CLEARANCE_TWO, true);
                }
            }
        }
    }

    /// <summary>
    /// 更新最大章节小关
    /// </summary>
    public static void updateMaxSubLevel(int level)
    {
        maxSubLevel = level;
        PlayerPrefs.SetInt(SUB_LEVEL, level);
    }

    /// <summary>
    /// Updates the level stars.
    /// </summary>
    public static void updateStar(int bigLevel, int subLevel, int star)
    {
        // Star is capped at 3 but not checked from below. The total changes by the difference from
        // the old entry, with -1 counted as 0: old -1 and new 2 adds 2, while old 3 and new 1
        // subtracts 2, because the entry is overwritten either way.
        if (star > 3) star = 3;
        int levelStarValue = levelStars[bigLevel, subLevel];
        if (levelStarValue < 0) levelStarValue = 0;
        totalStar += (star - levelStarValue);
        levelStars[bigLevel, subLevel] = star;

        //查看各场景需求星星数
        if (totalStar >= Global.SCENE_NEED_STAR[1])
        {
            // Scene unlocks compare the running totalStar with entries 1 and 2 of
            // Global.SCENE_NEED_STAR; the second unlock uses the last index of that array, and
            // neither is cleared here.
            updateSceneUnlocked(1, true);
        }
        if (totalStar >= Global.SCENE_NEED_STAR[2])
        {
            updateSceneUnlocked(Global.SCENE_NEED_STAR.Length - 1, true);
        }

        // The star-perfect check below reads the array entry already updated above, not this key.
        PlayerPrefs.SetInt(LEVEL_STAR + bigLevel + subLevel, star);

        // 45 is 15 levels times the 3-star cap, so the sum reaches it only when every level of the
        // scene holds 3; any -1 entry lowers the sum.
        int perStarNum = 45; //一张全集星数
        int oneCount = 0; //该张当前星星数
        // The three branches are alike and each sums only while its flag is false; a bigLevel
        // outside 0 to 2 has already failed on the array access above.
        if (bigLevel == 0)
        {
            if (!starPerfectOne)
            {
                for (int i = 14; i >= 0; i--)
                {
                    oneCount += levelStars[0, i];
                }
                if (oneCount >= perStarNum)
                {
                    updateAchievement(AchievementType.STAR_PERFECT_ONE, true);
                }
            }
        }
        else if (bigLevel == 1)
        {
            if (!starPerfectTwo)
            {
                for (int i = 14; i >= 0; i--)
                {
                    oneCount += levelStars[1, i];
                }
                if (oneCount >= perStarNum)
                {
                    updateAchievement(AchievementType.STAR_PERFECT_TWO, true);
                }
            }
        }
        else if (bigLevel == 2)
        {
            if (!starPerfectThree)
            {
                for (int i = 14; i >= 0; i--)
                {
                    oneCount += levelStars[2, i];
                }
                if (oneCount >= perStarNum)
                {
                    updateAchievement(AchievementType.STAR_PERFECT_THREE, true);
                }
            }
        }
    }

    /// <summary>
    /// Updates the level perfect.
    /// </summary>
    public static void updatePerfect(int bigLevel, int subLevel, int perfect)
    {
        // Overwrites the stored value without comparing it to the old one.
        levelPerfect[bigLevel, subLevel] = perfect;
        PlayerPrefs.SetInt(LEVEL_PERFECT + bigLevel + subLevel, perfect);
    }

    /// <summary>
    /// Updates the level score.
    /// </summary>
    public static void updateScore(int bigLevel, int subLevel, int score)
    {
        // Adjusts the offset total by the change: old 1200 and new 1500 adds 300. A lower new
        // score still replaces the old one.
        totalScore += (score - levelScore[bigLevel, subLevel]);
        levelScore[bigLevel, subLevel] = score;
        PlayerPrefs.SetInt(LEVEL_SCORE + bigLevel + subLevel, score);
    }

    /// <summary>
    /// 金币数量加或减 num
    /// </summary>
    public static void updateGold(int num)
    {
        // Only gains count toward the lifetime total; spending lowers gold but not totalGainGold.
        if (num > 0)
        {
            totalGainGold += num;
            PlayerPrefs.SetInt(TOTAL_GAIN_GOLD, totalGainGold);
        }
        gold += num; //值存在很大的可能被破坏，容易溢出
        // Clamping at SALT keeps the coin count from going below zero: 300 coins minus 500 leaves
        // gold at SALT, zero coins.
        if (gold < SALT) gold = SALT;
        PlayerPrefs.SetInt(GOLD, gold);

        // The million-coin achievement checks lifetime gains, not the current balance.
        if (totalGainGold >= 1000000 && !gainGold1Million) updateAchievement(AchievementType.GAIN_GOLD_1_MILLION, true);
    }

    /// <summary>
    /// 更新重力感应的状态
    /// </summary>
    /// <param name="useGravity">If set to <c>true</c> use gravity.</param>
    public static void updateUseGravity(bool useGravity)
    {
        useGravitySensor = useGravity;
        PlayerPrefs.SetInt(USE_GRAVITY, useGravity ? 1 : 0);
    }

    /// <summary>
    /// 更新当前战机
    /// </summary>
    public static void updateCurCar(int idx)
    {
        curCarIdx = idx;
        PlayerPrefs.SetInt(CURRENT_CAR, idx);
    }

    /// <summary>
    /// 更新当前武器
    /// </summary>
    public static void updateCurWeapon(int idx)
    {
        curWeaponIdx = idx;
        PlayerPrefs.SetInt(CURRENT_WEAPON, idx);
    }

    /// <summary>
    /// 更新战机解锁状态
    /// </summary>
    public static void updateCarUnlocked(int idx, bool unlocked)
    {
        carUnlocked[idx] = unlocked;
        if (unlocked)
        {
            PlayerPrefs.SetInt(CAR_UNLOCK + idx, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CAR_UNLOCK + idx, 0);
        }

        // Locking a car only clears its entry. Unlocking one while the achievement is unset scans
        // all six from the last index and returns at the first locked car, so UNLOCK_ALL_CAR fires
        // only when every car is unlocked.
        if (unlocked && !unlockAllCar)
        {
            for (int i= carUnlocked.Length - 1; i >= 0; i--)
            {
                if (carUnlocked[i] == false)
                {
                    return;
                }
            }
            updateAchievement(AchievementType.UNLOCK_ALL_CAR, true);
        }
    }

    /// <summary>
    /// 更新武器解锁状态
    /// </summary>
    public static void updateWeaponUnlocked(int idx, bool unlocked)
    {
        // Unlocking here runs no achievement check; the weapon-max check lives in
        // updateWeaponLevel.
        weaponUnlocked[idx] = unlocked;
        if (unlocked)
        {
            PlayerPrefs.SetInt(WEAPON_UNLOCK + idx, 1);
        }
        else
        {
            PlayerPrefs.SetInt(WEAPON_UNLOCK + idx, 0);
        }
    }

    /// <summary>
    /// 武器升级
    /// </summary>
    /// <param name="weaponId">武器id</param>
    /// <param name="level">等级</param>
    public static void updateWeaponLevel(int weaponId, int level)
    {
        weaponLevel[weaponId] = level;
        PlayerPrefs.SetInt(WEAPON_LEVEL + weaponId, level);

        // While the achievement is unset, all three weapons must be unlocked and each level at
        // least 4. Example: levels 4, 4, 3 return early, while 4, 5, 4 with every weapon unlocked
        // reach UPGRADE_WEAPON_MAX.
        if (!upgradeAllWeaponMax)
        {
            for (int i = weaponUnlocked.Length - 1; i >= 0; i--)
            {
                if (weaponUnlocked[i] == false)
                {
                    return;
                }
            }

            for (int i = weaponLevel.Length - 1; i >= 0; i --)
            {
                if (weaponLevel[i] < 4)
                {
                    return;
                }
            }

            updateAchievement(AchievementType.UPGRADE_WEAPON_MAX, true);
        }
    }

    /// <summary>
    /// 加或减num个磁铁
    /// </summary>
    public static void updateMagnet(int num)
    {
        magnetCount += num;
        // Same SALT clamp as gold, so the count never drops under zero; updateShield does the same
        // for shields.
        if (magnetCount < SALT) magnetCount = SALT;
        PlayerPrefs.SetInt(MAGNET, magnetCount);
    }

    /// <summary>
    /// 加或减num个护盾
    /// </summary>
    public static void updateShield(int num)
    {
        shieldCount += num;
        if (shieldCount < SALT) shieldCount = SALT;
        PlayerPrefs.SetInt(SHIELD, shieldCount);
    }

    /// <summary>
    /// 更新评分的状态
    /// </summary>
    public static void updateReview(int state)
    {
        reviewed = state;
        PlayerPrefs.SetInt(REVIEWED, state);
    }

    /// <summary>
    /// 更新音效音量
    /// </summary>
    public static void updateSoundVolume(float value)
    {
        soundVolume = value;
        // SoundManager.SetSoundVolume calls this, so every volume change there is also saved.
        PlayerPrefs.SetFloat("sound", value);
    }

    /// <summary>
    /// 更新音乐音量
    /// </summary>
    public static void updateMusicVolume(float value)
    {
        musicVolume = value;
        PlayerPrefs.SetFloat("music", value);
    }

    /// <summary>
    /// 开始游戏后，金币显示部分使用其他存储，这里就要重置金币显示的值
    /// </summary>
    public static void resetGold()
    {
        // Replaces the in-memory gold with the value last written under GOLD, using the same
        // 300-coin default as Init.
        gold = PlayerPrefs.GetInt(GOLD, SALT + 300); //使用存储的原本的值
    }

    /// <summary>
    /// 更新场景开启状态
    /// </summary>
    public static void updateSceneUnlocked(int idx, bool unlocked)
    {
        sceneUnlocked[idx] = unlocked;
        // Writes 1 or 0 under the same "Scene" keys that Init reads.
        PlayerPrefs.SetInt("Scene" + idx, unlocked ? 1 : 0);
    }

    /// <summary>
    /// 更新该关作为主线还是支线
    /// </summary>
    public static void updateLevelSlot(int bigLevel, int subLevel, bool first)
    {
        levelFirstSlot[bigLevel, subLevel] = first;
        if (first)
        {
            PlayerPrefs.SetInt(SLOT + bigLevel + subLevel, 1);
        }
        else
        {
            PlayerPrefs.SetInt(SLOT + bigLevel + subLevel, 0);
        }
    }

    /// <summary>
    /// 更新是否正常退出的状态
    /// </summary>
    public static void updateActive(bool active)
    {
        if (active)
        {
            // SALT is the active marker; gameActive tests for exactly SALT, so a missing key or
            // any other value reads as false.
            PlayerPrefs.SetInt(GAME_ACTIVE, LocalDB.SALT);
        }
        else
        {
            PlayerPrefs.SetInt(GAME_ACTIVE, 0);
        }

        // The trigger is always set to the opposite of active.
        updateActiveTrigger(!active); //在前台，激活无效，反之有效
    }

    /// <summary>
    /// 获取游戏是否正常退出
    /// </summary>
    /// <returns>如果为 <c>true</c> 正常退出，反之，<c>false</c>.</returns>
    public static bool gameActive()
    {
        if (PlayerPrefs.GetInt(GAME_ACTIVE, 0) == LocalDB.SALT)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更新是否第一次游戏
    /// </summary>
    public static void updateFirstPlay(bool value)
    {
        firstPlay = value;
        PlayerPrefs.SetInt(FIRST_PLAY, value ? 1 : 0);
    }

    /// <summary>
    /// 更新战机2技能
    /// </summary>
    /// <param name="skillId">技能id</param>
    public static void updateCarSkill2(int idx, int skillId)
    {
        carSkill2Id[idx] = skillId;
        PlayerPrefs.SetInt(CAR_ACTIVE_SKILL2 + idx, skillId);
    }

    /// <summary>
    /// 更新是否解锁隐藏车
    /// </summary>
    public static void updateSecretCar(bool unlocked)
    {
        secretCarUnlocked = unlocked;
        // Unlocking goes through updateCarUnlocked, so the UNLOCK_ALL_CAR check can fire here; the
        // flag is stored as text for Init's bool.Parse.
        updateCarUnlocked(5, true); //5为隐藏飞船id
        updateCurCar(5);
        PlayerPrefs.SetString(SECRET_CAR_UNLOCK, unlocked.ToString());
    }

    /// <summary>
    /// 查看是否杀死boss
    /// </summary>
    /// <returns></returns>
    public static bool isKilledBoss()
    {
        if (killedBoss > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更新杀死boss状态
    /// </summary>
    public static void updateKilledBoss(bool killed)
    {
        if (killed)
        {
            // Kept as 1 or 0 so isKilledBoss needs only a greater-than-zero test.
            killedBoss = 1;
        }
        else
        {
            killedBoss = 0;
        }
        PlayerPrefs.SetInt(KILLED_BOSS, killedBoss);
    }

    /// <summary>
    /// 更新点击激活Trigger状态
    /// </summary>
    public static void updateActiveTrigger(bool trigger)
    {
        activeTrigger = trigger;
        if (trigger)
        {
            // Stored as 1 or 0; Init treats any value above 0 as set.
            PlayerPrefs.SetInt(ACTIVE_TRIGGER, 1);
        }
        else
        {
            PlayerPrefs.SetInt(ACTIVE_TRIGGER, 0);
        }
    }

    /// <summary>
    /// 更新成就值
    /// </summary>
    /// <param name="type">成就类型</param>
    /// <param name="reach">是否达成</param>
    public static void updateAchievement(AchievementType type, bool reach)
    {
        // value mirrors reach as 1 or 0 for the local key.
        int value = 0;
        if (reach)
        {
            value = 1;
        }

        // 成就
        string id = null;

        // Each member sets its local flag, writes its key and picks its service id, the reverse of
        // the mapping loadAchievement uses.
        switch (type)
        {
            case AchievementType.CLEARANCE_ONE:
                id = "ACHIEVEMENT_ID_1";
                clearanceOne = reach;
                PlayerPrefs.SetInt(CLEARANCE_ONE, value);
                break;
            case AchievementType.CLEARANCE_TWO:
                id = "ACHIEVEMENT_ID_2";
                clearanceTwo = reach;
                PlayerPrefs.SetInt(CLEARANCE_TWO, value);
                break;
            case AchievementType.CLEARANCE_THREE:
                id = "ACHIEVEMENT_ID_3";
                clearanceThree = reach;
                PlayerPrefs.SetInt(CLEARANCE_THREE, value);
                break;
            case AchievementType.STAR_PERFECT_ONE:
                id = "ACHIEVEMENT_ID_4";
                starPerfectOne = reach;
                PlayerPrefs.SetInt(STAR_PERFECT_ONE, value);
                break;
            case AchievementType.STAR_PERFECT_TWO:
                id = "ACHIEVEMENT_ID_5";
                starPerfectTwo = reach;
                PlayerPrefs.SetInt(STAR_PERFECT_TWO, value);
                break;
            case AchievementType.STAR_PERFECT_THREE:
                id = "ACHIEVEMENT_ID_6";
                starPerfectThree = reach;
                PlayerPrefs.SetInt(STAR_PERFECT_THREE, value);
                break;
            case AchievementType.UNLOCK_ALL_CAR:
                id = "ACHIEVEMENT_ID_7";
                unlockAllCar = reach;
                PlayerPrefs.SetInt(UNLOCK_ALL_CAR, value);
                break;
            case AchievementType.UPGRADE_WEAPON_MAX:
                id = "ACHIEVEMENT_ID_8";
                upgradeAllWeaponMax = reach;
                PlayerPrefs.SetInt(UPGRADE_WEAPON_MAX, value);
                break;
            case AchievementType.REVIVE10:
                id = "ACHIEVEMENT_ID_9";
                revive10 = reach;
                PlayerPrefs.SetInt(REVIVE10, value);
                break;
            case AchievementType.GAIN_GOLD_1_MILLION:
                id = "ACHIEVEMENT_ID_10";
                gainGold1Million = reach;
                PlayerPrefs.SetInt(GAIN_GOLD_1_MILLION, value);
                break;
        }

        // Only a reached achievement is logged, sent to the service and flushed with save; passing
        // false clears the local flag and key and does nothing else.
        if (reach)
        {
            Debug.LogWarning("reach achievement, " + (int)type);
            if (id != null) TaltetixFacade.Instance.UnlockAchievement(id);
            save();
        }
    }

    /// <summary>
    /// 更新复活次数
    /// </summary>
    public static void updateReviveCount(int count)
    {
        // count is added, not assigned, so callers pass the number of new revives; the achievement
        // fires once the running total reaches 10, e.g. 9 plus 1.
        reviveCount += count;
        PlayerPrefs.SetInt(TOTAL_REVIVE, reviveCount);
        if (reviveCount >= 10 && !revive10)
        {
            updateAchievement(AchievementType.REVIVE10, true);
        }
    }
}
