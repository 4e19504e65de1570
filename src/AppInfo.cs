/*
 * Holds the game's static catalogue: leaderboard, achievement, cross-promotion and unlock tables
 * built by field initializers, plus app identifiers and an in-app purchase list that Initialize
 * fills at run time. LeaderboardClass, AchievementClass, MoreApp and UnlockClass are plain
 * serializable records whose constructors copy their arguments straight into fields, and App keeps
 * one static array of each. The tables exist as soon as App's static fields are initialized, while
 * the identifier strings and IAPProducts stay null until Initialize runs. Initialize picks between
 * a filled set and an all-empty set by reading Settings.IsPro, so that setting must be decided
 * before the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One leaderboard record as stored in App.Leaderboards, whose seven entries are built by field
/// initializer before any method runs. In that table the only entry with an empty GameServicesID,
/// Friend Wins, is also the only one passed true for GameCenterOnly, and every entry passes false
/// for Invisible.
/// </summary>
[Serializable]
public class LeaderboardClass
{
	public string Name;
	/// <summary>
	/// ID and GameServicesID are separate keys; ID is set for every entry, while GameServicesID may
	/// be String.Empty, so code reading it must handle an empty value.
	/// </summary>
	public string ID;
	public string GameServicesID;
	/// <summary>
	/// Score is not among the constructor parameters, so it holds 0 until other code assigns it.
	/// </summary>
	public int Score;
	public bool GameCenterOnly;
	public bool Invisible;

	public LeaderboardClass(string N, string I, string GSID, bool GCO, bool V)
	{
		Name = N;
		ID = I;
		GameServicesID = GSID;
		GameCenterOnly = GCO;
		Invisible = V;
    }
}

/// <summary>
/// One achievement record from App.Achievements. Its TrophyImage values run 0 to 14 in array order,
/// so each entry's TrophyImage equals its index; inserting or reordering entries breaks that match
/// unless the numbers are renumbered too. The three entries passed true for GameCenterOnly are the
/// ones given String.Empty for GameServicesID.
/// </summary>
[Serializable]
public class AchievementClass
{
	public string Name;
	public string Description;
	public string ID;
	public string GameServicesID;
	/// <summary>
	/// Progress and LocalReported are not constructor parameters, so each achievement starts with 0
	/// and false until other code updates them.
	/// </summary>
	public float Progress;
	/// <summary>
	/// Value comes from the V argument; in the shown table it ranges from 5 for playAMatch up to
	/// 1000 for friend3 and playoffWins3.
	/// </summary>
	public int Value;
	public bool LocalReported;
	public bool GameCenterOnly;
	public int TrophyImage;

	/// <summary>
	/// Parameter order differs from field order: V fills Value and T fills TrophyImage, and both
	/// are ints, so swapping them compiles silently and mislabels the entry.
	/// </summary>
	public AchievementClass(string N, string D, string I, string GSID, int V, int T, bool GCO)
	{
		Name = N;
		Description = D;
		ID = I;
		GameServicesID = GSID;
		Value = V;
		TrophyImage = T;
		GameCenterOnly = GCO;
	}
}

/// <summary>
/// One cross-promotion entry in App.MoreApps: an image name and one store identifier per platform.
/// </summary>
[Serializable]
public class MoreApp
{
    /// <summary>
    /// ImageName holds a bare name with no path or file extension in every shown entry.
    /// </summary>
    public string ImageName;
    public string AppleID;
    public string BundleIDGoogle;
    public string BundleIDAmazon;
    public string BundleIDWindowsStore;
    public string BundleIDWindowsPhone;

    /// <summary>
    /// All six parameters are strings in the fixed order image, Apple, Google, Amazon, Windows
    /// Store, Windows Phone, so a misplaced argument is not caught by the compiler.
    /// </summary>
    public MoreApp(string N, string A, string BG, string BA, string W, string P)
    {
        ImageName = N;
        AppleID = A;
        BundleIDGoogle = BG;
        BundleIDAmazon = BA;
        BundleIDWindowsStore = W;
        BundleIDWindowsPhone = P;
    }
}

/// <summary>
/// A name and integer pair; App.Unlocks holds 334 of them named EquipmentA_B_C, with A of 0 or 1, B
/// from 0 to 41 and C from 0 to 3. B of 0 starts at C of 1, so each A contributes 3 plus 41 times
/// 4, which is 167 entries.
/// </summary>
[Serializable]
public class UnlockClass
{
	/// <summary>
	/// Every Name in App.Unlocks is distinct, so a name identifies exactly one entry.
	/// </summary>
	public string Name;
	/// <summary>
	/// Within each EquipmentA_B group Value rises with C along recurring ladders such as 200, 875,
	/// 1750, 5000 or 1000, 2000, 4000, 8000, and the A of 1 block repeats the A of 0 values entry
	/// for entry, so changing a value in one block leaves the matching entry in the other block
	/// unchanged.
	/// </summary>
	public int Value;

	public UnlockClass(string N, int V)
	{
		Name = N;
		Value = V;
	}
}

/// <summary>
/// Static holder for app-wide settings and tables. Every member is static, so callers read App.Name
/// and the arrays without an instance, even though the class derives from MonoBehaviour.
/// </summary>
[Serializable]
public class App : MonoBehaviour
{
	//Version information
    [NonSerialized]
	public static bool IsPortrait;
    /// <summary>
    /// Each of these identifier strings is null until Initialize assigns it; after Initialize it is
    /// either a set string or String.Empty, never null.
    /// </summary>
    [NonSerialized]
    public static string Name;
    [NonSerialized]
    public static string BundleDisplayName;
    [NonSerialized]
    public static string BundleID;
    /// <summary>
    /// In the non-pro branch EvbebexURL receives a hyphenated lowercase slug rather than a full
    /// address.
    /// </summary>
    [NonSerialized]
    public static string EvbebexURL;
    /// <summary>
    /// SystemName, MultiplayerName and PushName receive the same string in the non-pro branch but
    /// are separate fields, so changing one leaves the others as they are.
    /// </summary>
    [NonSerialized]
    public static string SystemName;
    [NonSerialized]
    public static string MultiplayerName;
    [NonSerialized]
    public static string PushName;
    [NonSerialized]
    public static string AppleID;
    [NonSerialized]
    public static string WindowsStoreBundleID;
    [NonSerialized]
    public static string WindowsPhoneBundleID;
    
    //In-apps
    [NonSerialized]
    public static List<IAP> IAPProducts;
    /// <summary>
    /// IAPItem is a shared scratch reference that Initialize reuses to build each product; after a
    /// non-pro call it points at the same object as the last entry of IAPProducts, so writing
    /// through it changes that list entry.
    /// </summary>
    [NonSerialized]
    public static IAP IAPItem;

	//Game platform variables
    [NonSerialized]
    public static LeaderboardClass[] Leaderboards = new LeaderboardClass[]
	{
		new LeaderboardClass("Total Wins", "totalWins", "GAME_SERVICES_LEADERBOARD_ID_1", false, false),
		new LeaderboardClass("Games Played", "gamesPlayed", "GAME_SERVICES_LEADERBOARD_ID_2", false, false),
		new LeaderboardClass("Friends", "friends", "GAME_SERVICES_LEADERBOARD_ID_3", false, false),
		new LeaderboardClass("Friend Wins", "friendWins", String.Empty, true, false),
		new LeaderboardClass("Level", "level", "GAME_SERVICES_LEADERBOARD_ID_4", false, false),
		new LeaderboardClass("Tourney Championships", "playoffChampionships", "GAME_SERVICES_LEADERBOARD_ID_5", false, false),
		new LeaderboardClass("League Championships", "seasonChampionships", "GAME_SERVICES_LEADERBOARD_ID_6", false, false),
	};
    /// <summary>
    /// Several entries form ladders over one count, read from their descriptions: friend1 to
    /// friend3 at 1, 5 and 20 codes, beatFriend at 1, 10 and 50 wins, and seasonWins and
    /// playoffWins at 10, 50 and 400, with Value growing at each step.
    /// </summary>
    [NonSerialized]
    public static AchievementClass[] Achievements = new AchievementClass[]
	{
		new AchievementClass("Baby Steps", "Play a match", "playAMatch", "GAME_SERVICES_ACHIEVEMENT_ID_1", 5, 0, false),
		new AchievementClass("Tourney Champ", "Win a Tourney", "playoffChamp", "GAME_SERVICES_ACHIEVEMENT_ID_2", 250, 1, false),
		new AchievementClass("League Champ", "Win a League", "seasonChamp", "GAME_SERVICES_ACHIEVEMENT_ID_3", 250, 2, false),
		new AchievementClass("Friendly", "1 person entered your code", "friend1", "GAME_SERVICES_ACHIEVEMENT_ID_4", 10, 3, false),
		new AchievementClass("Popular", "5 people entered your code", "friend2", "GAME_SERVICES_ACHIEVEMENT_ID_5", 200, 4, false),
		new AchievementClass("Celebrity", "20 people entered your code", "friend3", "GAME_SERVICES_ACHIEVEMENT_ID_6", 1000, 5, false),
		new AchievementClass("Local Hero", "Beat friends 1 time", "beatFriend1", String.Empty, 20, 6, true),
		new AchievementClass("Local Idol", "Beat friends 10 times", "beatFriend2", String.Empty, 40, 7, true),
		new AchievementClass("Local Legend", "Beat friends 50 times", "beatFriend3", String.Empty, 300, 8, true),
		new AchievementClass("Professional", "Win 10 League matches", "seasonWins1", "GAME_SERVICES_ACHIEVEMENT_ID_7", 40, 9, false),
		new AchievementClass("Veteran", "Win 50 League matches", "seasonWins2", "GAME_SERVICES_ACHIEVEMENT_ID_8", 150, 10, false),
		new AchievementClass("All Star", "Win 400 League matches", "seasonWins3", "GAME_SERVICES_ACHIEVEMENT_ID_9", 900, 11, false),
		new AchievementClass("Giant", "Win 10 Tourney matches", "playoffWins1", "GAME_SERVICES_ACHIEVEMENT_ID_10", 50, 12, false),
		new AchievementClass("Phenom", "Win 50 Tourney matches", "playoffWins2", "GAME_SERVICES_ACHIEVEMENT_ID_11", 200, 13, false),
		new AchievementClass("God", "Win 400 Tourney matches", "playoffWins3", "GAME_SERVICES_ACHIEVEMENT_ID_12", 1000, 14, false),
	};
    /// <summary>
    /// Six entries, each built with String.Empty for the Amazon, Windows Store and Windows Phone
    /// fields, so only ImageName, AppleID and BundleIDGoogle carry data.
    /// </summary>
    [NonSerialized]
    public static MoreApp[] MoreApps = new MoreApp[]
    {
        new MoreApp("Soccer2015", "APPLE_APP_ID_1", "com.evbebex.soccershowdown2015", String.Empty, String.Empty, String.Empty),
        new MoreApp("Guncrafter", "APPLE_APP_ID_2", "com.evbebex.guncraft", String.Empty, String.Empty, String.Empty),
        new MoreApp("ShootingShowdown2", "APPLE_APP_ID_3", "com.evbebex.shootingshowdown2", String.Empty, String.Empty, String.Empty),
        new MoreApp("Fiend", "APPLE_APP_ID_4", "com.evbebex.GunCollector", String.Empty, String.Empty, String.Empty),
        new MoreApp("BasketballShowdown", "APPLE_APP_ID_5", "com.evbebex.basketballshowdown2015", String.Empty, String.Empty, String.Empty),
        new MoreApp("HockeyShowdown", "APPLE_APP_ID_6", "com.evbebex.hockeyshowdown", String.Empty, String.Empty, String.Empty),
    };

	//Language support
    [NonSerialized]
    public static SystemLanguage[] SupportedLanguages = new SystemLanguage[]
	{
		SystemLanguage.English,
		SystemLanguage.Spanish,
		SystemLanguage.French,
		SystemLanguage.Chinese,
	};

	//Non-consumable unlocks
    [NonSerialized]
    public static UnlockClass[] Unlocks = new UnlockClass[]
	{
		new UnlockClass("Equipment0_0_1", 500),
		new UnlockClass("Equipment0_0_2", 1000),
		new UnlockClass("Equipment0_0_3", 4000),

		new UnlockClass("Equipment0_1_0", 1000),
		new UnlockClass("Equipment0_1_1", 2000),
		new UnlockClass("Equipment0_1_2", 4000),
		new UnlockClass("Equipment0_1_3", 8000),

		new UnlockClass("Equipment0_2_0", 400),
		new UnlockClass("Equipment0_2_1", 1250),
		new UnlockClass("Equipment0_2_2", 2500),
		new UnlockClass("Equipment0_2_3", 6000),

		new UnlockClass("Equipment0_3_0", 700),
		new UnlockClass("Equipment0_3_1", 1625),
		new UnlockClass("Equipment0_3_2", 3250),
		new UnlockClass("Equipment0_3_3", 7000),

		new UnlockClass("Equipment0_4_0", 1000),
		new UnlockClass("Equipment0_4_1", 2000),
		new UnlockClass("Equipment0_4_2", 4000),
		new UnlockClass("Equipment0_4_3", 8000),

		new UnlockClass("Equipment0_5_0", 400),
		new UnlockClass("Equipment0_5_1", 1250),
		new UnlockClass("Equipment0_5_2", 2500),
		new UnlockClass("Equipment0_5_3", 6000),

		new UnlockClass("Equipment0_6_0", 700),
		new UnlockClass("Equipment0_6_1", 1625),
		new UnlockClass("Equipment0_6_2", 3250),
		new UnlockClass("Equipment0_6_3", 7000),

		new UnlockClass("Equipment0_7_0", 1),
		new UnlockClass("Equipment0_7_1", 500),
		new UnlockClass("Equipment0_7_2", 1000),
		new UnlockClass("Equipment0_7_3", 4000),

		new UnlockClass("Equipment0_8_0", 400),
		new UnlockClass("Equipment0_8_1", 1250),
		new UnlockClass("Equipment0_8_2", 2500),
		new UnlockClass("Equipment0_8_3", 6000),

		new UnlockClass("Equipment0_9_0", 200),
		new UnlockClass("Equipment0_9_1", 875),
		new UnlockClass("Equipment0_9_2", 1750),
		new UnlockClass("Equipment0_9_3", 5000),

		new UnlockClass("Equipment0_10_0", 1),
		new UnlockClass("Equipment0_10_1", 500),
		new UnlockClass("Equipment0_10_2", 1000),
		new UnlockClass("Equipment0_10_3", 4000),

		new UnlockClass("Equipment0_11_0", 400),
		new UnlockClass("Equipment0_11_1", 1250),
		new UnlockClass("Equipment0_11_2", 2500),
		new UnlockClass("Equipment0_11_3", 6000),

		new UnlockClass("Equipment0_12_0", 200),
		new UnlockClass("Equipment0_12_1", 875),
		new UnlockClass("Equipment0_12_2", 1750),
		new UnlockClass("Equipment0_12_3", 5000),

		new UnlockClass("Equipment0_13_0", 1000),
		new UnlockClass("Equipment0_13_1", 2000),
		new UnlockClass("Equipment0_13_2", 4000),
		new UnlockClass("Equipment0_13_3", 8000),

		new UnlockClass("Equipment0_14_0", 1000),
		new UnlockClass("Equipment0_14_1", 2000),
		new UnlockClass("Equipment0_14_2", 4000),
		new UnlockClass("Equipment0_14_3", 8000),

		new UnlockClass("Equipment0_15_0", 1000),
		new UnlockClass("Equipment0_15_1", 2000),
		new UnlockClass("Equipment0_15_2", 4000),
		new UnlockClass("Equipment0_15_3", 8000),

		new UnlockClass("Equipment0_16_0", 400),
		new UnlockClass("Equipment0_16_1", 1250),
		new UnlockClass("Equipment0_16_2", 2500),
		new UnlockClass("Equipment0_16_3", 6000),

		new UnlockClass("Equipment0_17_0", 1),
		new UnlockClass("Equipment0_17_1", 500),
		new UnlockClass("Equipment0_17_2", 1000),
		new UnlockClass("Equipment0_17_3", 4000),

		new UnlockClass("Equipment0_18_0", 400),
		new UnlockClass("Equipment0_18_1", 1250),
		new UnlockClass("Equipment0_18_2", 2500),
		new UnlockClass("Equipment0_18_3", 6000),

		new UnlockClass("Equipment0_19_0", 400),
		new UnlockClass("Equipment0_19_1", 1250),
		new UnlockClass("Equipment0_19_2", 2500),
		new UnlockClass("Equipment0_19_3", 6000),

		new UnlockClass("Equipment0_20_0", 1000),
		new UnlockClass("Equipment0_20_1", 2000),
		new UnlockClass("Equipment0_20_2", 4000),
		new UnlockClass("Equipment0_20_3", 8000),

		new UnlockClass("Equipment0_21_0", 200),
		new UnlockClass("Equipment0_21_1", 875),
		new UnlockClass("Equipment0_21_2", 1750),
		new UnlockClass("Equipment0_21_3", 5000),

		new UnlockClass("Equipment0_22_0", 200),
		new UnlockClass("Equipment0_22_1", 875),
		new UnlockClass("Equipment0_22_2", 1750),
		new UnlockClass("Equipment0_22_3", 5000),

		new UnlockClass("Equipment0_23_0", 700),
		new UnlockClass("Equipment0_23_1", 1625),
		new UnlockClass("Equipment0_23_2", 3250),
		new UnlockClass("Equipment0_23_3", 7000),

		new UnlockClass("Equipment0_24_0", 5),
		new UnlockClass("Equipment0_24_1", 2000),
		new UnlockClass("Equipment0_24_2", 4000),
		new UnlockClass("Equipment0_24_3", 8000),

		new UnlockClass("Equipment0_25_0", 1),
		new UnlockClass("Equipment0_25_1", 500),
		new UnlockClass("Equipment0_25_2", 1000),
		new UnlockClass("Equipment0_25_3", 4000),

		new UnlockClass("Equipment0_26_0", 400),
		new UnlockClass("Equipment0_26_1", 1250),
		new UnlockClass("Equipment0_26_2", 2500),
		new UnlockClass("Equipment0_26_3", 6000),

		new UnlockClass("Equipment0_27_0", 700),
		new UnlockClass("Equipment0_27_1", 1625),
		new UnlockClass("Equipment0_27_2", 3250),
		new UnlockClass("Equipment0_27_3", 7000),

		new UnlockClass("Equipment0_28_0", 200),
		new UnlockClass("Equipment0_28_1", 875),
		new UnlockClass("Equipment0_28_2", 1750),
		new UnlockClass("Equipment0_28_3", 5000),

		new UnlockClass("Equipment0_29_0", 400),
		new UnlockClass("Equipment0_29_1", 1250),
		new UnlockClass("Equipment0_29_2", 2500),
		new UnlockClass("Equipment0_29_3", 6000),

		new UnlockClass("Equipment0_30_0", 1000),
		new UnlockClass("Equipment0_30_1", 2000),
		new UnlockClass("Equipment0_30_2", 4000),
		new UnlockClass("Equipment0_30_3", 8000),

		new UnlockClass("Equipment0_31_0", 700),
		new UnlockClass("Equipment0_31_1", 1625),
		new UnlockClass("Equipment0_31_2", 3250),
		new UnlockClass("Equipment0_31_3", 7000),

		new UnlockClass("Equipment0_32_0", 200),
		new UnlockClass("Equipment0_32_1", 875),
		new UnlockClass("Equipment0_32_2", 1750),
		new UnlockClass("Equipment0_32_3", 5000),

		new UnlockClass("Equipment0_33_0", 400),
		new UnlockClass("Equipment0_33_1", 1250),
		new UnlockClass("Equipment0_33_2", 2500),
		new UnlockClass("Equipment0_33_3", 6000),

		new UnlockClass("Equipment0_34_0", 200),
		new UnlockClass("Equipment0_34_1", 875),
		new UnlockClass("Equipment0_34_2", 1750),
		new UnlockClass("Equipment0_34_3", 5000),

		new UnlockClass("Equipment0_35_0", 1000),
		new UnlockClass("Equipment0_35_1", 2000),
		new UnlockClass("Equipment0_35_2", 4000),
		new UnlockClass("Equipment0_35_3", 8000),

		new UnlockClass("Equipment0_36_0", 700),
		new UnlockClass("Equipment0_36_1", 1625),
		new UnlockClass("Equipment0_36_2", 3250),
		new UnlockClass("Equipment0_36_3", 7000),

		new UnlockClass("Equipment0_37_0", 400),
		new UnlockClass("Equipment0_37_1", 1250),
		new UnlockClass("Equipment0_37_2", 2500),
		new UnlockClass("Equipment0_37_3", 6000),

		new UnlockClass("Equipment0_38_0", 700),
		new UnlockClass("Equipment0_38_1", 1625),
		new UnlockClass("Equipment0_38_2", 3250),
		new UnlockClass("Equipment0_38_3", 7000),

		new UnlockClass("Equipment0_39_0", 400),
		new UnlockClass("Equipment0_39_1", 1250),
		new UnlockClass("Equipment0_39_2", 2500),
		new UnlockClass("Equipment0_39_3", 6000),

		new UnlockClass("Equipment0_40_0", 200),
		new UnlockClass("Equipment0_40_1", 875),
		new UnlockClass("Equipment0_40_2", 1750),
		new UnlockClass("Equipment0_40_3", 5000),

		new UnlockClass("Equipment0_41_0", 400),
		new UnlockClass("Equipment0_41_1", 1250),
		new UnlockClass("Equipment0_41_2", 2500),
		new UnlockClass("Equipment0_41_3", 6000),

		new UnlockClass("Equipment1_0_1", 500),
		new UnlockClass("Equipment1_0_2", 1000),
		new UnlockClass("Equipment1_0_3", 4000),

		new UnlockClass("Equipment1_1_0", 1000),
		new UnlockClass("Equipment1_1_1", 2000),
		new UnlockClass("Equipment1_1_2", 4000),
		new UnlockClass("Equipment1_1_3", 8000),

		new UnlockClass("Equipment1_2_0", 400),
		new UnlockClass("Equipment1_2_1", 1250),
		new UnlockClass("Equipment1_2_2", 2500),
		new UnlockClass("Equipment1_2_3", 6000),

		new UnlockClass("Equipment1_3_0", 700),
		new UnlockClass("Equipment1_3_1", 1625),
		new UnlockClass("Equipment1_3_2", 3250),
		new UnlockClass("Equipment1_3_3", 7000),

		new UnlockClass("Equipment1_4_0", 1000),
		new UnlockClass("Equipment1_4_1", 2000),
		new UnlockClass("Equipment1_4_2", 4000),
		new UnlockClass("Equipment1_4_3", 8000),

		new UnlockClass("Equipment1_5_0", 400),
		new UnlockClass("Equipment1_5_1", 1250),
		new UnlockClass("Equipment1_5_2", 2500),
		new UnlockClass("Equipment1_5_3", 6000),

		new UnlockClass("Equipment1_6_0", 700),
		new UnlockClass("Equipment1_6_1", 1625),
		new UnlockClass("Equipment1_6_2", 3250),
		new UnlockClass("Equipment1_6_3", 7000),

		new UnlockClass("Equipment1_7_0", 1),
		new UnlockClass("Equipment1_7_1", 500),
		new UnlockClass("Equipment1_7_2", 1000),
		new UnlockClass("Equipment1_7_3", 4000),

		new UnlockClass("Equipment1_8_0", 400),
		new UnlockClass("Equipment1_8_1", 1250),
		new UnlockClass("Equipment1_8_2", 2500),
		new UnlockClass("Equipment1_8_3", 6000),

		new UnlockClass("Equipment1_9_0", 200),
		new UnlockClass("Equipment1_9_1", 875),
		new UnlockClass("Equipment1_9_2", 1750),
		new UnlockClass("Equipment1_9_3", 5000),

		new UnlockClass("Equipment1_10_0", 1),
		new UnlockClass("Equipment1_10_1", 500),
		new UnlockClass("Equipment1_10_2", 1000),
		new UnlockClass("Equipment1_10_3", 4000),

		new UnlockClass("Equipment1_11_0", 400),
		new UnlockClass("Equipment1_11_1", 1250),
		new UnlockClass("Equipment1_11_2", 2500),
		new UnlockClass("Equipment1_11_3", 6000),

		new UnlockClass("Equipment1_12_0", 200),
		new UnlockClass("Equipment1_12_1", 875),
		new UnlockClass("Equipment1_12_2", 1750),
		new UnlockClass("Equipment1_12_3", 5000),

		new UnlockClass("Equipment1_13_0", 1000),
		new UnlockClass("Equipment1_13_1", 2000),
		new UnlockClass("Equipment1_13_2", 4000),
		new UnlockClass("Equipment1_13_3", 8000),

		new UnlockClass("Equipment1_14_0", 1000),
		new UnlockClass("Equipment1_14_1", 2000),
		new UnlockClass("Equipment1_14_2", 4000),
		new UnlockClass("Equipment1_14_3", 8000),

		new UnlockClass("Equipment1_15_0", 1000),
		new UnlockClass("Equipment1_15_1", 2000),
		new UnlockClass("Equipment1_15_2", 4000),
		new UnlockClass("Equipment1_15_3", 8000),

		new UnlockClass("Equipment1_16_0", 400),
		new UnlockClass("Equipment1_16_1", 1250),
		new UnlockClass("Equipment1_16_2", 2500),
		new UnlockClass("Equipment1_16_3", 6000),

		new UnlockClass("Equipment1_17_0", 1),
		new UnlockClass("Equipment1_17_1", 500),
		new UnlockClass("Equipment1_17_2", 1000),
		new UnlockClass("Equipment1_17_3", 4000),

		new UnlockClass("Equipment1_18_0", 400),
		new UnlockClass("Equipment1_18_1", 1250),
		new UnlockClass("Equipment1_18_2", 2500),
		new UnlockClass("Equipment1_18_3", 6000),

		new UnlockClass("Equipment1_19_0", 400),
		new UnlockClass("Equipment1_19_1", 1250),
		new UnlockClass("Equipment1_19_2", 2500),
		new UnlockClass("Equipment1_19_3", 6000),

		new UnlockClass("Equipment1_20_0", 1000),
		new UnlockClass("Equipment1_20_1", 2000),
		new UnlockClass("Equipment1_20_2", 4000),
		new UnlockClass("Equipment1_20_3", 8000),

		new UnlockClass("Equipment1_21_0", 200),
		new UnlockClass("Equipment1_21_1", 875),
		new UnlockClass("Equipment1_21_2", 1750),
		new UnlockClass("Equipment1_21_3", 5000),

		new UnlockClass("Equipment1_22_0", 200),
		new UnlockClass("Equipment1_22_1", 875),
		new UnlockClass("Equipment1_22_2", 1750),
		new UnlockClass("Equipment1_22_3", 5000),

		new UnlockClass("Equipment1_23_0", 700),
		new UnlockClass("Equipment1_23_1", 1625),
		new UnlockClass("Equipment1_23_2", 3250),
		new UnlockClass("Equipment1_23_3", 7000),

		new UnlockClass("Equipment1_24_0", 5),
		new UnlockClass("Equipment1_24_1", 2000),
		new UnlockClass("Equipment1_24_2", 4000),
		new UnlockClass("Equipment1_24_3", 8000),

		new UnlockClass("Equipment1_25_0", 1),
		new UnlockClass("Equipment1_25_1", 500),
		new UnlockClass("Equipment1_25_2", 1000),
		new UnlockClass("Equipment1_25_3", 4000),

		new UnlockClass("Equipment1_26_0", 400),
		new UnlockClass("Equipment1_26_1", 1250),
		new UnlockClass("Equipment1_26_2", 2500),
		new UnlockClass("Equipment1_26_3", 6000),

		new UnlockClass("Equipment1_27_0", 700),
		new UnlockClass("Equipment1_27_1", 1625),
		new UnlockClass("Equipment1_27_2", 3250),
		new UnlockClass("Equipment1_27_3", 7000),

		new UnlockClass("Equipment1_28_0", 200),
		new UnlockClass("Equipment1_28_1", 875),
		new UnlockClass("Equipment1_28_2", 1750),
		new UnlockClass("Equipment1_28_3", 5000),

		new UnlockClass("Equipment1_29_0", 400),
		new UnlockClass("Equipment1_29_1", 1250),
		new UnlockClass("Equipment1_29_2", 2500),
		new UnlockClass("Equipment1_29_3", 6000),

		new UnlockClass("Equipment1_30_0", 1000),
		new UnlockClass("Equipment1_30_1", 2000),
		new UnlockClass("Equipment1_30_2", 4000),
		new UnlockClass("Equipment1_30_3", 8000),

		new UnlockClass("Equipment1_31_0", 700),
		new UnlockClass("Equipment1_31_1", 1625),
		new UnlockClass("Equipment1_31_2", 3250),
		new UnlockClass("Equipment1_31_3", 7000),

		new UnlockClass("Equipment1_32_0", 200),
		new UnlockClass("Equipment1_32_1", 875),
		new UnlockClass("Equipment1_32_2", 1750),
		new UnlockClass("Equipment1_32_3", 5000),

		new UnlockClass("Equipment1_33_0", 400),
		new UnlockClass("Equipment1_33_1", 1250),
		new UnlockClass("Equipment1_33_2", 2500),
		new UnlockClass("Equipment1_33_3", 6000),

		new UnlockClass("Equipment1_34_0", 200),
		new UnlockClass("Equipment1_34_1", 875),
		new UnlockClass("Equipment1_34_2", 1750),
		new UnlockClass("Equipment1_34_3", 5000),

		new UnlockClass("Equipment1_35_0", 1000),
		new UnlockClass("Equipment1_35_1", 2000),
		new UnlockClass("Equipment1_35_2", 4000),
		new UnlockClass("Equipment1_35_3", 8000),

		new UnlockClass("Equipment1_36_0", 700),
		new UnlockClass("Equipment1_36_1", 1625),
		new UnlockClass("Equipment1_36_2", 3250),
		new UnlockClass("Equipment1_36_3", 7000),

		new UnlockClass("Equipment1_37_0", 400),
		new UnlockClass("Equipment1_37_1", 1250),
		new UnlockClass("Equipment1_37_2", 2500),
		new UnlockClass("Equipment1_37_3", 6000),

		new UnlockClass("Equipment1_38_0", 700),
		new UnlockClass("Equipment1_38_1", 1625),
		new UnlockClass("Equipment1_38_2", 3250),
		new UnlockClass("Equipment1_38_3", 7000),

		new UnlockClass("Equipment1_39_0", 400),
		new UnlockClass("Equipment1_39_1", 1250),
		new UnlockClass("Equipment1_39_2", 2500),
		new UnlockClass("Equipment1_39_3", 6000),

		new UnlockClass("Equipment1_40_0", 200),
		new UnlockClass("Equipment1_40_1", 875),
		new UnlockClass("Equipment1_40_2", 1750),
		new UnlockClass("Equipment1_40_3", 5000),

		new UnlockClass("Equipment1_41_0", 400),
		new UnlockClass("Equipment1_41_1", 1250),
		new UnlockClass("Equipment1_41_2", 2500),
		new UnlockClass("Equipment1_41_3", 6000),

	};

	/// <summary>
	/// Sets the identifier strings and IAPProducts according to Settings.IsPro, and must run before
	/// any code reads them. Each call builds a new IAPProducts list, so a second call leaves one
	/// set of products rather than duplicates, while any reference held to the old list keeps its
	/// old contents.
	/// </summary>
	public static void Initialize()
	{
        // When IsPro is false, identifiers are assigned and five products built; otherwise every
        // identifier becomes String.Empty and the product list stays empty, so readers must cope
        // with zero products.
        if (Settings.IsPro == false)
        {
            // BundleID is also the prefix of every iOS product ID below, so renaming it without
            // updating those IDs breaks that shared prefix.
            Name = "Soccer Showdown 2014";
            BundleDisplayName = "Showdown";
            BundleID = "com.evbebex.soccershowdown2014";
            EvbebexURL = "soccer-showdown-2014";
            SystemName = "SoccerShowdown2014";
            MultiplayerName = "SoccerShowdown2014";
            PushName = "SoccerShowdown2014";
            AppleID = "APPLE_APP_ID";
            // The two Windows identifiers are String.Empty in both branches.
            WindowsStoreBundleID = String.Empty;
            WindowsPhoneBundleID = String.Empty;

            IAPProducts = new List<IAP>();

            //Coins
            IAPItem = new IAP();
            // The four consumable gold packs differ only in name, description, price tier and the
            // coins1 to coins4 suffix of the iOS ID.
            IAPItem.Name = "Satchel of Gold";
            IAPItem.Description = "400 Gold for unlocking equipment";
            // Across the four packs PriceTier goes 2, 5, 20, 50 while the described gold goes 400,
            // 1200, 6000, 20000, which is 200, 240, 300 and 400 gold per tier step; keep
            // description and tier in step when editing either.
            IAPItem.PriceTier = 2;
            IAPItem.iOSID = "com.evbebex.soccershowdown2014.coins1";
            IAPItem.Type = PurchaseType.Consumable;
            IAPProducts.Add(IAPItem);
            
            // A fresh IAP is created before each product; reusing the previous object would add
            // the same reference again and overwrite the earlier product's fields.
            IAPItem = new IAP();
            IAPItem.Name = "Sack of Gold";
            IAPItem.Description = "1200 Gold for unlocking equipment";
            IAPItem.PriceTier = 5;
            IAPItem.iOSID = "com.evbebex.soccershowdown2014.coins2";
            IAPItem.Type = PurchaseType.Consumable;
            IAPProducts.Add(IAPItem);

            IAPItem = new IAP();
            IAPItem.Name = "Chest of Gold";
            IAPItem.Description = "6000 Gold for unlocking equipment";
            IAPItem.PriceTier = 20;
            IAPItem.iOSID = "com.evbebex.soccershowdown2014.coins3";
            IAPItem.Type = PurchaseType.Consumable;
            IAPProducts.Add(IAPItem);

            IAPItem = new IAP();
            IAPItem.Name = "Safe of Gold";
            IAPItem.Description = "20000 Gold for unlocking equipment";
            IAPItem.PriceTier = 50;
            IAPItem.iOSID = "com.evbebex.soccershowdown2014.coins4";
            IAPItem.Type = PurchaseType.Consumable;
            IAPProducts.Add(IAPItem);

            //Non-consumable
            IAPItem = new IAP();
            // The one non-consumable product, at the highest tier of 60; its iOS ID ends in
            // propack instead of a coins suffix.
            IAPItem.Name = "Pro Pack";
            IAPItem.Description = "Unlocks and fully upgrades every item in the game";
            IAPItem.PriceTier = 60;
            IAPItem.iOSID = "com.evbebex.soccershowdown2014.propack";
            // Its Type is NonConsumable while the four gold packs are Consumable; apart from name,
            // description, tier and ID this is the only field in which the products differ.
            IAPItem.Type = PurchaseType.NonConsumable;
            IAPProducts.Add(IAPItem);
        }
        else
        {
            // Pro branch: every identifier becomes String.Empty rather than staying null, so reads
            // after Initialize get empty strings.
            Name = String.Empty;
            BundleDisplayName = String.Empty;
            BundleID = String.Empty;
            EvbebexURL = String.Empty;
            SystemName = String.Empty;
            MultiplayerName = String.Empty;
            PushName = String.Empty;
            AppleID = String.Empty;
            WindowsStoreBundleID = String.Empty;
            WindowsPhoneBundleID = String.Empty;

            // The list exists but holds nothing, so iteration sees zero items; IAPItem keeps
            // whatever it held before this call.
            IAPProducts = new List<IAP>();
        }
	}
}
