// Stand-in for the game-services sign-in, leaderboards and achievements: sign-in gives the local
// player's alias; scores and achievement progress are kept, and shown as printed lines.
using System.Collections.Generic;
using UnityEngine;

public static class GameServices
{
    // The local player's alias; the host sets it.
    public static string Alias = "Player";
    public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
    public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

    public static string SignIn()
    {
        Engine.Print("Game services: signed in as " + Alias);
        return Alias;
    }

    // A leaderboard keeps the best score reported.
    public static void ReportScore(string Board, int Value)
    {
        int Old;
        if (!Scores.TryGetValue(Board, out Old) || Value > Old)
            Scores[Board] = Value;
    }

    public static void ReportAchievement(string Name, float Percent)
    {
        Achievements[Name] = Percent;
    }

    public static void ShowLeaderboards()
    {
        Engine.Print("Leaderboards:" + (Scores.Count == 0 ? " no scores yet" : string.Empty));
        foreach (var Entry in Scores)
            Engine.Print("  " + Entry.Key + ": " + Entry.Value);
    }
}
