/*
 * Checks the league season and the online tourney, partly by driving the screens and partly by
 * calling the Sport league methods directly. Season and Tourney use those methods to put the saved
 * state at a chosen week or round, then open the matching screen. WinMatch plays a real match to
 * victory, LoseMatch forces a loss, and Continue clears the popup and the result screen. The last
 * tests check the schedule rules on their own and check that league and tourney state survive a
 * restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeagueTests : Play
{
    private static Sports Sport => Game.Sport;
    /// <summary>
    /// WinMatch treats a camera past z 48 as the player keeping goal.
    /// </summary>
    private static bool Keeper => Host.Camera.transform.position.z > 48;
    /// <summary>
    /// Line breaks in the popup become spaces before it is compared with the localized text.
    /// </summary>
    private static void Says(string Key) => Assert.Equal(Loc.L(Key), Text("PopupText").Replace("\n", " "));

    // A season after Games weeks of that result, or a tourney at that round, on screen.
    private void Season(int Team, int Games, bool Won)
    {
        // The screen then shows week Games + 1, so two games give week 3.
        Sport.Ssn_New(Team);
        for (var i = 0; i < Games; i++)
            Sport.Ssn_GameFinished(Won);
        Run("press MainPlay", "press PlaySeason");
    }

    private void Tourney(int Round)
    {
        // Round 1 means no wins after the reset; Tourney(3) records two.
        Sport.Plf_Reset();
        for (var i = 1; i < Round; i++)
            Sport.Plf_Win();
        Run("press MainPlay", "press PlayPlayoffs");
    }

    // Wins with real goals: a swipe to shoot; in goal, a touch where the ball will cross the line.
    private void WinMatch()
    {
        var Ball = ((Game)Host.Camera.GetComponent(typeof(Game))).Ball;
        // At most 40 turns, each a shot or a save, until the result screen appears.
        for (var Round = 0; Round < 40 && !Shown("GameOver"); Round++)
        {
            var Was = Keeper;
            if (!Keeper)
                Run("wait 0.6", "swipe 240 40 150 260 3");
            // In goal, waits up to 12 seconds (600 × 0.02) for the ball to head towards the goal.
            for (var i = 0; i < 600 && Keeper && Ball.rigidbody.velocity.z < 1; i++)
                Run("wait 0.02");
            for (Vector3 P, V; Keeper && (V = Ball.rigidbody.velocity).z > 1 && (P = Ball.transform.position).z < 47.6f; )
            {
                // Predicts where the ball crosses the goal line at z 47.6: T is the time to reach
                // it, X adds the constant force's drift F/m·T²/2, and the height drops by 4.9·T²,
                // half of the default gravity of 9.81. For example, z 40 moving at 19 per second
                // gives T = 7.6 / 19 = 0.4.
                var T = (47.6f - P.z) / V.z;
                var X = P.x + V.x * T + Ball.constantForce.force.x / Ball.rigidbody.mass * T * T / 2;
                var At = Camera.main.WorldToScreenPoint(new Vector3(X / 1.05f, (P.y + V.y * T - 4.9f * T * T - 0.1f) / 1.2f, 47.6f));
                // The loop condition reads the ball again each time, so the hold is repeated with
                // a new prediction while the ball is still short of the line.
                Run("hold " + At.x + " " + At.y + " 2");
            }
            // Then waits up to 10 seconds for the turn to change sides or the match to end.
            for (var i = 0; i < 100 && Keeper == Was && !Shown("GameOver"); i++)
                Run("wait 0.1");
        }
        Run("wait 4");
        Assert.True(Shown("GameOverVictory"));
    }

    private void LoseMatch()
    {
        // A score of 9 for the opponent makes PlayMatch end in a loss.
        Run("wait 1", "send OpponentScore 9");
        PlayMatch();
    }

    private void Continue() => Run("press PopupExit", "press GameOverContinue", "wait 1");

    [Fact]
    public void PlaySeasonPicksATeamShowsTheStandingsAndPlaysTheWeekAgainstTheComputer()
    {
        StartAtMenu();
        // The first PlaySeason press signs the player in, as the run's output shows, and its popup
        // must be closed before the second press opens team choice.
        Assert.Contains("signed in as Ben", Run("press PlaySeason"));
        Run("press PopupExit", "press PlaySeason");
        Assert.True(Shown("SeasonN"));

        // Ireland is in the East: that page first; the arrow pages on and back.
        Run("press SeasonNTeamButton9");
        Assert.Equal("Week: 1/16", Text("SeasonRWeek"));
        Assert.Equal("East", Text("SeasonRStandingsDivisions0"));
        Assert.Equal("Argentina\nIreland\nUSA\nJapan", Text("SeasonRStandingsTeams0"));
        Run("press SeasonRArrow");
        Assert.Equal("North", Text("SeasonRStandingsDivisions0"));
        Run("press SeasonRArrow");
        Assert.Equal("West", Text("SeasonRStandingsDivisions1"));

        var Opponent = Sport.teamNames[Sport.Ssn_CurOpponent()];
        Run("press SeasonRPlay", "wait 1");
        Assert.False(Menus.IsSim);
        WinMatch();
        Assert.Equal(Opponent + "\nIreland", Text("GameOverNames"));

        Continue();
        Assert.Equal("Week: 2/16", Text("SeasonRWeek"));
        var Row = Text("SeasonRStandingsTeams0").Split('\n').ToList().IndexOf("Ireland");
        Assert.Equal("1-0", Text("SeasonRStandingsRecords0").Split('\n')[Row]);
    }

    [Fact]
    public void AfterWeekSixteenOnlyDivisionLeadersPlayOnAndWinningTheFinalPaysThePrize()
    {
        StartAtMenu();
        SignIn();
        // Team 15 has lost 15 weeks and loses the last one too, so it misses the playoffs and the
        // screen goes back to team choice.
        Season(15, 15, false);
        Run("press SeasonRPlay");
        LoseMatch();
        Says("S_MissedPlayoffs");
        Continue();
        Assert.True(Shown("SeasonN"));

        // Scotland, first in the North on ties, has won 15: losing the last week it still leads.
        Season(0, 15, true);
        Run("press SeasonRPlay");
        LoseMatch();
        Continue();
        Assert.Equal("Round: 1/2", Text("SeasonPRound"));
        Assert.StartsWith("Scotland - ", Text("SeasonPNames1"));

        // Records the semifinal as won directly, so the reopened screen shows the final in
        // SeasonPNames2.
        Sport.Ssn_GameFinished(true);
        Run("press MainPlay", "press PlaySeason");
        Assert.StartsWith("Scotland - ", Text("SeasonPNames2"));
        var Coins = Play.Coins;
        Run("press SeasonPPlay", "wait 1");
        WinMatch();
        Says("S_WonSeason");
        // At least the prize, since the match coins come on top.
        Assert.True(Play.Coins - Coins >= Sport.kSsnPrize);
        Assert.Equal(1, Saver.GetInt("seasonChampionships"));
    }

    [Fact]
    public void PauseOffersResumeOrQuitWhichCountsAsALoss()
    {
        StartAtMenu();
        SignIn();

        // The last week of a team that lost the others: quitting ends its season.
        Season(15, 15, false);
        Run("press SeasonRPlay", "wait 1", "press Pause");
        Assert.Equal("Quit", Text("PopupTwo1"));
        Assert.Equal("Resume", Text("PopupTwo2"));
        Run("press PopupTwo2", "wait 1");
        Assert.False(Shown("PopupTwo"));
        Assert.Equal(-1, Menus.GameMode);
        Run("press Pause", "press PopupTwo1", "wait 1");
        // Quitting is recorded as a loss, so team 15 still has no wins and its season ends.
        Assert.Equal(0, Sport.Ssn_WinsForTeam(15));
        Assert.True(Shown("SeasonN"));
        Assert.True(Shown("Popup"), "the missed-playoffs popup is gone");
        Says("S_MissedPlayoffs");
    }

    [Fact]
    public void NewLeagueAsksThenStartsOver()
    {
        StartAtMenu();
        SignIn();
        Season(3, 2, true);
        Run("press SeasonRNew");
        Assert.Equal("New League", Text("PopupTwoTitle"));
        // PopupTwo2 cancels and leaves the league at week 3; PopupTwo1 confirms and goes back to
        // team choice, where the new league has every record at 0-0.
        Run("press PopupTwo2");
        Assert.Equal("Week: 3/16", Text("SeasonRWeek"));

        Run("press SeasonRNew", "press PopupTwo1");
        Assert.True(Shown("SeasonN"));
        Run("press SeasonNTeamButton7");
        Assert.Equal("0-0\n0-0\n0-0\n0-0", Text("SeasonRStandingsRecords1"));
    }

    [Fact]
    public void TheTourneyFindsAnOpponentAWinMovesOnALossOrDisconnectSendsYouBack()
    {
        // A second launch: the first also stocks your own recordings (see below).
        StartAtMenu();
        Run("restart", "wait 1");
        SignIn();
        Run("press PlayPlayoffs");
        Assert.Equal("Round: 1/4", Text("PlayoffsRound"));
        Assert.Equal("+500", Text("PlayoffsPrizeAmount"));

        Run("press PlayoffsPlay", "wait 1.5");
        var Opponent = Menus.OpponentName;
        // The names list the player first, then the opponent found for this round; after a loss
        // only the player remains.
        Assert.Equal("Ben," + Opponent, Text("PlayoffsNames1"));
        Run("wait 1");
        WinMatch();
        Continue();
        Assert.Equal("Round: 2/4", Text("PlayoffsRound"));
        Assert.Equal("Ben," + Opponent, Text("PlayoffsNames1"));

        Run("press PlayoffsPlay", "wait 1.5");
        LoseMatch();
        Says("P_Eliminated");
        Continue();
        Assert.Equal("Round: 1/4", Text("PlayoffsRound"));
        Assert.Equal("Ben,", Text("PlayoffsNames1"));

        Tourney(3);
        // A disconnect during round 3 sends the saved round back to 1.
        Run("press PlayoffsPlay", "wait 2.5", "send YouDisconnected");
        Assert.Equal(1, Saver.GetInt("PlfRound"));
    }

    [Fact]
    public void TheTourneyFinalShowsBothNamesAndWinningItPaysThePrize()
    {
        StartAtMenu();
        Run("restart", "wait 1");
        SignIn();
        Tourney(4);
        Assert.True(Shown("PlayoffsChampionship") && !Shown("PlayoffsNonChampionship"));
        Assert.Equal("Round: 4/4", Text("PlayoffsRound"));
        Assert.Equal("Ben", Text("PlayoffsNamesChamp1"));

        var Coins = Play.Coins;
        Run("press PlayoffsPlay", "wait 1.5");
        Assert.Equal(Menus.OpponentName, Text("PlayoffsNamesChamp2"));
        Run("wait 1");
        WinMatch();
        Says("S_WonSeason");
        Assert.True(Play.Coins - Coins >= Sport.kPlfPrize);
        Assert.Equal(1, Saver.GetInt("playoffChampionships"));
        Continue();
        Assert.Equal("Round: 1/4", Text("PlayoffsRound"));
    }

    [Fact]
    public void ARecordedOpponentIsNeverTheSignedInPlayer()
    {
        // Ben's league match is on the server when he installs the game again.
        StartAtMenu();
        SignIn();
        Run("press PlaySeason", "press SeasonNTeamButton0", "press SeasonRPlay", "wait 1");
        PlayMatch();
        // Deleting all PlayerPrefs acts as a new install; the recordings taken after signing in
        // again must not include the player's own match, and TakeR is drained until it gives null.
        PlayerPrefs.DeleteAll();
        StartAtMenu();
        SignIn();
        for (var Recording = Sport.TakeR(); Recording != null; Recording = Sport.TakeR())
            Assert.NotEqual("Ben", Recording.Name);
    }

    [Fact]
    public void TheScheduleStandingsAndPlayoffsFollowTheRules()
    {
        Start();
        // Each case is a team, its results (16 weeks, then any playoff games) and the week its
        // season ends on. For example, team 6 wins the semifinal in week 17 and loses the final in
        // week 18, so it ends at 18; team 13 wins both and ends at 19.
        foreach (var (Team, Results, LastWeek) in new[] { (2, "LWWLWWLWWLWWLWWLL", 17), (11, "LLLLLLLLLLLLLLLL", 17), (6, "WWWWWWWWWWWWWWWWWL", 18), (13, "WWWWWWWWWWWWWWWWWW", 19) })
        {
            Sport.Ssn_New(Team);
            for (var Week = 1; Week <= 16; Week++)
            {
                Assert.NotEqual(Team, Sport.Ssn_CurOpponent());
                Sport.Ssn_GameFinished(Results[Week - 1] == 'W');
                // Eight games a week, each with one winner: after week 3 the 16 teams have 24 wins
                // in all.
                Assert.Equal(8 * Week, Enumerable.Range(0, 16).Sum(t => Sport.Ssn_WinsForTeam(t)));
            }
            Assert.Equal(Results.Take(16).Count(r => r == 'W'), Sport.Ssn_WinsForTeam(Team));

            // Standings by wins; each division's leader goes on: North - South, East - West.
            var Leaders = Enumerable.Range(0, 4).Select(Division =>
            {
                var Wins = Sport.Ssn_OrderedDivision(Division).Select(t => Sport.Ssn_WinsForTeam(t)).ToList();
                Assert.Equal(Wins.OrderByDescending(w => w), Wins);
                return Sport.teamNames[Sport.Ssn_OrderedDivision(Division)[0]];
            }).ToList();
            Assert.Equal(Leaders[0] + " - " + Leaders[1] + "\n" + Leaders[2] + " - " + Leaders[3], Sport.Ssn_PlayoffNames(17));
            Assert.Equal(Leaders.Contains(Sport.teamNames[Team]), Sport.Ssn_InProgress());

            // Semifinal within your pair, final across; a loss ends the season there, the title a week on.
            var Pair = Leaders.IndexOf(Sport.teamNames[Team]) / 2;
            // Where is evaluated lazily, so once a loss ends the season the remaining results are
            // skipped.
            foreach (var Result in Results.Skip(16).Where(r => Sport.Ssn_InProgress()))
            {
                Assert.Contains(Sport.teamNames[Sport.Ssn_CurOpponent()], Leaders);
                // Week 17 is the semifinal, played against the other leader of the same pair; the
                // final is played against the winner from the other pair.
                Assert.Equal(Sport.Ssn_CurWeek() == 17, Leaders.IndexOf(Sport.teamNames[Sport.Ssn_CurOpponent()]) / 2 == Pair);
                Sport.Ssn_GameFinished(Result == 'W');
            }
            Assert.False(Sport.Ssn_InProgress());
            Assert.Equal(LastWeek, Sport.Ssn_CurWeek());
        }
    }

    [Fact]
    public void TheLeagueAndTourneyAreKeptAcrossARestart()
    {
        StartAtMenu();
        SignIn();
        string Standings() => Text("SeasonRStandingsTeams0") + Text("SeasonRStandingsRecords0") + Ui("SeasonROppImage").guiTexture.texture.name;
        Season(10, 6, true);
        var Before = Standings();
        // A tourney opponent is found and beaten, so after the restart the tourney shows round 2
        // against that opponent.
        Sport.Plf_FoundPerson("Ana");
        Sport.Plf_Win();
        Run("restart", "wait 1");
        SignIn();
        Run("press PlaySeason");
        Assert.Equal("Week: 7/16", Text("SeasonRWeek"));
        Assert.Equal(Before, Standings());
        Run("press MainPlay", "press PlayPlayoffs");
        Assert.Equal("Round: 2/4", Text("PlayoffsRound"));
        Assert.Equal("Ben,Ana", Text("PlayoffsNames1"));
    }
}
