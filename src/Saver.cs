/*
 * Static helpers that read and write typed values through Unity's PlayerPrefs. Booleans go through
 * the int store and dates through the string store, and Save calls PlayerPrefs.Save to write them
 * out.
 */
using System;
using UnityEngine;

/// <summary>
/// Saved values over PlayerPrefs; flags are stored as 0 or 1, dates as ticks.
/// </summary>
public class Saver
{
    public static int GetInt(string Key)
    {
        return PlayerPrefs.GetInt(Key);
    }

    public static bool GetBoolean(string Key)
    {
        // Any stored value other than 1 reads false, and so does an unset key, which PlayerPrefs
        // reads as 0.
        return PlayerPrefs.GetInt(Key) == 1;
    }

    public static string Get(string Key)
    {
        return PlayerPrefs.GetString(Key);
    }

    // An unset date is DateTime.MinValue, long past.
    public static DateTime GetDate(string Key)
    {
        long Ticks;
        return long.TryParse(PlayerPrefs.GetString(Key), out Ticks) ? new DateTime(Ticks) : DateTime.MinValue;
    }

    public static void Set(string Key, int Value)
    {
        PlayerPrefs.SetInt(Key, Value);
    }

    public static void Set(string Key, bool Value)
    {
        PlayerPrefs.SetInt(Key, Value ? 1 : 0);
    }

    public static void Set(string Key, string Value)
    {
        PlayerPrefs.SetString(Key, Value);
    }

    public static void Set(string Key, DateTime Value)
    {
        // The ticks are stored as decimal text, which GetDate turns back with long.TryParse.
        PlayerPrefs.SetString(Key, Value.Ticks.ToString());
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
