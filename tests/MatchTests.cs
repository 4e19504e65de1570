/*
 * Drives the game through the Play harness's scripted commands (press, wait, swipe, hold, send)
 * and checks match play: the tutorial, exhibition matches against a recorded opponent, kicking and
 * keeping, HUD results, overtime, log replay and the game-over screen. Helpers read the Game
 * component off the host camera, tell the current role from the camera's depth, and step frames in
 * 0.02 second waits until a condition holds. Most tests reach the menu, sign in and open an
 * exhibition before acting. The text printed by each command is searched for side effects such as
 * vibration, sounds, opened links and ads.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests : Play
{
    /// <summary>
    /// Looked up again on every access rather than cached, so it follows a restart or reload.
    /// </summary>
    private static Game TheGame => (Game)Host.Camera.GetComponent(typeof(Game));
    /// <summary>
    /// True when the camera sits beyond z 48, which these tests take as the player being in the
    /// keeper's role.
    /// </summary>
    private static bool Keeper => Host.Camera.transform.position.z > 48;

    /// <summary>
    /// Reaches the menu, signs in, starts an exhibition and allows three seconds for it to load.
    /// </summary>
    private void StartExhibition()
    {
        StartAtMenu();
        SignIn();
        Run("press PlayExhibition", "wait 3");
    }

    // Runs frames until the condition holds, for at most two minutes of play.
    private string Until(Func<bool> Condition)
    {
        var Printed = string.Empty;
        // Each pass waits 0.02 seconds, so a cap of 6000 passes is the two minutes, and the
        // assertion fails the test instead of looping forever.
        for (var i = 0; !Condition(); i++)
        {
            Assert.True(i < 6000);
            // Output of every wait is collected and returned, so callers can look for events that
            // happened while waiting.
            Printed += Run("wait 0.02");
        }
        return Printed;
    }

    // Waits for the start of a round in that role, past the half second that blocks the kick.
    private void WaitForRole(bool AsKeeper)
    {
        // Reads the private Kicked field by reflection; the camera in the asked role with no kick
        // yet taken marks a fresh round.
        Until(() => Keeper == AsKeeper && !(bool)typeof(Game).GetField("Kicked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TheGame));
        Run("wait 0.6");
    }

    [Fact]
    public void ThePracticeTutorialTakesThreeShotsEachWithItsPopupThenReturnsToTheMenu()
    {
        Start(SystemLanguage.English);

        // Each step's popup must match its localised text with line breaks folded to spaces, a
        // long upward swipe must kick (shown by vibration), and four seconds let the shot finish.
        foreach (var Step in new[] { "Tutorial0", "Tutorial1", "Tutorial2" })
        {
            Assert.Equal(Loc.L(Step), Text("PopupText").Replace("\n", " "));
            Assert.Contains("Vibrate", Run("swipe 240 40 240 300 5"));
            Run("wait 4");
        }

        Run("wait 1");
        Assert.Equal(0, Menus.GameMode);
        Assert.True(Shown("Main"));
    }

    [Fact]
    public void AnExhibitionSignsInThenPlaysARecordedOpponentToGameOverAndReportsTheMatch()
    {
        StartAtMenu();
        // The first press asks for sign-in instead of starting; after the popup is closed the
        // second press starts the match.
        Assert.Contains("signed in as Ben", Run("press PlayExhibition"));
        Run("press PopupExit", "press PlayExhibition", "wait 3");

        Assert.Equal(1, Menus.GameMode);
        // GameMode 1 with IsSim set is an exhibition against a recorded opponent.
        Assert.True(Menus.IsSim);
        var Opponent = Menus.OpponentName;
        Assert.NotEqual("Ben", Opponent);
        // The opponent's name may sit on either side, depending on the roles drawn.
        Assert.Contains(Opponent, new[] { Text("NameFontLeft"), Text("NameFontRight") });

        Assert.Contains("Match server: kept a match of Ben", PlayMatch());
        Assert.Equal(Opponent + "\nBen", Text("GameOverNames"));
        // Scores come in the same order as the names, opponent first, so Scores[1] is the
        // player's.
        var Scores = Text("GameOverScores").Split('\n').Select(int.Parse).ToArray();
        Assert.NotEqual(Scores[0], Scores[1]);
        Assert.True(Shown(Scores[1] > Scores[0] ? "GameOverVictory" : "GameOverDefeat"));
        Assert.Equal(1, Saver.GetInt("gamesPlayed"));
        // The server must hold a record under the player's alias whose log equals the action log
        // this match built.
        Assert.Contains(MatchServer.Fetch(100, "Nobody"), R => R.Name == "Ben" && R.Log == Menus.MatchAction);
    }

    [Fact]
    public void ASwipeKicksOnlyWhenLongEnoughAFiveSecondWaitKicksAndTheGlovesFollowTheTouch()
    {
        StartExhibition();

        WaitForRole(false);
        // As kicker, an 80 pixel swipe is too short to kick; left alone for five seconds the game
        // kicks by itself and logs it.
        Assert.DoesNotContain("Vibrate", Run("swipe 240 40 240 120 5"));
        Assert.Contains("Vibrate", Run("wait 5"));
        Assert.EndsWith(",0,2,20,0,0", Menus.MatchAction);

        WaitForRole(true);
        // As keeper, a touch held at the left of the screen moves the glove to positive x and one
        // at the right to negative x.
        Run("hold 60 100 30");
        Assert.True(TheGame.Glove.transform.position.x > 2);
        Run("hold 420 100 30");
        Assert.True(TheGame.Glove.transform.position.x < -2);
    }

    [Fact]
    public void GoalsSavesAndMissesShowOnTheHudAndMoveTheBallAndNet()
    {
        Start(SystemLanguage.English);
        var Ball = TheGame.Ball.rigidbody;

        // A low shot with the keeper in the far corner is a goal; the ball shakes the back net.
        Run("wait 1");
        // The simulated goalie is stopped before each shot so the glove stays where
        // ReceiveGlovePosition put it.
        TheGame.StopCoroutine("SimGoalie");
        Run("send ReceiveGlovePosition 3.7,1", "wait 0.5");
        TheGame.Kick(new Vector3(0, 2.5f, 18), 0, 0, true);
        var NetMoved = false;
        // Sampled over 60 frames of 0.02 s, since the push on the net is brief; afterwards it must
        // be back to zero.
        for (var i = 0; i < 60; i++)
        {
            Run("wait 0.02");
            NetMoved |= TheGame.Net.externalAcceleration.z > 0;
        }
        Assert.True(NetMoved);
        Assert.Equal(Vector3.zero, TheGame.Net.externalAcceleration);
        // The side of your score and HUD slots follows the role drawn at the start.
        var Right = Text("ScoreFontRight") == "1";
        Assert.Equal("1", Text(Right ? "ScoreFontRight" : "ScoreFontLeft"));
        // ScoreResultO marks a goal, and ScoreResultX a save or miss, as the later checks show.
        Assert.Equal("ScoreResultO", Ui(Right ? "HUDResult4" : "HUDResult9").guiTexture.texture.name);

        // A shot into the gloves: sideways speed drops to a quarter, forward speed turns back.
        Run("wait 3");
        TheGame.StopCoroutine("SimGoalie");
        Run("send ReceiveGlovePosition 0.9,-0.4", "wait 0.5");
        TheGame.Kick(new Vector3(2, 2.5f, 18), 0, 0, true);
        Until(() => Game.HitGlove);
        // With the kick's sideways speed 2, a quarter gives 0.5; the forward 18 turns into -3.
        Assert.Equal(0.5f, Ball.velocity.x, 2);
        Assert.Equal(-3f, Ball.velocity.z, 2);
        Run("wait 0.2");
        Assert.True(Shown("ResultSave"));
        Assert.Equal("ScoreResultX", Ui(Right ? "HUDResult4" : "HUDResult9").guiTexture.texture.name);

        // A shot at the post rings it and misses.
        Run("wait 3");
        TheGame.StopCoroutine("SimGoalie");
        Run("send ReceiveGlovePosition -3.7,1", "wait 0.5");
        TheGame.Kick(new Vector3(8.3f, 2.5f, 18), 0, 0, true);
        var Printed = Run("wait 1");
        Assert.Contains("Sound: PostHit", Printed);
        Assert.True(Shown("ResultMiss"));
        // The miss leaves the score at 1 and fills the next slot along.
        Assert.Equal("1", Text(Right ? "ScoreFontRight" : "ScoreFontLeft"));
        Assert.Equal("ScoreResultX", Ui(Right ? "HUDResult3" : "HUDResult8").guiTexture.texture.name);
    }

    [Fact]
    public void ATieAfterFiveKicksEachGoesToOvertimeAndADecidedPairEndsTheMatch()
    {
        StartExhibition();
        // The side showing the player's name holds the player's score; the other side holds the
        // opponent's.
        var You = Text("NameFontRight") == "Ben" ? "ScoreFontRight" : "ScoreFontLeft";
        var Opp = You == "ScoreFontRight" ? "ScoreFontLeft" : "ScoreFontRight";

        // All ten slots lit means both sides have taken five kicks.
        Until(() => Enumerable.Range(0, 10).All(i => Ui("HUDResult" + i).guiTexture.enabled));
        // OpponentScore adds to the opponent's score, so sending the difference ties the match: at
        // 3 to 2 it sends 1.
        Run("send OpponentScore " + (int.Parse(Text(You)) - int.Parse(Text(Opp))));

        // Overtime starts with a gong and cleared slots, without ending the match.
        Assert.Contains("Sound: Gong", Until(() => !Ui("HUDResult0").guiTexture.enabled));
        Assert.False(Shown("GameOver"));
        // Overtime reuses the last HUD slot of each side.
        Assert.False(Ui("HUDResult0").guiTexture.enabled || Ui("HUDResult5").guiTexture.enabled);

        // Play continues until a pair of kicks ends unequal.
        PlayMatch();
        Assert.NotEqual(Text(You), Text(Opp));
    }

    [Fact]
    public void AMatchLogRecordedInOneMatchReplaysTheKicksInAnother()
    {
        // Zoe plays a league match; her log is what the server keeps.
        GameServices.Alias = "Zoe";
        StartAtMenu();
        SignIn();
        Run("press PlaySeason", "press SeasonNTeamButton0", "press SeasonRPlay", "wait 1");
        PlayMatch();
        var Log = Menus.MatchAction;
        // Rounds in the log are separated by backticks; the first round starting with false is
        // taken, and the second double-comma field is split into values compared below with the
        // ball's speed.
        var Kick = Log.Split('`').First(Round => Round.StartsWith("false")).Split(",,")[1].Split(',');

        // Ben plays against that recording.
        GameServices.Alias = "Ben";
        // After the restart the opponent fields are set by hand, so the new match replays the
        // recorded log.
        Run("restart", "wait 1", "press PlayExhibition", "press PopupExit");
        Menus.IsSim = true;
        Menus.OpponentName = "Zoe";
        Menus.MatchActionOpp = Log;
        Menus.RandomSeed = Log.StartsWith("true") ? -1 : 1;
        TheGame.StartCoroutine(Game.Menu.LoadGame(1));

        WaitForRole(true);
        Until(() => TheGame.Ball.rigidbody.velocity.z > 1);
        // Forward speed must match to three places, sideways speed to one.
        Assert.Equal(float.Parse(Kick[3]), TheGame.Ball.rigidbody.velocity.z, 3);
        Assert.Equal(float.Parse(Kick[1]), TheGame.Ball.rigidbody.velocity.x, 1);
    }

    [Fact]
    public void AfterAWinSharingPaysOnceTheVideoPaysItsCoinsRematchReplaysTheOpponentAndQuitAsksForARating()
    {
        Saver.Set("totalWins", 5);
        StartExhibition();
        var Opponent = Menus.OpponentName;
        // A large negative opponent score makes the player win.
        Run("send OpponentScore -20");
        PlayMatch();

        var XP = Saver.GetInt("XP");
        Assert.Contains("Open URL: https://twitter.com/intent/tweet?text=I+beat+" + Opponent, Run("press GameOverShareTwitter"));
        // Sharing once adds 100 XP; a second share is refused.
        Assert.Equal(XP + 100, Saver.GetInt("XP"));
        Assert.Contains("not on the screen", Run("press GameOverShareFacebook"));

        // The video is offered on about a third of the wins.
        for (var i = 0; !Shown("GameOverVideoMenu"); i++)
        {
            Assert.True(i < 10);
            Assert.Equal("Rematch?", Text("GameOverSpeech"));
            Run("press GameOverRematch", "wait 3", "send OpponentScore -20");
            Assert.Equal(Opponent, Menus.OpponentName);
            Assert.Equal(1, Menus.GameMode);
            PlayMatch();
        }
        var Before = Coins;
        // The offer text carries a leading plus sign, stripped before parsing.
        var Offer = int.Parse(Text("GameOverVideoValue").TrimStart('+'));
        Assert.Contains("Ad: rewarded video completed", Run("press GameOverVideo", "wait 2"));
        Assert.Equal(Before + Offer, Coins);
        Assert.Equal(Coins.ToString(), Text("GameOverCoinFinal"));

        // The first quit asks for a rating by opening the store page; a later quit shows an
        // interstitial ad instead.
        Assert.Contains("Open URL: market://details?id=" + App.BundleID, Run("press GameOverQuit", "wait 1"));
        Run("press PlayExhibition", "wait 3", "send OpponentScore -20");
        PlayMatch();
        Assert.Contains("Ad: interstitial (MenuReturnAd)", Run("press GameOverQuit", "wait 1"));
    }

    [Fact]
    public void PluginMessagesSetNamesScoresAndKicksAndQuitOTLetTheComputerFinish()
    {
        StartExhibition();
        // Names and scores arrive as plugin messages, as in a live match.
        Run("send SetNames Ben,Zed", "send OpponentScore 1");
        Assert.Equal("1", Text(Text("NameFontRight") == "Ben" ? "ScoreFontLeft" : "ScoreFontRight"));

        WaitForRole(true);
        // A ReceiveKickOpp message sets the ball moving at forward speed 22 within a tenth of a
        // second.
        Run("send ReceiveKickOpp 0.5,3,22,0,-500", "wait 0.1");
        Assert.Equal(22, TheGame.Ball.rigidbody.velocity.z, 3);

        // After a switch, QuitOT lets the computer finish the match, and the names end as sent,
        // opponent first.
        Run("send ReceiveSwitch", "send QuitOT");
        PlayMatch();
        Assert.Equal("Zed\nBen", Text("GameOverNames"));
    }
}
