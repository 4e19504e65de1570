// Stand-in for the analytics service: an event line is printed.
using UnityEngine;

public static class Analytics
{
    public static void Log(string Line)
    {
        Engine.Print("Analytics: " + Line);
    }
}
