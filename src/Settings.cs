using System;
using UnityEngine;

/// <summary>
/// Build and device settings read by Game and App.
/// </summary>
public class Settings
{
    // The non-pro build: App.Initialize fills the store products.
    public static bool IsPro = false;

    // Screen.dpi reads 0 on devices that do not report it; 163 is the reference screen.
    public static float DPI
    {
        get { return Screen.dpi > 0 ? Screen.dpi : 163; }
    }

    // The UI is laid out for a 480x320 screen.
    public static float Scale
    {
        get { return Mathf.Min(Screen.width / 480f, Screen.height / 320f); }
    }

    public static string Suffix
    {
        get { return Scale >= 2 ? "@2x" : string.Empty; }
    }

    public static bool SupportedLanguage
    {
        get { return Array.IndexOf(App.SupportedLanguages, Application.systemLanguage) >= 0; }
    }
}
