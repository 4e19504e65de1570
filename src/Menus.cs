/*
 * Runs the menu layer on top of Game. It indexes every UI object by name, turns a released touch
 * into a named button press for Game.ButtonWasPressed, and shows popups, fades and scene changes
 * through coroutines. It also keeps the player's progress in Saver (levels, scores, achievements,
 * unlocks and the hourly free prize) and talks to sign-in, the match server, billing and ads.
 * Match state lives in public statics shared with Game and the coroutines. Awake must run first,
 * because it builds the name index that Get reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class Menus : MonoBehaviour
{
    #region Fields
    // 0 menu, 1 online match, -1 match against the computer (league), -9 practice tutorial.
    [System.NonSerialized]
    public static int GameMode = 0;
    /// <summary>
    /// The mode before the latest LoadGame, saved just before GameMode changes.
    /// </summary>
    [System.NonSerialized]
    public static int LastMode = 0;
    [System.NonSerialized]
    public static bool FirstOpen = true;
    /// <summary>
    /// GenerateRandom sets it between -1000 and 999; FindMatch sets it to -1 or 1 depending on how
    /// the recording began.
    /// </summary>
    [System.NonSerialized]
    public static int RandomSeed = 0;

    /// <summary>
    /// True only from the moment FindMatch takes a recording until a LoadGame(0);
    /// RematchProcessBegan offers a rematch only while it holds.
    /// </summary>
    [System.NonSerialized]
    public static bool IsSim = false;
    [System.NonSerialized]
    public static bool IsFriendMatch = false;
    /// <summary>
    /// LoadGame clears it, and RematchProcessBegan waits for a press only while it stays true.
    /// </summary>
    [System.NonSerialized]
    public static bool GameEnded = false;

    /// <summary>
    /// While this is on, CheckButtons passes only a press on the element named TutorialAllow, and
    /// counts each such press in TutorialState.
    /// </summary>
    [System.NonSerialized]
    public static bool IsTutorial = false;
    [System.NonSerialized]
    public static string TutorialAllow = string.Empty;
    [System.NonSerialized]
    public static int TutorialState = 0;

    /// <summary>
    /// Name of the last press CheckButtons accepted. Begins and Trim read it; RematchProcessBegan
    /// empties it and then polls it every frame.
    /// </summary>
    [System.NonSerialized]
    public static string SelectedButton = string.Empty;
    /// <summary>
    /// Set by Popup2, so the code that handles PopupTwo1 or PopupTwo2 can tell which question was
    /// asked.
    /// </summary>
    [System.NonSerialized]
    public static string PopupInstance = string.Empty;

    [System.NonSerialized]
    public static string PlayerName = string.Empty;
    [System.NonSerialized]
    public static string OpponentName = string.Empty;
    [System.NonSerialized]
    public static string MatchPrefix = string.Empty;
    /// <summary>
    /// Grows through AppendMatchAction during a match and is emptied by LoadGame, so one report
    /// covers one match.
    /// </summary>
    [System.NonSerialized]
    public static string MatchAction = string.Empty;
    [System.NonSerialized]
    public static string MatchActionOpp = string.Empty;
    [System.NonSerialized]
    public static string FlurryStats = string.Empty;
    /// <summary>
    /// Seconds until the next free prize. Awake derives it from the saved NextPrize time: a prize
    /// due 20 minutes later gives 1200, and a time already past gives a negative value.
    /// </summary>
    [System.NonSerialized]
    public static float TimeUntilNextPrize = 0;

    // The menu groups that RestartMenus hides; the other UI objects sit inside them, in the
    // button bar (Main) and the ticker, which stay on the menu screens, or in the popups, which
    // stay until their buttons close them.
    public static readonly string[] Groups = { "Play", "Categories", "Accolades", "More", "Store", "Friend", "Equipment", "Achievements", "SeasonN", "SeasonR", "SeasonP", "Playoffs", "GameOver", "Pause", "Score" };

    private Game TheGame;
    /// <summary>
    /// Every GameObject by name, built once in Awake; when two objects share a name, the one found
    /// last wins.
    /// </summary>
    private Dictionary<string, GameObject> Objects;
    private GUITexture Fader;
    /// <summary>
    /// Counts Fade calls; each running Fade holds its own number and stops as soon as a newer fade
    /// exists.
    /// </summary>
    private int Fades = 0;
    #endregion

    #region UI
    /// <summary>
    /// Order: services, language, saved achievement progress, the object index, the fader, the More
    /// labels and the prize timer. Get, and everything built on it, needs the index.
    /// </summary>
    public virtual void Awake()
    {
        App.Initialize();

        if(Settings.SupportedLanguage)
            Game.Language = Application.systemLanguage.ToString();
        else
            Game.Language = "English";

        TheGame = GetComponent<Game>();

        foreach(var Entry in App.Achievements)
        {
            var Saved = Saver.Get("Achievement" + Entry.ID);
            // Progress is stored as text by Achievement; an empty string means it was never saved
            // and counts as 0.
            Entry.Progress = Saved == string.Empty ? 0 : float.Parse(Saved);
        }

        // Every UI object by name, inactive ones included.
        Objects = new Dictionary<string, GameObject>();
        // FindObjectsOfTypeAll also returns inactive objects, so popups and groups that are hidden
        // at this point are still indexed.
        foreach(GameObject Object in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
            Objects[Object.name] = Object;

        // The full-screen overlay that Fade eases; it is not one of the buttons.
        Fader = (GUITexture)new GameObject("Fader").AddComponent(typeof(GUITexture));
        // Covers the whole screen in pixels as sized at Awake; a later change of screen size does
        // not resize it.
        Fader.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        Fader.color = new Color(0, 0, 0, 0);

        // Expects More0 to More(n-1) for n entries in App.MoreApps.
        for(var i = 0 ; i < App.MoreApps.Length ; i++)
            Get("More" + i).guiText.text = App.MoreApps[i].ImageName;

        // A prize claimed before this launch keeps its timer from the start.
        TimeUntilNextPrize = (float)(Saver.GetDate("NextPrize") - DateTime.Now).TotalSeconds;
    }

    /// <summary>
    /// Returns null for a name not in the index; Sho and Hid use the result without checking it.
    /// </summary>
    public virtual GameObject Get(string Name)
    {
        GameObject Object;
        Objects.TryGetValue(Name, out Object);
        return Object;
    }

    // Shows a group with everything inside it; an element switched off by its GUITexture stays off.
    public virtual void Sho(string Name)
    {
        Get(Name).SetActiveRecursively(true);
    }

    public virtual void Hid(string Name)
    {
        // "ALL" hides only the groups in Groups; the button bar, the ticker and both popups stay
        // as they are.
        if(Name == "ALL")
            foreach(var Group in Groups)
                Get(Group).SetActive(false);
        else
            Get(Name).SetActive(false);
    }

    /// <summary>
    /// Besides hiding the groups, it resets every GUITexture's color to half grey at half alpha.
    /// This also undoes the highlight that RematchProcessBegan gives GameOverRematch.
    /// </summary>
    public virtual void RestartMenus()
    {
        Hid("ALL");

        foreach(var Object in Objects.Values)
            if(Object.guiTexture != null)
                Object.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public virtual bool Begins(string Prefix)
    {
        return SelectedButton.StartsWith(Prefix);
    }

    // The trailing number of the pressed button's name.
    public virtual int Trim()
    {
        // "SeasonNTeamButton12" gives 12; a name with no trailing digits makes int.Parse throw.
        return int.Parse(Regex.Match(SelectedButton, "[0-9]+$").Value);
    }

    // Wraps at Width characters; a longer word (or text without spaces) is cut.
    public virtual string BreakText(string Text, int Width)
    {
        // With Width 10, "Thanks for playing!" becomes "Thanks for" and "playing!", because 6 + 1
        // + 3 is not over 10 but 10 + 1 + 8 is. With Width 4, "abcdefghij" becomes "abcd", "efgh"
        // and "ij". Runs of spaces produce empty words, which vanish.
        var Result = new StringBuilder();
        var Line = string.Empty;

        foreach(var Word in Text.Split(' '))
        {
            var Rest = Word;
            while(Rest.Length > 0)
            {
                // Ends the line only when it already holds something, so an over-long word starts
                // a fresh line and is then cut by the Substring below.
                if(Line.Length > 0 && Line.Length + 1 + Rest.Length > Width)
                {
                    Result.Append(Line).Append("\n");
                    Line = string.Empty;
                }

                var Piece = Rest.Substring(0, Mathf.Min(Rest.Length, Width));
                Rest = Rest.Substring(Piece.Length);
                Line += (Line.Length > 0 ? " " : string.Empty) + Piece;
            }
        }

        return Result.Append(Line).ToString();
    }

    public virtual void CheckButtons()
    {
        // Acts once per touch, on the frame the first touch ends; moves and holds press nothing.
        if(Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended)
            return;

        // The topmost element under the released touch.
        GameObject Pressed = null;
        // Several elements can lie under one point. The one with the highest z wins; on a tie, the
        // one met first in the index keeps the press.
        foreach(var Object in Objects.Values)
            if(Object.guiTexture != null && Object.guiTexture.enabled && Object.activeInHierarchy && Object.guiTexture.HitTest(Input.GetTouch(0).position))
                if(Pressed == null || Object.transform.position.z > Pressed.transform.position.z)
                    Pressed = Object;

        if(Pressed == null)
            return;

        var Name = Pressed.name;

        // While a popup shows only its buttons work; during the tutorial only the allowed one.
        if(Get("Popup").activeSelf || Get("PopupTwo").activeSelf)
        {
            if(!Name.StartsWith("Popup"))
                return;
        }
        else if(IsTutorial)
        {
            if(Name != TutorialAllow)
                return;

            TutorialState++;
        }

        SelectedButton = Name;

        // Popup buttons close their own popup here, before Game hears of the press; every accepted
        // press still reaches Game below.
        if(Name == "PopupExit")
            Hid("Popup");
        else if(Name == "PopupTwo1" || Name == "PopupTwo2")
            Hid("PopupTwo");
        else if(Begins("More") && Trim() < App.MoreApps.Length)
            Application.OpenURL("market://details?id=" + App.MoreApps[Trim()].BundleIDGoogle);

        TheGame.ButtonWasPressed(Name);
    }

    public virtual void Popup(string Title, string Text)
    {
        Sho("Popup");
        Get("PopupTitle").guiText.text = Title;
        Get("PopupText").guiText.text = BreakText(Text, 34);
    }

    public virtual void Popup2(string Title, string Text, string Instance)
    {
        Popup2(Title, Text, Instance, Loc.L("Yes"), Loc.L("No"));
    }

    public virtual void Popup2(string Title, string Text, string Instance, string Button1, string Button2)
    {
        // Saved before the popup shows, so a press on either button can be matched to this
        // question.
        PopupInstance = Instance;

        Sho("PopupTwo");
        Get("PopupTwoTitle").guiText.text = Title;
        Get("PopupTwoText").guiText.text = BreakText(Text, 34);
        Get("PopupTwo1").guiText.text = Button1;
        Get("PopupTwo2").guiText.text = Button2;
    }

    // Eases the overlay to Alpha in a quarter second; a later fade takes over from this one.
    public virtual IEnumerator Fade(float Alpha)
    {
        // Taking a new number here is what stops older fades, because their Mine no longer equals
        // Fades.
        var Mine = ++Fades;
        // Starts from the current alpha, so a fade that takes over halfway continues without a
        // jump.
        var From = Fader.color.a;

        for(var T = 0f ; T < 1 && Mine == Fades ; )
        {
            // Four times the frame time reaches 1 after a quarter second at any frame rate. At 60
            // frames a second, T rises by about 0.067 a frame and reaches 1 on the 15th.
            T = Mathf.Clamp01(T + Time.deltaTime * 4);
            Fader.color = new Color(0, 0, 0, Mathf.Lerp(From, Alpha, T));

            yield return null;
        }
    }

    /// <summary>
    /// With Duration 0 the loop never runs and the volume is left unchanged. Mathf.Lerp clamps its
    /// fraction, so the last frame lands exactly on Volume.
    /// </summary>
    public virtual IEnumerator FadeAudio(AudioSource Source, float Volume, float Duration)
    {
        var From = Source.volume;

        for(var T = 0f ; T < Duration ; )
        {
            T += Time.deltaTime;
            Source.volume = Mathf.Lerp(From, Volume, T / Duration);

            yield return null;
        }
    }

    public virtual IEnumerator LoadGame(int Mode)
    {
        // The screen is fully black before anything about the match changes, and it fades back
        // only after SetupGame returns.
        yield return StartCoroutine(Fade(1));

        // Only a match found online replays a recording.
        if(Mode == 0)
            IsSim = false;

        LastMode = GameMode;
        GameMode = Mode;
        MatchAction = string.Empty;
        GameEnded = false;

        TheGame.SetupGame(Mode);

        yield return StartCoroutine(Fade(0));
    }
    #endregion

    #region Online Match
    public virtual void Login()
    {
        PlayerName = GameServices.SignIn();

        Saver.Set("code", MatchServer.Code(PlayerName));
        Saver.Set("friends", MatchServer.FriendsOf(PlayerName));
        Saver.Set("Popularity", MatchServer.PopularityOf(PlayerName));
        Saver.Save();

        TheGame.AddFriends(Saver.GetInt("friends"));

        // Progress compares the friend count with 1, 5 and 20: with 3 friends that is 300 (clamped
        // to 100), 60 and 15.
        Achievement("friend1", Saver.GetInt("friends") / 1f * 100);
        Achievement("friend2", Saver.GetInt("friends") / 5f * 100);
        Achievement("friend3", Saver.GetInt("friends") / 20f * 100);

        Popup(Loc.L("SignedIn"), Loc.L("SignedInEx") + PlayerName);
    }

    public static void GenerateRandom()
    {
        // Random.Range with int arguments excludes the maximum, so the seed runs from -1000 to
        // 999.
        RandomSeed = Random.Range(-1000, 1000);
    }

    // Every online opponent is a recorded match from the server.
    public virtual IEnumerator FindMatch(int Mode)
    {
        Popup(Loc.L("Searching"), Loc.L("SearchingEx"));

        // Asks for 50 more recordings only when none are left, then takes one; the one-second wait
        // below runs whether or not a recording was found.
        if(Game.Sport.NumRs() == 0)
            Game.Sport.CallForRs(50);

        var Opponent = Game.Sport.TakeR();

        yield return new WaitForSeconds(1);

        if(Opponent == null)
        {
            Popup(Loc.L("Searching"), Loc.L("NoOpponent"));
            yield break;
        }

        Hid("Popup");

        IsSim = true;
        IsFriendMatch = false;
        OpponentName = Opponent.Name;
        MatchActionOpp = Opponent.Log;

        // A recording that began as keeper ("true") lets you shoot first, and the other way round.
        RandomSeed = Opponent.Log.StartsWith("true") ? -1 : 1;

        // The opponent's prefix is split on ",,," into the array that Game reads.
        TheGame.MatchPrefixOpponent(new UnityScript.Lang.Array(Regex.Split(Opponent.Prefix, ",,,")));

        StartCoroutine(TheGame.BeginGame(Mode));
    }

    public static void AppendMatchAction(string Action)
    {
        MatchAction += Action;
    }

    /// <summary>
    /// Rounds to one decimal: 2.345 gives 2.3. Mathf.Round sends a half to the even neighbour, so
    /// 0.25 gives 0.2.
    /// </summary>
    public static float RoundToTenths(float Value)
    {
        return Mathf.Round(Value * 10) / 10;
    }

    public virtual string MultiplayerTrimValue(float Value, int Decimals)
    {
        // Math.Round also sends halves to the even digit. The text uses the current culture, which
        // Host sets to invariant, so 3.14159 with 2 decimals gives "3.14".
        return Math.Round(Value, Decimals).ToString();
    }

    public virtual IEnumerator ReportYourSimData()
    {
        Achievement("playAMatch", 100);

        // Each Generate call comes just before the line that sends the field it precedes.
        TheGame.MatchPrefixGenerate();
        MatchServer.Report(PlayerName, MatchPrefix, MatchAction);

        TheGame.FlurryStatsGenerate();
        Analytics.Log(FlurryStats);

        yield break;
    }

    // The recorded opponent accepts a rematch after a moment; a press then replays the same one.
    public virtual IEnumerator RematchProcessBegan()
    {
        // Waits one to three seconds before the opponent accepts, and gives up if the match was
        // left or the opponent is not a recording.
        yield return new WaitForSeconds(Random.Range(1f, 3f));

        if(!GameEnded || !IsSim)
            yield break;

        Get("GameOverRematch").guiTexture.color = new Color(1, 1, 1, 0.8f);
        Get("GameOverRematchText").guiText.material.color = Color.white;
        Get("GameOverSpeech").guiText.text = Loc.L("Rematch");

        // Emptied so that a press made before the offer does not count.
        SelectedButton = string.Empty;

        // Polls once a frame until the game-over state ends. LoadGame(1) leaves IsSim true, so the
        // same recording plays again.
        while(GameEnded)
        {
            if(SelectedButton == "GameOverRematch")
            {
                StartCoroutine(LoadGame(1));
                yield break;
            }

            yield return null;
        }
    }
    #endregion

    #region Progress
    // Level n starts at 100 * n * (n - 1) XP: 0, 200, 600, 1200, ...
    private static int LevelStart(int Level)
    {
        // Level 1 starts at 0, so a new player is level 1.
        return 100 * Level * (Level - 1);
    }

    public virtual void AddExperience(int Experience)
    {
        // Only one GainedLevel call follows, with the new level, even when several levels are
        // passed: 150 XP plus 500 makes 650, which goes from level 1 to level 3.
        var Before = Level();

        Saver.Set("XP", Saver.GetInt("XP") + Experience);
        Saver.Save();

        if(Level() > Before)
            TheGame.GainedLevel(Level());
    }

    public virtual int Level()
    {
        var Level = 1;
        // Climbs while the next level's start is reached: 650 XP passes 200 and 600 but not 1200,
        // giving level 3.
        while(Saver.GetInt("XP") >= LevelStart(Level + 1))
            Level++;

        return Level;
    }

    public virtual float Progress()
    {
        var Level = this.Level();
        // The fraction of the way through the current level: 650 XP at level 3 gives (650 - 600) /
        // (1200 - 600), about 0.083.
        return (float)(Saver.GetInt("XP") - LevelStart(Level)) / (LevelStart(Level + 1) - LevelStart(Level));
    }

    public static void Score(string ID)
    {
        Saver.Set(ID, Saver.GetInt(ID) + 1);
        Saver.Save();

        ReportScore(ID, Saver.GetInt(ID));
    }

    public static void HighScore(string ID, int Value)
    {
        // Keeps the higher value; the stored best is reported even when Value did not beat it.
        if(Value > Saver.GetInt(ID))
        {
            Saver.Set(ID, Value);
            Saver.Save();
        }

        ReportScore(ID, Saver.GetInt(ID));
    }

    private static void ReportScore(string ID, int Value)
    {
        // Reports to every board with this ID, not just the first one.
        foreach(var Board in App.Leaderboards)
            if(Board.ID == ID)
            {
                Board.Score = Value;
                GameServices.ReportScore(Board.Name, Value);
            }
    }

    // Progress only rises; the first time it reaches 100 the trophy pays its coins.
    public virtual void Achievement(string ID, float Percent)
    {
        // Clamped before the comparison, so a Percent of 300 counts as 100.
        Percent = Mathf.Clamp(Percent, 0, 100);

        foreach(var Entry in App.Achievements)
            if(Entry.ID == ID && Percent > Entry.Progress)
            {
                Entry.Progress = Percent;
                Saver.Set("Achievement" + ID, Percent.ToString());
                Saver.Save();

                GameServices.ReportAchievement(Entry.Name, Percent);

                // Reached only when progress rises to 100; since progress can never rise past
                // that, each trophy pays once.
                if(Percent == 100)
                {
                    TheGame.AddCurrency(Entry.Value);
                    Popup(Loc.L("TrophyEarned"), Entry.Name + ": +" + Entry.Value);
                }
            }
    }

    public virtual void ShowLeaderboards()
    {
        GameServices.ShowLeaderboards();
    }
    #endregion

    #region Economy
    public static bool Unlocked(string Name)
    {
        return Saver.GetBoolean(Name);
    }

    public static int UnlockValue(string Name)
    {
        foreach(var Unlock in App.Unlocks)
            if(Unlock.Name == Name)
                return Unlock.Value;

        return 0;
    }

    /// <summary>
    /// Affordable when the saved Currency is at least the cost: with 120 gold and a cost of 100,
    /// the item is unlocked and 100 is taken. The method is static, so it goes through Game.Menu.
    /// </summary>
    public static void UnlockTry(string Name)
    {
        var Cost = UnlockValue(Name);

        if(Saver.GetInt("Currency") < Cost)
        {
            Game.Menu.Popup(Loc.L("NotEnoughGold"), Loc.L("NotEnoughGoldEx"));
            return;
        }

        Saver.Set(Name, true);
        Game.Menu.TheGame.AddCurrency(-Cost);
        Game.Menu.TheGame.UnlockCompleted(Name);
    }

    public virtual void Purchase(string Suffix)
    {
        foreach(var Product in App.IAPProducts)
            if(Product.iOSID.EndsWith("." + Suffix))
                Billing.Purchase(Product.iOSID, Product.Type == PurchaseType.Consumable, gameObject);
    }

    public virtual void Restore()
    {
        var NonConsumables = new List<string>();
        foreach(var Product in App.IAPProducts)
            if(Product.Type == PurchaseType.NonConsumable)
                NonConsumables.Add(Product.iOSID);

        Billing.Restore(NonConsumables, gameObject);
    }

    // The free prize: the first one ever is bigger; the next one comes an hour later.
    public virtual IEnumerator ClaimPrizeHit(bool FromStore)
    {
        // Read before the flag is set, so only the first claim ever counts as the first prize.
        var FirstPrize = !Saver.GetBoolean("ClaimedPrize");

        Saver.Set("ClaimedPrize", true);
        Saver.Set("NextPrize", DateTime.Now.AddHours(1));
        Saver.Save();

        // Matches the hour saved in NextPrize, so the timer agrees with what the next launch
        // derives in Awake.
        TimeUntilNextPrize = 3600;

        TheGame.PrizeClaimed(FirstPrize);

        yield break;
    }
    #endregion

    #region Services
    public virtual void FirstAd()
    {
        Ads.ShowInterstitial("FirstAd");
    }

    public virtual void MenuReturnAd()
    {
        Ads.ShowInterstitial("MenuReturnAd");
    }

    public virtual bool CachedVideo()
    {
        return Ads.VideoCached;
    }

    public virtual IEnumerator RunVideo()
    {
        // Returns the enumerator from Ads without starting it; the caller has to run it as a
        // coroutine.
        return Ads.ShowRewardedVideo(gameObject, 1);
    }

    public virtual void RateApp()
    {
        Application.OpenURL("market://details?id=" + App.BundleID);
    }

    public virtual void ShareFacebook(string Url)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(Url));
    }

    public virtual void ShareTwitter(string Text)
    {
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(Text));
    }
    #endregion
}
