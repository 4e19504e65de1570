// Stand-in for the game's match server: friend codes, the matches that players report, and recorded
// matches handed out as opponents. It never pairs a live player. It starts with the recordings in
// recordings.txt beside it (one a line: name, prefix and action log, tab separated), made by playing
// the game through the example host; with MATCH_SERVER_RECORD naming a file, reported matches are
// appended to that file too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Recording
{
    public string Name;
    public string Prefix;
    public string Log;
}

public static class MatchServer
{
    public static readonly Dictionary<string, int> Friends = new Dictionary<string, int>();
    public static readonly Dictionary<string, int> Popularity = new Dictionary<string, int>();
    private static List<Recording> Kept;

    private static List<Recording> All
    {
        get
        {
            if (Kept == null)
            {
                var File = Path.Combine(AppContext.BaseDirectory, "recordings.txt");
                Kept = (System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File) : new string[0])
                    .Select(Line => Line.Split('\t')).Where(Parts => Parts.Length == 3)
                    .Select(Parts => new Recording { Name = Parts[0], Prefix = Parts[1], Log = Parts[2] }).ToList();
            }
            return Kept;
        }
    }

    // A stable six-character code from the player's name.
    public static string Code(string Player)
    {
        uint Hash = 2166136261;
        foreach (var C in Player)
            Hash = (Hash ^ C) * 16777619;
        var Code = string.Empty;
        for (var i = 0; i < 6; i++, Hash /= 36)
            Code += "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[(int)(Hash % 36)];
        return Code;
    }

    public static int FriendsOf(string Player)
    {
        int Count;
        return Friends.TryGetValue(Player, out Count) ? Count : 0;
    }

    public static int PopularityOf(string Player)
    {
        int Percent;
        return Popularity.TryGetValue(Player, out Percent) ? Percent : 0;
    }

    public static void Report(string Player, string Prefix, string Log)
    {
        All.Add(new Recording { Name = Player, Prefix = Prefix, Log = Log });
        Engine.Print("Match server: kept a match of " + Player);
        var File = Environment.GetEnvironmentVariable("MATCH_SERVER_RECORD");
        if (!string.IsNullOrEmpty(File))
            System.IO.File.AppendAllText(File, Player + "\t" + Prefix + "\t" + Log + "\n");
    }

    // Up to Count recordings of other players, in random order.
    public static List<Recording> Fetch(int Count, string Player)
    {
        return All.Where(R => R.Name != Player).OrderBy(R => Random.value).Take(Count).ToList();
    }
}
