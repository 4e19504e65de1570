/*
 * Drives the game through scripted steps and checks its economy from what the screens show:
 * equipment browsing, unlocking and upgrades, the ball stats that reach a kick, match XP and
 * levels, achievements and their coin bonus, the hourly free prize, store purchases, the menu
 * tutorial and the friends ticker. Each test starts the game, sets saved values through Saver or
 * prepares Billing, GameServices and MatchServer, then presses named UI elements and reads their
 * text, colour or size. Several tests set a saved value and then run "restart" so the relaunched
 * game reads it. MyKick and WinLeagueMatch play a whole match and leave the player on a menu
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

public class EconomyTests : Play
{
    // The store ids' prefix, set by App.Initialize when the game starts.
    private static string Product => App.BundleID + ".";

    // Runs the steps; a name (capitalised) is pressed.
    private string Press(params string[] Steps) => Run(Steps.Select(S => char.IsUpper(S[0]) ? "press " + S : S).ToArray());
    /// <summary>
    /// The label holds thousandths, so "620" gives 0.62 and "1000" gives 1; a label that is not a
    /// whole number makes int.Parse throw.
    /// </summary>
    private static float Stat(int i) => int.Parse(Text("EquipmentStatValues" + i)) / 1000f;
    private static float Alpha(string Name) => Ui(Name).guiTexture.color.a;
    /// <summary>
    /// Width of the level fill in pixels; the tests expect 51 for a full level.
    /// </summary>
    private static float Bar => Ui("TickerLevelFill").guiTexture.pixelInset.width;
    /// <summary>
    /// Adds the numbers on a multi-line label, skipping empty lines, so "10\n25\n" gives 35.
    /// </summary>
    private static int Sum(string Name) => Text(Name).Split('\n', StringSplitOptions.RemoveEmptyEntries).Sum(int.Parse);

    /// <summary>
    /// Opens the equipment screen on category Kind (0 is balls and 1 gloves in these tests), waits
    /// a tenth of a second, then runs Steps there.
    /// </summary>
    private void Equipment(int Kind, params string[] Steps)
    {
        Press("MainEquipment", "Categories" + Kind, "wait 0.1");
        Press(Steps);
    }

    // Plays an exhibition; gives the speed and sideways force of this player's first kick.
    private (float Speed, float Curve) MyKick()
    {
        Press("MainPlay", "PlayExhibition", "wait 3");
        // The swipe is only made while the camera is below z 48, and a swipe whose output contains
        // Vibrate counts as the kick; otherwise the player holds and waits 2 seconds, and the test
        // fails after 20 tries.
        for (var i = 0; !(Host.Camera.transform.position.z < 48 && Run("swipe 240 40 250 300 5").Contains("Vibrate")); i++)
        {
            Assert.True(i < 20);
            Run("hold 200 120 150", "wait 2");
        }
        // Read straight after the kick, before PlayMatch plays on and moves the ball.
        var Kick = (Ui("Ball").rigidbody.velocity.z, Ui("Ball").constantForce.force.x);
        PlayMatch();
        Press("GameOverQuit", "wait 2");
        return Kick;
    }

    // Wins a league match (the opponent's score is set far down); gives the coins before it.
    private int WinLeagueMatch()
    {
        // Must start on the season results screen, since it presses SeasonRPlay; the score of -20
        // is sent one second into the match.
        var Before = Coins;
        Press("SeasonRPlay", "wait 1", "send OpponentScore -20");
        PlayMatch();
        Assert.True(Shown("GameOverVictory"));
        return Before;
    }

    [Fact]
    public void EquipmentBrowsesBallsAndGlovesThrough42ItemsAndFourTiers()
    {
        // 42 presses to the right come back to ALGERIA, so the list wraps, and one press left from
        // the first item shows the last, WALES.
        StartAtMenu();
        Equipment(0);
        Assert.Equal("ALGERIA", Text("EquipmentName"));
        Assert.False(Shown("EquipmentSelect"));

        var Names = new HashSet<string>();
        for (var i = 0; i < 42; i++)
        {
            Press("EquipmentArrowRight");
            Names.Add(Text("EquipmentName"));
        }
        Assert.Equal(42, Names.Count);
        Assert.Equal("ALGERIA", Text("EquipmentName"));
        Press("EquipmentArrowLeft");
        Assert.Equal("WALES", Text("EquipmentName"));
        Assert.Equal("-400", Text("EquipmentUnlockCost"));

        // Each tier adds 160 to the stats.
        Press("EquipmentArrowRight", "EquipmentButtons3", "wait 0.1");
        Assert.Equal("620", Text("EquipmentStatValues0"));
        // A fill is 165 pixels tall at a stat of 1000, so a stat of 620 gives 165 × 0.62 = 102.3.
        Assert.Equal(165 * 0.62f, Ui("EquipmentFills1").guiTexture.pixelInset.height, 0.01);
        Assert.Equal("-4000", Text("EquipmentUnlockCost"));
        Assert.Equal(0.15f, Ui("EquipmentButtons3").guiTexture.color.r);

        Equipment(1);
        Assert.Equal("S\nI\nZ\nE\n", Text("EquipmentStatNames0"));
    }

    [Fact]
    public void SelectUnlocksAnItemOnlyWithEnoughCoinsAndKeepsIt()
    {
        StartAtMenu();
        Equipment(1, "EquipmentArrowRight", "EquipmentSelect");
        Assert.Equal("Not Enough Gold", Text("PopupTitle"));
        Assert.Equal(50, Coins);

        Saver.Set("Currency", 1000);
        // With 1000 coins the unlock goes through and leaves 0; after the restart the glove is
        // still the chosen one, so Select is hidden.
        Press("PopupExit", "EquipmentSelect", "restart", "wait 1");
        Assert.Equal("0", Text("TickerCurrency"));
        Equipment(1);
        Assert.Equal("ARGENTINA", Text("EquipmentName"));
        Assert.False(Shown("EquipmentSelect"));

        // A failed unlock of tier 3 changes nothing: the match reports glove 1 tier 0 and its size.
        GameServices.Alias = "Unlocker";
        Press("EquipmentButtons3", "EquipmentSelect", "PopupExit", "MainPlay");
        SignIn();
        MyKick();
        // Single fails unless exactly one recording has this alias; Prefix[2..4] takes fields 2
        // and 3, and field 4 must be 0.4 + 0.5 × 0.6 = 0.7.
        var Prefix = MatchServer.Fetch(1000, "").Single(R => R.Name == "Unlocker").Prefix.Split(",,,");
        Assert.Equal(new[] { "1", "0" }, Prefix[2..4]);
        Assert.Equal(0.4 + 0.5 * 0.6, double.Parse(Prefix[4]), 0.001);
    }

    [Fact]
    public void AnUpgradeIsPreviewedThenBoughtAndStopsAtA()
    {
        StartAtMenu();
        // The first press of an upgrade only previews it: price 37, the grade it would reach and
        // the stat gain, with no coins spent.
        Equipment(0, "EquipmentUpgrades0");
        Assert.Equal("-37", Text("EquipmentUpgradeCosts0"));
        Assert.Equal("C", Text("EquipmentUpgradeValues0"));
        Assert.Equal("20", Text("EquipmentStatUpgradeValues0"));
        Assert.Equal(50, Coins);
        Press("EquipmentUpgrades0", "wait 0.1");
        Assert.Equal(13, Coins);
        Assert.False(Shown("EquipmentUpgradeCosts0"));

        // Short of coins: previewed, not bought.
        Press("EquipmentUpgrades0", "EquipmentUpgrades0");
        Assert.Equal("-47", Text("EquipmentUpgradeCosts0"));
        Assert.Equal(13, Coins);

        Saver.Set("Currency", 1000);
        Press("restart", "wait 1");
        Equipment(0);
        Assert.Equal("C", Text("EquipmentUpgradeValues0"));
        // Six presses trace as preview, buy at 47, preview, buy at 59, then two presses at grade A
        // that do nothing, leaving 1000 - 47 - 59 = 894.
        for (var i = 0; i < 6; i++)
            Press("EquipmentUpgrades0");
        Assert.Equal("A", Text("EquipmentUpgradeValues0"));
        Assert.Equal(1000 - 47 - 59, Coins);

        Press("EquipmentUpgrades1", "EquipmentArrowRight", "EquipmentUpgrades0");
        Assert.Equal("-73", Text("EquipmentUpgradeCosts0"));
    }

    [Fact]
    public void TheChosenBallsPowerAndCurveReachTheKick()
    {
        StartAtMenu();
        SignIn();
        Equipment(0);
        var (P0, C0) = (Stat(0), Stat(1));
        var Base = MyKick();

        // Power p speeds the kick by 1 + p/3; curve c bends it by 1 + c, on top of the speed.
        void Expect((float Speed, float Curve) Kick, float P, float C)
        {
            // For example, P0 = 0.5 and P = 1 give a speed ratio of (1 + 1/3) / (1 + 0.5/3) ≈
            // 1.143; the curve ratio is that times (1 + C) / (1 + C0).
            var Speed = (1 + P / 3) / (1 + P0 / 3);
            Assert.Equal(Speed, Kick.Speed / Base.Speed, 0.001);
            Assert.Equal(Speed * (1 + C) / (1 + C0), Kick.Curve / Base.Curve, 0.001);
        }

        Saver.Set("Currency", 1000);
        Equipment(0, "EquipmentArrowRight", "EquipmentSelect");
        Assert.Equal(0.5f, Stat(0));
        Expect(MyKick(), Stat(0), Stat(1));

        // The Pro Pack's diamond ball (item 0) kicks with full stats at once.
        Equipment(0, "EquipmentArrowLeft", "TickerGetMore");
        Billing.Paid.Add(Product + "propack");
        Press("StoreProPack");
        Expect(MyKick(), 1, 1);
    }

    [Fact]
    public void MatchXPMovesTheLevelBarOnTheCurveAndALevelUpIsReported()
    {
        StartAtMenu();
        SignIn();
        Saver.Set("XP", 199);
        Press("PlayExhibition", "wait 3");
        PlayMatch();
        var XP = Sum("GameOverStatValues");
        Assert.True(XP > 0);
        Assert.Equal("2", Text("GameOverLevel"));
        Assert.Equal(2, GameServices.Scores["Level"]);

        Press("GameOverQuit", "wait 2");
        Assert.Equal("Level 2", Text("TickerLevel"));
        // Level 2 runs from 200 to 600 XP, 400 wide; the total is 199 + XP, so the progress is XP
        // - 1 and the bar is (XP - 1) / 400 of 51 pixels.
        Assert.Equal((XP - 1) / 400f * 51, Bar, 0.01);
        var Printed = Press("MainTrophies", "AccoladesLeaderboards");
        Assert.Contains("Games Played: 1", Printed);
        Assert.Contains("Level: 2", Printed);

        // Levels begin at 200, 600, 1200, ... XP.
        foreach (var (Total, Level, Progress) in new[] { (199, 1, 199 / 200f), (600, 3, 0), (1500, 4, 300 / 800f) })
        {
            // Traced: 199 is level 1 at 199/200; 600 starts level 3 with an empty bar; 1500 is in
            // level 4, which spans 1200 to 2000, so 300/800.
            Saver.Set("XP", Total);
            Press("restart", "wait 1");
            Assert.Equal("Level " + Level, Text("TickerLevel"));
            Assert.Equal(Progress * 51, Bar, 0.01);
        }
    }

    [Fact]
    public void TrophiesPageThrough15AchievementsAndALeagueWinPaysOnce()
    {
        // A player who has played a match before.
        Saver.Set("AchievementplayAMatch", "100");
        StartAtMenu();
        SignIn();
        Press("PlaySeason", "SeasonNTeamButton0");
        // Nine saved season wins plus this win make ten, and this win earns Professional with 40
        // coins on top of the match coins.
        Saver.Set("TotalSeasonWins", 9);
        var Before = WinLeagueMatch();
        Assert.Equal(40, Coins - Before - Sum("GameOverCoinValues"));
        Assert.Equal("Professional: +40", Text("PopupText"));
        Press("PopupExit", "GameOverContinue", "wait 1", "MainTrophies", "AccoladesAchievements", "wait 0.1");
        Assert.Equal("TROPHIES: 2/15", Text("AchievementsAllTrophies"));
        // On the first page the left arrow is dimmed to alpha 0.2 and the right one is 0.5; on the
        // last page they swap.
        Assert.Equal((0.2f, 0.5f), (Alpha("AchievementsArrowLeft"), Alpha("AchievementsArrowRight")));

        var Titles = new List<string>();
        for (var Page = 0; Page < 5; Page++)
        {
            Titles.AddRange(Enumerable.Range(0, 3).Select(i => Text("AchievementsTitles" + i)));
            if (Page == 3)
                Assert.Equal((false, "20%"), (Shown("AchievementsProgresses0"), Text("AchievementsProgresses1")));
            Press("AchievementsArrowRight", "wait 0.1");
        }
        Assert.Equal(15, Titles.Distinct().Count());
        Assert.Equal((0.5f, 0.2f), (Alpha("AchievementsArrowLeft"), Alpha("AchievementsArrowRight")));

        // A later win that counts lower neither lowers progress nor pays again.
        Saver.Set("TotalSeasonWins", 0);
        Press("MainPlay", "PlaySeason");
        Before = WinLeagueMatch();
        Assert.Equal(0, Coins - Before - Sum("GameOverCoinValues"));
        Assert.Equal(20, GameServices.Achievements["Veteran"]);
        Press("GameOverContinue", "restart", "wait 1", "MainTrophies", "AccoladesAchievements", "wait 0.1");
        Assert.Equal("TROPHIES: 2/15", Text("AchievementsAllTrophies"));
    }

    [Fact]
    public void TheFreePrizeGives50Then10To19AndTheTimerCountsDown()
    {
        StartAtMenu();
        Assert.Equal(50, Coins);
        Press("TickerGetMore", "wait 1.1");
        // NextPrize is kept as a DateTime and the countdown follows the wall clock, so the test
        // sleeps for real before checking that it has dropped below 59:59.
        Assert.Equal("59:59", Text("StorePrizeTimer"));
        Thread.Sleep(1100);
        Press("wait 1.1");
        Assert.Matches("^59:5[0-8]$", Text("StorePrizeTimer"));

        // An hour later.
        Saver.Set("NextPrize", DateTime.Now.AddSeconds(-1));
        // A NextPrize one second in the past makes the timer show CLAIM; claiming adds 10 to 19
        // coins to the 50 and restarts the timer.
        Press("wait 1.1");
        Assert.Equal("CLAIM", Text("StorePrizeTimer"));
        Press("StorePrize", "wait 1.1");
        Assert.InRange(Coins, 60, 69);
        Assert.Equal("59:59", Text("StorePrizeTimer"));
    }

    [Fact]
    public void ThePrizeWaitsForItsTimerEvenAfterARestart()
    {
        StartAtMenu();
        Press("TickerGetMore", "StorePrize", "wait 1.1", "StorePrize");
        Assert.Equal(50, Coins);
        Press("restart", "wait 1", "TickerGetMore", "StorePrize", "wait 1.1");
        Assert.Equal(50, Coins);
        Assert.StartsWith("59:", Text("StorePrizeTimer"));
    }

    [Fact]
    public void PurchasesGiveNothingUnpaidAndAPaidOneDeliversOnce()
    {
        StartAtMenu();
        var Printed = Press("TickerGetMore", "StoreOverlay0", "StoreOverlay1", "StoreOverlay2", "StoreOverlay3", "StoreProPack", "StoreRestore");
        foreach (var Suffix in new[] { "coins1", "coins2", "coins3", "coins4", "propack" })
            Assert.Contains("Store: " + Product + Suffix + " not paid", Printed);
        Assert.Contains("Store: restore asked", Printed);
        Assert.Equal(50, Coins);

        // A coin pack is not restored, and is used up by its delivery.
        Billing.Paid.Add(Product + "coins1");
        // Restore skips the coin pack; the first StoreOverlay0 press delivers it (50 + 400 = 450)
        // and uses it up, so the second press and the last Restore add nothing.
        Press("StoreRestore", "StoreOverlay0", "StoreOverlay0", "StoreRestore");
        Assert.Equal("450", Text("TickerCurrency"));

        Billing.Paid.Add(Product + "propack");
        // Restore does deliver the Pro Pack: the diamond ball appears as item 0 with full stats,
        // grade A and no tier buttons.
        Press("StoreRestore");
        Equipment(0);
        Assert.Equal("DIAMOND BALL", Text("EquipmentName"));
        Assert.Equal("1000", Text("EquipmentStatValues1"));
        Assert.Equal(165, Ui("EquipmentFills0").guiTexture.pixelInset.height, 0.01);
        Assert.Equal("A", Text("EquipmentUpgradeValues1"));
        Assert.False(Shown("EquipmentButtons0"));

        // Every item is unlocked and fully upgraded.
        Press("EquipmentArrowRight", "EquipmentButtons3", "wait 0.1");
        Assert.False(Shown("EquipmentSelect"));
        Assert.Equal("A", Text("EquipmentUpgradeValues0"));
        Assert.Equal(450, Coins);
    }

    [Fact]
    public void TheMenuTutorialFlashesGetMoreThenThePrizeThenPlay()
    {
        Start();
        Assert.Equal("Welcome!", Text("PopupTitle"));
        Press("PopupExit");
        foreach (var Button in new[] { "TickerGetMore", "StorePrize", "MainPlay" })
        {
            var Shades = new HashSet<float>();
            // Six samples a tenth of a second apart must include both flash shades, red 1 and 0.3.
            for (var i = 0; i < 6; i++)
            {
                Press("wait 0.1");
                Shades.Add(Ui(Button).guiTexture.color.r);
            }
            Assert.Superset(new HashSet<float> { 1, 0.3f }, Shades);
            // Equipment does not open while the tutorial points elsewhere; pressing the flashing
            // button leaves it at red 0.5 and moves the tutorial on.
            Press("MainEquipment");
            Assert.False(Shown("Categories"));
            Press(Button);
            Assert.Equal(0.5f, Ui(Button).guiTexture.color.r);
        }
        Assert.Equal(50, Coins);
        Assert.True(Shown("Play"));
        Press("MainEquipment");
        Assert.True(Shown("Categories"));
    }

    [Fact]
    public void FriendsShowTheCodeAndTheTickerFriendsAndPopularity()
    {
        MatchServer.Friends["Ben"] = 7;
        MatchServer.Popularity["Ben"] = 75;
        StartAtMenu();
        SignIn();
        Press("TickerFriend");
        Assert.Equal(MatchServer.Code("Ben"), Text("FriendMyBoxCode"));
        Assert.Equal("7", Text("TickerFriends"));
        Assert.Equal("75%", Text("TickerPopularity"));
        // At 75% popularity the label's red channel is 0.5.
        Assert.Equal(0.5f, Ui("TickerPopularity").guiText.material.color.r);
    }
}
