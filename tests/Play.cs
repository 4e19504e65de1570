using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Statics outlive a scene: the tests run one at a time, each from a fresh start of the host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example host, as a player would, and reads what it shows.
public abstract class Play
{
    private readonly StringWriter Out = new StringWriter();

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Billing.Paid.Clear();
        GameServices.Scores.Clear();
        GameServices.Achievements.Clear();
        GameServices.Alias = "Ben";
        MatchServer.Friends.Clear();
        MatchServer.Popularity.Clear();
        // The server holds only its shipped recordings again.
        typeof(MatchServer).GetField("Kept", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Engine.Output = Out;
        UnityEngine.Random.InitState(1);
    }

    // A first launch; a language the game does not hold skips the practice tutorial.
    protected void Start(SystemLanguage Language = SystemLanguage.German)
    {
        Host.Start(Language);
        Run("wait 1");
    }

    // A first launch that goes through the menu tutorial to the Play screen.
    protected void StartAtMenu()
    {
        Start();
        Run("press PopupExit", "press TickerGetMore", "press StorePrize", "press MainPlay", "wait 1");
    }

    // Runs commands and returns what they printed.
    protected string Run(params string[] Lines)
    {
        var Before = Out.ToString().Length;
        foreach (var Line in Lines)
            Host.Run(Line);
        return Out.ToString().Substring(Before);
    }

    protected static GameObject Ui(string Name) => Host.Objects[Name];
    protected static string Text(string Name) => Host.Objects[Name].guiText.text;
    protected static bool Shown(string Name) => Host.Objects[Name].activeInHierarchy;
    protected static int Coins => Saver.GetInt("Currency");

    // Signs in through the Play screen and closes the popup that says so.
    protected void SignIn()
    {
        Run("press PlayExhibition", "press PopupExit");
    }

    // Each round: a swipe (a kick when shooting), then a touch held where the gloves should go;
    // the aim and the glove spot change from round to round.
    protected string PlayRounds(int Rounds)
    {
        var Printed = string.Empty;
        for (var i = 0; i < Rounds && !Shown("GameOver"); i++)
            Printed += Run("swipe 240 40 " + (250 + i % 3 * 30) + " 300 5", "hold " + (200 + i % 4 * 30) + " 120 150", "wait 2");
        return Printed;
    }

    // Plays the match on to its game-over screen, and closes the trophy popup of a first match.
    protected string PlayMatch()
    {
        var Printed = PlayRounds(40) + Run("wait 4");
        Assert.True(Shown("GameOver"));
        if (Shown("Popup") && Text("PopupText").StartsWith("Baby Steps"))
            Printed += Run("press PopupExit");
        return Printed;
    }
}
