/*
 * Holds the equipment tables, a league season and a knockout tourney, and keeps the progress of
 * both competitions in Saver under fixed keys. Awake builds the two equipment kinds and then
 * reloads the saved season and tourney, so a restart resumes from the last save. A season is
 * kSsnWeeksReg regular weeks on a circle schedule over a shuffled team order, then two playoff
 * weeks between division winners. After each of the player's games, Ssn_GameFinished simulates
 * every other game, advances the season and saves it. A stock of recorded matches from MatchServer
 * supplies opponents one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class EquipmentItem
{
    public float[] BaseStats;
}

[System.Serializable]
public class UpgradeCategory
{
    public float UpgradeCostScale;
    public float[] UpgradeAmount;
}

[System.Serializable]
public class EquipmentKind
{
    public string[] StatNames;
    public EquipmentItem[] Items;
    public UpgradeCategory[] UpgradeCategories;
}

[System.Serializable]
public class Sports : MonoBehaviour
{
    // Equipment: kind 0 balls, kind 1 gloves
    public EquipmentKind[] Equipment;

    // League
    public string[] teamNames = new string[] { "Scotland", "Netherlands", "Brazil", "France", "Bosnia", "Egypt", "Germany", "Uruguay", "Argentina", "Ireland", "USA", "Japan", "Ghana", "Ivory Coast", "Poland", "Nigeria" };
    public string[] kSsnDivisions = new string[] { "North", "South", "East", "West" };
    public int kSsnTeamsPerDiv = 4;
    public int kSsnWeeksReg = 16;
    public int kSsnPlfRounds = 2;
    public int kSsnPrize = 1000;

    // Tourney
    public int kPlfRounds = 4;
    public int kPlfPrize = 500;

    private bool SsnOn;
    private int SsnTeam;
    private int SsnWeek = 1;
    /// <summary>
    /// A permutation of team indices that only decides the pairings; divisions go by team index.
    /// </summary>
    private int[] SsnOrder;
    private int[] SsnWins;
    /// <summary>
    /// Empty before the playoffs, then the four division winners (0-1 and 2-3 meet); after the
    /// semifinal the finalists are added at 4 and 5.
    /// </summary>
    private int[] SsnPlf = new int[0];

    private int PlfRound = 1;
    private string[] PlfNames;

    public virtual void Awake()
    {
        // Equipment is rebuilt in code on every Awake, replacing what the inspector held.
        Equipment = new EquipmentKind[] { MakeKind(0, "Power", "Curve"), MakeKind(1, "Size", "Grip") };
        Ssn_Load();
        Plf_Load();
    }

    /// <summary>
    /// Stats scale with the square root of the tier-0 price over 1000, so a price of 1000 gives
    /// about 0.5 per stat and a price of 0 gives 0.14 for both.
    /// </summary>
    public virtual EquipmentKind MakeKind(int Kind, string Stat0, string Stat1)
    {
        var Result = new EquipmentKind();
        Result.StatNames = new string[] { Stat0, Stat1 };
        Result.Items = new EquipmentItem[42];
        for(var i = 0 ; i < Result.Items.Length ; i++)
        {
            // Strength follows the tier-0 price (item 0 is free); equal prices differ in balance
            var Factor = Mathf.Sqrt(Menus.UnlockValue("Equipment" + Kind + "_" + i + "_0") / 1000f);
            // Balance runs from -0.02 to 0.02 and moves strength between the two stats without
            // changing their sum; for kind 0, item 2, 14 % 5 = 4, so Balance is 0.02 and the stats
            // are 0.14 + Factor * 0.38 and 0.14 + Factor * 0.34.
            var Balance = 0.01f * (((i * 7 + Kind * 3) % 5) - 2);
            Result.Items[i] = new EquipmentItem();
            Result.Items[i].BaseStats = new float[] { 0.14f + Factor * (0.36f + Balance), 0.14f + Factor * (0.36f - Balance) };
        }
        Result.UpgradeCategories = new UpgradeCategory[2];
        for(var c = 0 ; c < 2 ; c++)
        {
            Result.UpgradeCategories[c] = new UpgradeCategory();
            Result.UpgradeCategories[c].UpgradeCostScale = c == 0 ? 40 : 60;
            Result.UpgradeCategories[c].UpgradeAmount = new float[] { c == 0 ? 0.02f : 0, c == 1 ? 0.02f : 0 };
        }
        return Result;
    }

    /// <summary>
    /// When the number of parts differs from Count and Count is not negative, the saved text is
    /// ignored and Count defaults are returned: 0..Count-1 if Identity, otherwise zeros. A negative
    /// Count takes any length, and an empty text then gives an empty array; a part that is not a
    /// number makes int.Parse throw.
    /// </summary>
    public virtual int[] ParseInts(string Text, int Count, bool Identity)
    {
        var Parts = Text == string.Empty ? new string[0] : Text.Split(',');
        var Result = new int[Parts.Length == Count || Count < 0 ? Parts.Length : Count];
        for(var i = 0 ; i < Result.Length ; i++)
            Result[i] = Parts.Length == Result.Length ? int.Parse(Parts[i]) : (Identity ? i : 0);
        return Result;
    }

    #region Season
    public virtual void Ssn_New(int Team)
    {
        SsnOn = true;
        SsnTeam = Team;
        SsnWeek = 1;
        SsnWins = new int[teamNames.Length];
        SsnPlf = new int[0];
        // A shuffled order gives a fresh circle schedule
        SsnOrder = ParseInts(string.Empty, teamNames.Length, true);
        for(var i = SsnOrder.Length - 1 ; i > 0 ; i--)
        {
            var j = Random.Range(0, i + 1);
            var Temp = SsnOrder[i];
            SsnOrder[i] = SsnOrder[j];
            SsnOrder[j] = Temp;
        }
        Ssn_Save();
    }

    public virtual void Ssn_Reset()
    {
        SsnOn = false;
        Ssn_Save();
    }

    public virtual void Ssn_Load()
    {
        SsnOn = Saver.GetBoolean("SsnOn");
        SsnTeam = Saver.GetInt("SsnTeam");
        // Unset keys read as 0 and the week is raised to 1; missing lists, or lists of the wrong
        // length, fall back to the ParseInts defaults.
        SsnWeek = Mathf.Max(1, Saver.GetInt("SsnWeek"));
        SsnOrder = ParseInts(Saver.Get("SsnOrder"), teamNames.Length, true);
        SsnWins = ParseInts(Saver.Get("SsnWins"), teamNames.Length, false);
        SsnPlf = ParseInts(Saver.Get("SsnPlf"), -1, false);
    }

    public virtual void Ssn_Save()
    {
        Saver.Set("SsnOn", SsnOn);
        Saver.Set("SsnTeam", SsnTeam);
        Saver.Set("SsnWeek", SsnWeek);
        Saver.Set("SsnOrder", string.Join(",", SsnOrder));
        Saver.Set("SsnWins", string.Join(",", SsnWins));
        Saver.Set("SsnPlf", string.Join(",", SsnPlf));
        Saver.Save();
    }

    public virtual bool Ssn_InProgress()
    {
        return SsnOn;
    }

    public virtual int Ssn_CurWeek()
    {
        return SsnWeek;
    }

    public virtual int Ssn_YourTeam()
    {
        return SsnTeam;
    }

    // Circle method: SsnOrder[0] stays, the other 15 rotate one place a week
    public virtual int Ssn_OpponentInWeek(int Team, int Week)
    {
        var n = SsnOrder.Length;
        // With 16 teams, week 1 pairs SsnOrder[0] with [15] and [1] with [14]; in week 2 the ring
        // shifts, so [0] meets [1]. The ring repeats every 15 weeks, so week 16 has the same pairs
        // as week 1.
        var Round = (Week - 1) % (n - 1);
        var Slots = new int[n];
        Slots[0] = SsnOrder[0];
        for(var k = 1 ; k < n ; k++)
            Slots[k] = SsnOrder[1 + (k - 1 + Round) % (n - 1)];
        var Pos = Array.IndexOf(Slots, Team);
        return Slots[n - 1 - Pos];
    }

    public virtual int Ssn_CurOpponent()
    {
        // Playoffs: SsnPlf holds the semifinal pairs, then the two finalists
        var Start = SsnWeek == kSsnWeeksReg + 1 ? 0 : 4;
        // In week kSsnWeeksReg+1 the search covers the semifinal pairs at 0-3, and in the week
        // after only the finalists at 4-5; i ^ 1 gives the partner (0 with 1, 2 with 3, 4 with 5).
        // In any other case the regular schedule is used, capped at its last week.
        if(SsnWeek > kSsnWeeksReg && SsnPlf.Length >= Start + 2)
            for(var i = Start ; i < SsnPlf.Length ; i++)
                if(SsnPlf[i] == SsnTeam)
                    return SsnPlf[i ^ 1];
        return Ssn_OpponentInWeek(SsnTeam, Mathf.Min(SsnWeek, kSsnWeeksReg));
    }

    public virtual float Ssn_CurDifficulty()
    {
        // Difficulty rises with the week and with the opponent's win rate: week 1 gives 0.2 + 0 +
        // 0.3 * 0.5 = 0.35, and week 18 against a team with 12 wins gives 0.2 + 0.5 * 17/17 + 0.3
        // * 0.75 = 0.925.
        var Games = Mathf.Min(SsnWeek - 1, kSsnWeeksReg);
        var Rate = Games > 0 ? (float)Ssn_WinsForTeam(Ssn_CurOpponent()) / Games : 0.5f;
        return Mathf.Clamp01(0.2f + 0.5f * (SsnWeek - 1) / (kSsnWeeksReg + kSsnPlfRounds - 1) + 0.3f * Rate);
    }

    public virtual int Ssn_WinsForTeam(int Team)
    {
        return SsnWins[Team];
    }

    public virtual int Ssn_DivisionForTeam(int Team)
    {
        // Teams 0-3 are North, 4-7 South and so on, whatever the shuffled order.
        return Team / kSsnTeamsPerDiv;
    }

    public virtual int[] Ssn_OrderedDivision(int Division)
    {
        var Teams = new int[kSsnTeamsPerDiv];
        for(var i = 0 ; i < Teams.Length ; i++)
            Teams[i] = Division * kSsnTeamsPerDiv + i;
        // Most wins first, with ties going to the lower index, so element 0 is the division
        // winner.
        Array.Sort(Teams, (a, b) => SsnWins[a] != SsnWins[b] ? SsnWins[b] - SsnWins[a] : a - b);
        return Teams;
    }

    public virtual string Ssn_PlayoffNames(int Week)
    {
        // Week kSsnWeeksReg+1 lists both semifinals and the next week lists the final; earlier
        // weeks give a negative Start and an empty text.
        var Start = (Week - kSsnWeeksReg - 1) * 4;
        var Text = string.Empty;
        for(var i = Start ; i >= 0 && i + 1 < SsnPlf.Length && i < Start + 4 ; i += 2)
            Text += (i > Start ? "\n" : string.Empty) + teamNames[SsnPlf[i]] + " - " + teamNames[SsnPlf[i + 1]];
        return Text;
    }

    // Random result of a game between two other teams, slightly favouring more wins
    public virtual int Ssn_PlayGame(int a, int b)
    {
        // Each win of difference moves the chance by 0.05, within 0.2 to 0.8; 6 wins against 4
        // gives a a chance of 0.6.
        var Chance = Mathf.Clamp(0.5f + 0.05f * (SsnWins[a] - SsnWins[b]), 0.2f, 0.8f);
        return Random.value < Chance ? a : b;
    }

    public virtual void Ssn_GameFinished(bool Won)
    {
        if(!SsnOn)
            return;
        if(SsnWeek <= kSsnWeeksReg)
        {
            // All winners are collected before any count changes, so every game simulated this
            // week uses the standings from before it.
            var Winners = new List<int>();
            for(var t = 0 ; t < teamNames.Length ; t++)
            {
                var Opp = Ssn_OpponentInWeek(t, SsnWeek);
                // Each pair is counted once: the player's game from Won, and any other game
                // through its lower index, skipping the player's opponent.
                if(t == SsnTeam)
                    Winners.Add(Won ? t : Opp);
                else if(t < Opp && Opp != SsnTeam)
                    Winners.Add(Ssn_PlayGame(t, Opp));
            }
            foreach(var w in Winners)
                SsnWins[w]++;
            SsnWeek++;
            if(SsnWeek > kSsnWeeksReg)
            {
                // Division winners: North - South, East - West
                SsnPlf = new int[kSsnDivisions.Length];
                for(var d = 0 ; d < SsnPlf.Length ; d++)
                    SsnPlf[d] = Ssn_OrderedDivision(d)[0];
                if(Array.IndexOf(SsnPlf, SsnTeam) < 0)
                    SsnOn = false;
            }
        }
        else if(!Won)
            SsnOn = false;
        else if(SsnWeek == kSsnWeeksReg + 1)
        {
            var Pos = Array.IndexOf(SsnPlf, SsnTeam);
            // The other semifinal is simulated; the player is stored at 4 and that winner at 5 as
            // the final opponent.
            var Other = (Pos < 2) ? 2 : 0;
            SsnPlf = new int[] { SsnPlf[0], SsnPlf[1], SsnPlf[2], SsnPlf[3], SsnTeam, Ssn_PlayGame(SsnPlf[Other], SsnPlf[Other + 1]) };
            SsnWeek++;
        }
        else
        {
            // Champion: the season is over
            SsnWeek++;
            SsnOn = false;
        }
        Ssn_Save();
    }
    #endregion

    #region Tourney
    public virtual void Plf_Load()
    {
        PlfRound = Mathf.Clamp(Saver.GetInt("PlfRound"), 1, kPlfRounds);
        PlfNames = new string[kPlfRounds];
        for(var i = 0 ; i < kPlfRounds ; i++)
            PlfNames[i] = Saver.Get("PlfName" + (i + 1));
    }

    public virtual void Plf_Save()
    {
        Saver.Set("PlfRound", PlfRound);
        for(var i = 0 ; i < kPlfRounds ; i++)
            Saver.Set("PlfName" + (i + 1), PlfNames[i]);
        Saver.Save();
    }

    public virtual int Plf_GetRound()
    {
        return PlfRound;
    }

    public virtual void Plf_FoundPerson(string Name)
    {
        PlfNames[PlfRound - 1] = Name;
        Plf_Save();
    }

    // Rounds not reached yet are empty; a reached round always has the comma
    public virtual string Plf_NamesByRound(int Round)
    {
        if(Round < 1 || Round > PlfRound)
            return string.Empty;
        return Menus.PlayerName + "," + PlfNames[Round - 1];
    }

    public virtual bool Plf_Win()
    {
        // A win in the last round finishes the tourney, resets it to round 1 with cleared names
        // and returns true; with 4 rounds, three wins advance and the fourth returns true.
        if(PlfRound >= kPlfRounds)
        {
            Plf_Reset();
            return true;
        }
        PlfRound++;
        Plf_Save();
        return false;
    }

    public virtual void Plf_Reset()
    {
        PlfRound = 1;
        for(var i = 0 ; i < kPlfRounds ; i++)
            PlfNames[i] = string.Empty;
        Plf_Save();
    }
    #endregion

    // Recorded opponents: matches of other players from the match server, taken one a match.
    private List<Recording> Rs = new List<Recording>();

    public virtual void StockRs()
    {
        CallForRs(50);
    }

    public virtual int NumRs()
    {
        return Rs.Count;
    }

    public virtual void CallForRs(int Count)
    {
        Rs.AddRange(MatchServer.Fetch(Count, Menus.PlayerName));
    }

    public virtual Recording TakeR()
    {
        // The stock laid in before sign-in may hold the player's own matches.
        Rs.RemoveAll(R => R.Name == Menus.PlayerName);
        // Null once the stock is empty after filtering; nothing is fetched here, so refilling is
        // left to StockRs or CallForRs.
        if(Rs.Count == 0)
            return null;

        var R = Rs[0];
        Rs.RemoveAt(0);
        return R;
    }
}
