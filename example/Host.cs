// The example host: builds the scene that the game's code looks up (the engine would load it from a
// scene file), runs the engine's frame loop and plays the touch screen from typed commands, one a
// line: press NAME, swipe X1 Y1 X2 Y2 N, hold X Y N, wait S, send METHOD [ARG], screen, restart.
// Screen points are 480x320 with the origin at the bottom left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A static driver shared by everything below. Start restores the game's statics and calls Build,
/// which fills Objects with the scene and then adds the game's behaviours. Run turns each command
/// line into one or more engine frames, some with a fake touch. Objects, ButtonNames and Camera are
/// rebuilt on every Start.
/// </summary>
public static class Host
{
    // UI elements; "Name#N" stands for Name0..Name(N-1), "Name#A-B" for NameA..NameB.
    private const string Buttons = "MainPlay MainEquipment MainTrophies MainGames TickerGetMore TickerFriend PlayExhibition PlaySeason PlayPlayoffs Categories#2 AccoladesAchievements AccoladesLeaderboards More#6 StorePrize StoreOverlay#4 StoreProPack StoreRestore EquipmentSelect EquipmentUpgrades#2 EquipmentButtons#4 EquipmentArrowLeft EquipmentArrowRight EquipmentBack AchievementsArrowLeft AchievementsArrowRight SeasonNTeamButton#16 SeasonRPlay SeasonRArrow SeasonRNew SeasonPPlay PlayoffsPlay PopupExit PopupTwo1 PopupTwo2 GameOverRematch GameOverQuit GameOverContinue GameOverShareTwitter GameOverShareFacebook GameOverVideo Pause";
    /// <summary>
    /// Expand turns these entries into names. "AchievementsTitles#3" gives AchievementsTitles0 to
    /// AchievementsTitles2, and "PlayoffsNames#1-3" gives PlayoffsNames1 to PlayoffsNames3. Names
    /// are spelled exactly as the game looks them up, which is why Achievments has its own entry in
    /// Places.
    /// </summary>
    private const string Labels = "MainMoreBadge TickerCurrency TickerLevel TickerLevelFill TickerFriends TickerPopularity PlayBoxBody StorePrizeTimer FriendMyBoxCode EquipmentName EquipmentStatNames#2 EquipmentStatValues#2 EquipmentStatUpgradeValues#2 EquipmentUpgradeArrows#2 EquipmentFills#2 EquipmentUpgradeValues#2 EquipmentUpgradeOverlays#2 EquipmentUpgradeCoins#2 EquipmentUpgradeCosts#2 EquipmentUpgradeDarks#2 EquipmentUpgradeFills#2 EquipmentSelectText EquipmentUnlockCoin EquipmentUnlockCost AchievementsAllTrophies AchievementsAllProgress AchievementsDescriptions#3 AchievementsTitles#3 AchievementsCoins#3 AchievmentsPayouts#3 AchievementsProgresses#3 AchievementsTrophies#3 SeasonNTeamImage#16 SeasonROppImage SeasonRWeek SeasonRPrizeAmount SeasonROppRecord SeasonRStandingsDivisions#2 SeasonRStandingsTeams#2 SeasonRStandingsRecords#2 SeasonPRound SeasonPPrizeAmount SeasonPNames#1-2 PlayoffsRound PlayoffsPrizeAmount PlayoffsNames#1-3 PlayoffsNamesChamp#1-2 PopupTitle PopupText PopupTwoTitle PopupTwoText GameOverNames GameOverScores GameOverSpeech GameOverLevel GameOverLevelFill GameOverStatValues GameOverStatExplanation GameOverCoinValues GameOverCoinFinal GameOverQuitText GameOverRematchText GameOverVideoValue GameOverVictory GameOverDefeat GameOverShare GameOverVideoMenu ScoreFontLeft ScoreFontRight NameFontLeft NameFontRight HUDResult#10 Drawers#4 DrawerTickerLeft DrawerTickerRight ResultGoal ResultMiss ResultSave";

    /// <summary>
    /// Menus.Groups plus four groups that Menus.Hid("ALL") never hides, since Hid walks only
    /// Menus.Groups. BuildUI makes an object for each of them, and PrintScreen lists them as
    /// groups.
    /// </summary>
    private static readonly string[] Groups = Menus.Groups.Concat(new[] { "Main", "Ticker", "Popup", "PopupTwo" }).ToArray();

    // Groups inside other groups.
    private static readonly Dictionary<string, string> SubGroups = new Dictionary<string, string>
    {
        { "GameOverShare", "GameOver" }, { "GameOverVictory", "GameOver" }, { "GameOverDefeat", "GameOver" },
        { "GameOverRematch", "GameOver" }, { "GameOverQuit", "GameOver" }, { "GameOverContinue", "GameOver" },
        { "GameOverVideoMenu", "GameOver" }, { "PlayoffsNonChampionship", "Playoffs" }, { "PlayoffsChampionship", "Playoffs" },
    };

    // An element sits in the longest group that begins its name, or in the group given here for
    // the longest such beginning; with neither, at the top.
    private static readonly Dictionary<string, string> Places = new Dictionary<string, string>
    {
        { "GameOverVideo", "GameOverVideoMenu" }, { "PlayoffsNames", "PlayoffsNonChampionship" },
        { "PlayoffsNamesChamp", "PlayoffsChampionship" }, { "Achievments", "Achievements" }, { "NameFont", "Score" },
    };

    // Art and sounds the scene holds, by field name, with their counts.
    private static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
    {
        { "BallTextures", 42 }, { "GloveTextures", 42 }, { "BallColorTextures", 4 }, { "GloveColorTextures", 4 },
        { "TrailTextures", 4 }, { "KickSounds", 3 }, { "FireworksSounds", 2 }, { "Save", 2 },
    };

    // Fields wired to an object of another name.
    private static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
    {
        { "FireworksAnimator", "Fireworks" }, { "Source", "KickSource" },
    };

    /// <summary>
    /// Every object that Make created, keyed by name. A second Make with the same name replaces the
    /// entry; Wire and Find look only here.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Filled from Buttons before any element is placed, because BuildUI reads it to lift buttons
    /// to z 1. PrintScreen uses it to print buttons in brackets and to leave out groups that are
    /// also buttons, such as GameOverRematch.
    /// </summary>
    private static readonly HashSet<string> ButtonNames = new HashSet<string>();
    /// <summary>
    /// The "Main Camera" object. It carries Game, Sports and Menus, so the send command reaches all
    /// three through SendMessage.
    /// </summary>
    public static GameObject Camera;

    public static void Main(string[] Args)
    {
        var Language = SystemLanguage.English;
        // Steps two at a time while a value follows, so a final flag without a value is ignored,
        // as is any unknown flag. "--language french" matches SystemLanguage.French because the
        // parse ignores case; a name not in the enum throws.
        for (var i = 0; i + 1 < Args.Length; i += 2)
            if (Args[i] == "--language")
                Language = Enum.Parse<SystemLanguage>(Args[i + 1], true);
            else if (Args[i] == "--alias")
                GameServices.Alias = Args[i + 1];
            else if (Args[i] == "--seed")
                UnityEngine.Random.InitState(int.Parse(Args[i + 1]));

        // The scene is built before the first command, so "press" and "screen" work from the first
        // line of input.
        Start(Language);
        string Line;
        while ((Line = Console.ReadLine()) != null)
            Run(Line);
    }

    /// <summary>
    /// Every writable static field of the game's assembly, with the value it had at the first
    /// Start; each later Start writes these values back.
    /// </summary>
    private static Dictionary<FieldInfo, object> Statics;

    // A new run of the program: the game's statics take their first values again (Menus.Awake
    // reloads the achievements' progress); PlayerPrefs and the outside services keep what they hold.
    public static void Start(SystemLanguage Language)
    {
        // Invariant culture makes number parsing and printing independent of the machine, for
        // example the achievement progress that Menus writes with ToString and reads with
        // float.Parse.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // Built only once. Constants and readonly fields are left out because SetValue cannot
        // write them, and open generic types because their statics have no values to read.
        if (Statics == null)
            Statics = typeof(Game).Assembly.GetTypes().Where(Type => !Type.IsGenericTypeDefinition)
                .SelectMany(Type => Type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(Field => !Field.IsLiteral && !Field.IsInitOnly).ToDictionary(Field => Field, Field => Field.GetValue(null));
        // On the first run this writes back the values just read, so nothing changes.
        foreach (var Field in Statics)
            Field.Key.SetValue(null, Field.Value);
        // Set before Build, because Menus.Awake sizes its full-screen fader from Screen.width and
        // Screen.height.
        Screen.width = 480;
        Screen.height = 320;
        Screen.dpi = 163;
        // Also set before Build: Menus.Awake turns the system language into Game.Language, which
        // Loc.L reads.
        Application.systemLanguage = Language;
        Build();
    }

    /// <summary>
    /// Creates a named object at Position with the given component types, and registers it in
    /// Objects.
    /// </summary>
    private static GameObject Make(string Name, Vector3 Position, params Type[] Components)
    {
        var Object = new GameObject(Name);
        Object.transform.position = Position;
        foreach (var Component in Components)
            Object.AddComponent(Component);
        Objects[Name] = Object;
        return Object;
    }

    private static T Add<T>(GameObject Object) where T : Component
    {
        return (T)Object.AddComponent(typeof(T));
    }

    /// <summary>
    /// Order matters here. The UI must exist before Wire looks fields up by name. Menus comes last,
    /// so that every object it indexes in Awake, and the Game it takes with GetComponent, already
    /// exists.
    /// </summary>
    private static void Build()
    {
        // Start calls Build again on every restart, so the old entries are cleared first.
        Objects.Clear();
        ButtonNames.Clear();

        // The camera starts at z 5; PrintScreen reads its z to tell the shooter view from the
        // keeper view behind the goal line.
        Camera = Make("Main Camera", new Vector3(0, 10, 5), typeof(UnityEngine.Camera));
        Camera.tag = "MainCamera";
        // Three audio sources hang under the camera; Game's field Source is wired to KickSource
        // through Aliases.
        foreach (var Name in new[] { "KickSource", "CrowdSource", "MusicSource" })
            Add<AudioSource>(Make(Name, Vector3.zero)).transform.parent = Camera.transform;
        Objects["MusicSource"].GetComponent<AudioSource>().clip = new AudioClip { name = "Music" };
        Objects["CrowdSource"].GetComponent<AudioSource>().clip = new AudioClip { name = "Crowd" };

        // The pitch: the goal line is z 47.6, the posts stand at x ±3.8 and the bar at y 1.09
        // above the ground at y -0.86.
        var Ball = Make("Ball", new Vector3(0, -0.675f, 39.166f), typeof(Rigidbody), typeof(ConstantForce), typeof(Renderer));
        // With the ball's centre at y -0.675, a radius of 0.18 puts its bottom at -0.855, resting
        // on the ground.
        Add<SphereCollider>(Ball).radius = 0.18f;
        Ball.rigidbody.mass = 80;
        // Two glove objects, each tagged with its own name and carrying a trigger sphere of radius
        // 1.2. They stand at z 47.2, just in front of the goal line.
        foreach (var Name in new[] { "Glove", "Glove2" })
        {
            var Glove = Make(Name, new Vector3(0, 0.1f, 47.2f), typeof(Renderer));
            Glove.tag = Name;
            var Collider = Add<SphereCollider>(Glove);
            Collider.radius = 1.2f;
            Collider.isTrigger = true;
        }
        foreach (var Name in new[] { "Shadow", "ShadowGlove", "Field1", "Field2", "FlareObject" })
            Make(Name, Vector3.zero, typeof(Renderer));
        // A box 1 high centred at -1.3577 has its top at -0.8577, the ground height given above.
        Solid("Ground", new Vector3(0, -1.3577f, 40), new Vector3(300, 1, 300), false);
        // Posts 0.2 wide centred at x ±3.9 have their inner faces at ±3.8. At 2.06 high around
        // 0.17, they reach from -0.86 to 1.2. The crossbar, 0.2 thick at 1.19, has its underside
        // at 1.09.
        Solid("PostLeft", new Vector3(-3.9f, 0.17f, 47.6f), new Vector3(0.2f, 2.06f, 0.2f), false).tag = "Post";
        Solid("PostRight", new Vector3(3.9f, 0.17f, 47.6f), new Vector3(0.2f, 2.06f, 0.2f), false).tag = "Post";
        Solid("Crossbar", new Vector3(0, 1.19f, 47.6f), new Vector3(8, 0.2f, 0.2f), false).tag = "Post";
        // A trigger 0.01 thin across the goal line, spanning x -40 to 40 and y -5 to 15, far wider
        // than the goal itself.
        Solid("GoalMouth", new Vector3(0, 5, 47.6f), new Vector3(80, 20, 0.01f), true).layer = 16;
        Make("Net", Vector3.zero, typeof(InteractiveCloth));
        // Three trigger boxes behind and beside the goal; each one gets an ActivateNet below.
        Solid("NetTriggerBack", new Vector3(0, 0.1f, 49.3f), new Vector3(7.8f, 2, 0.4f), true);
        Solid("NetTriggerLeft", new Vector3(-4.1f, 0.1f, 48.5f), new Vector3(0.4f, 2, 1.6f), true);
        Solid("NetTriggerRight", new Vector3(4.1f, 0.1f, 48.5f), new Vector3(0.4f, 2, 1.6f), true);
        // Fireworks0 and Fireworks1. Wire finds them for Game's FireworksAnimator array through
        // Aliases, counting up from 0.
        for (var i = 0; i < 2; i++)
            Make("Fireworks" + i, new Vector3(0, 50, 80), typeof(ParticleEmitter), typeof(ParticleAnimator));

        BuildUI();

        Wire(Add<BallCollision>(Ball));
        foreach (var Name in new[] { "NetTriggerBack", "NetTriggerLeft", "NetTriggerRight" })
            Wire(Add<ActivateNet>(Objects[Name]));
        Wire(Add<Game>(Camera));
        // Sports and Menus are added without Wire, so their public fields keep their own values.
        Add<Sports>(Camera);
        Add<Menus>(Camera);
    }

    /// <summary>
    /// A box collider with no renderer; Trigger chooses between a solid box and a trigger.
    /// </summary>
    private static GameObject Solid(string Name, Vector3 Position, Vector3 Size, bool Trigger)
    {
        var Object = Make(Name, Position);
        var Box = Add<BoxCollider>(Object);
        Box.size = Size;
        Box.isTrigger = Trigger;
        return Object;
    }

    /// <summary>
    /// Yields each space-separated item. "More#6" yields More0 to More5 (end excluded),
    /// "SeasonPNames#1-2" yields SeasonPNames1 and SeasonPNames2 (both ends included), and an item
    /// without # is yielded as it stands.
    /// </summary>
    private static IEnumerable<string> Expand(string List)
    {
        foreach (var Item in List.Split(' '))
        {
            var Parts = Item.Split('#');
            if (Parts.Length == 1)
            {
                yield return Item;
                continue;
            }
            var Range = Parts[1].Split('-').Select(int.Parse).ToArray();
            for (var i = Range.Length == 1 ? 0 : Range[0]; i <= (Range.Length == 1 ? Range[0] - 1 : Range[1]); i++)
                yield return Parts[0] + i;
        }
    }

    // One object per menu group, and one per element with a GUITexture, a GUIText and its own
    // small rectangle on the screen; buttons lie above the other elements.
    private static void BuildUI()
    {
        // Groups are made first, then each sub-group is placed under its parent.
        foreach (var Name in Groups.Concat(SubGroups.Keys))
            Make(Name, Vector3.zero);
        foreach (var Group in SubGroups)
            Objects[Group.Key].transform.parent = Objects[Group.Value].transform;
        // Each group also maps to itself in Places, so the longest-prefix search below can find
        // groups. The indexer overwrites on a restart instead of failing on duplicate keys.
        foreach (var Group in Groups.Concat(SubGroups.Keys))
            Places[Group] = Group;
        ButtonNames.UnionWith(Expand(Buttons));

        var Cell = 0;
        // Buttons come first, so they take the first cells. A name that already exists, such as
        // the sub-group GameOverRematch, gets its texture on that object instead of on a new one.
        foreach (var Name in Expand(Buttons).Concat(Expand(Labels)))
        {
            GameObject Object;
            if (!Objects.TryGetValue(Name, out Object))
            {
                Object = Make(Name, Vector3.zero);
                // Takes the longest key that begins the name. PlayoffsNamesChamp1 matches
                // Playoffs, PlayoffsNames and PlayoffsNamesChamp, so it lands in
                // PlayoffsChampionship; MainPlay lands in Main. A name matching no key stays at
                // the top.
                var Place = Places.Keys.Where(Name.StartsWith).OrderByDescending(Key => Key.Length).FirstOrDefault();
                if (Place != null)
                    Object.transform.parent = Objects[Places[Place]].transform;
            }
            var Texture = Add<GUITexture>(Object);
            Add<GUIText>(Object);
            Texture.texture = (Texture)Resources.Load(Name);
            // Places elements on a grid of 20 columns, each cell 24 by 16 pixels, in screen
            // fractions: cell 21 is column 1, row 1, at ((24 + 1) / 480, (16 + 1) / 320). Buttons
            // get z 1 and labels 0, because CheckButtons takes the hit with the highest z.
            Object.transform.position = new Vector3((Cell % 20 * 24 + 1) / 480f, (Cell / 20 * 16 + 1) / 320f, ButtonNames.Contains(Name) ? 1 : 0);
            // 22 by 14 pixels leaves a 2-pixel gap to the next cell, so neighbouring elements
            // never overlap under a touch.
            Texture.pixelInset = new Rect(0, 0, 22, 14);
            Cell++;
        }

        // The drawers' open and closed places, and the ticker tabs'.
        for (var i = 1; i < 4; i++)
            Objects["Drawers" + i].guiTexture.pixelInset = new Rect(-100, 0, 22, 14);
        Objects["DrawerTickerLeft"].guiTexture.pixelInset = new Rect(-154, 0, 22, 14);
        Objects["DrawerTickerRight"].guiTexture.pixelInset = new Rect(153.5f, 0, 22, 14);
        // The three results share one point in the middle of the screen, at z 2, above every
        // button.
        foreach (var Name in new[] { "ResultGoal", "ResultMiss", "ResultSave" })
            Objects[Name].transform.position = new Vector3(0.5f, 0.6f, 2);
        // Hidden at first. Popup and PopupTwo must be inactive, or CheckButtons would ignore every
        // press except those on their own buttons.
        foreach (var Name in new[] { "ResultGoal", "ResultMiss", "ResultSave", "Popup", "PopupTwo" })
            Objects[Name].SetActive(false);
    }

    // Sets a behaviour's public fields from the scene by name (arrays: name plus index).
    private static void Wire(MonoBehaviour Behaviour)
    {
        // Public instance fields only; a name in Aliases replaces the field's name for the lookup.
        foreach (var Field in Behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            string Name;
            if (!Aliases.TryGetValue(Field.Name, out Name))
                Name = Field.Name;
            var Type = Field.FieldType.IsArray ? Field.FieldType.GetElementType() : Field.FieldType;
            // A single value is set only when Find returns one, so an unmatched field keeps
            // whatever value it had.
            if (!Field.FieldType.IsArray)
            {
                var Value = Find(Name, Type);
                if (Value != null)
                    Field.SetValue(Behaviour, Value);
                continue;
            }
            int Count;
            // A count from Counts is for art and sounds that have no scene objects. Otherwise the
            // count is the run of existing names from 0, so More stops at More5 and gives 6. An
            // array field is always replaced, with length 0 if nothing matches.
            if (!Counts.TryGetValue(Field.Name, out Count))
                for (Count = 0; Objects.ContainsKey(Name + Count); Count++) { }
            var Array = System.Array.CreateInstance(Type, Count);
            for (var i = 0; i < Count; i++)
                Array.SetValue(Find(Name + i, Type), i);
            Field.SetValue(Behaviour, Array);
        }
    }

    /// <summary>
    /// Turns a name into a value of the field's type. That is the object itself, one of its
    /// components, a new Material or AudioClip carrying the name, or a Texture loaded by name. Any
    /// other type, or a missing object for a component, gives null. KickSounds, counted 3, gets
    /// AudioClips KickSounds0 to KickSounds2.
    /// </summary>
    private static object Find(string Name, Type Type)
    {
        GameObject Object;
        Objects.TryGetValue(Name, out Object);
        if (Type == typeof(GameObject))
            return Object;
        if (typeof(Component).IsAssignableFrom(Type))
            return Object == null ? null : Object.GetComponent(Type);
        if (Type == typeof(Material))
            return new Material { name = Name };
        if (Type == typeof(AudioClip))
            return new AudioClip { name = Name };
        if (typeof(Texture).IsAssignableFrom(Type))
            return Resources.Load(Name);
        return null;
    }

    /// <summary>
    /// Runs one engine frame per count; the wait command uses 60 frames a second.
    /// </summary>
    public static void Frames(int Count)
    {
        for (var i = 0; i < Count; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Exactly one frame sees this touch. The touch list is emptied afterwards, so the next frame
    /// sees no touch unless another Touch follows.
    /// </summary>
    private static void Touch(Vector2 Position, TouchPhase Phase)
    {
        Input.SetTouches(new Touch { position = Position, phase = Phase });
        Engine.Frame();
        Input.SetTouches();
    }

    public static void Run(string Line)
    {
        // Blank lines and lines starting with # are skipped without being echoed.
        var Words = Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (Words.Length == 0 || Words[0].StartsWith("#"))
            return;
        Engine.Print("> " + Line.Trim());
        // Every word after the command becomes a number, 0 where it does not parse; reading past
        // the end of the array throws IndexOutOfRangeException.
        var Numbers = Words.Skip(1).Select(Word => { float Value; return float.TryParse(Word, out Value) ? Value : 0; }).ToArray();
        switch (Words[0])
        {
            case "press":
                GameObject Object;
                // Only elements that Visible accepts can be pressed; Visible makes the same tests
                // as CheckButtons.
                if (!Objects.TryGetValue(Words[1], out Object) || !Visible(Object))
                {
                    Engine.Print(Words[1] + " is not on the screen");
                    break;
                }
                // Presses the centre of the element's screen rectangle over two frames, Began then
                // Ended; CheckButtons acts on the Ended frame.
                var Rect = Object.guiTexture.GetScreenRect();
                var Centre = new Vector2(Rect.x + Rect.width / 2, Rect.y + Rect.height / 2);
                Touch(Centre, TouchPhase.Began);
                Touch(Centre, TouchPhase.Ended);
                break;
            case "swipe":
                var From = new Vector2(Numbers[0], Numbers[1]);
                var To = new Vector2(Numbers[2], Numbers[3]);
                Touch(From, TouchPhase.Began);
                // Sends N evenly spaced Moved frames, the last one at To: swipe 240 40 240 200 4
                // moves through y 80, 120, 160 and 200. With N 0, only Began and Ended are sent.
                for (var i = 1; i <= (int)Numbers[4]; i++)
                    Touch(Vector2.Lerp(From, To, i / Numbers[4]), TouchPhase.Moved);
                Touch(To, TouchPhase.Ended);
                break;
            case "hold":
                var At = new Vector2(Numbers[0], Numbers[1]);
                Touch(At, TouchPhase.Began);
                // Runs N frames in all, counting Began and Ended: hold 100 100 5 gives Began,
                // three Stationary frames and Ended. With N below 3, only the two ends are sent.
                for (var i = 2; i < (int)Numbers[2]; i++)
                    Touch(At, TouchPhase.Stationary);
                Touch(At, TouchPhase.Ended);
                break;
            case "wait":
                // Converts seconds to frames at 60 a second, rounded: wait 1.5 runs 90 frames.
                Frames(Mathf.RoundToInt(Numbers[0] * 60));
                break;
            case "send":
                // Calls the method on the camera's behaviours. The words after it are joined back
                // into one string, or null when there are none.
                Camera.SendMessage(Words[1], Words.Length > 2 ? string.Join(" ", Words.Skip(2)) : null);
                break;
            case "screen":
                PrintScreen();
                break;
            case "restart":
                // A new run in the same language.
                Start(Application.systemLanguage);
                break;
            default:
                Engine.Print("unknown command: " + Words[0]);
                break;
        }
    }

    /// <summary>
    /// Requires the object to be active along its parents and to have an enabled GUITexture; a
    /// GUIText alone never makes an element visible.
    /// </summary>
    private static bool Visible(GameObject Object)
    {
        return Object.activeInHierarchy && Object.guiTexture != null && Object.guiTexture.enabled;
    }

    // The shown groups, then each shown text as "Name: text" and each shown button as [Name].
    private static void PrintScreen()
    {
        var Z = Camera.transform.position.z;
        // Menus.GameMode 0 means the menus. Otherwise a camera beyond the goal line at z 47.6 is
        // taken as the keeper view.
        Engine.Print("View: " + (Menus.GameMode == 0 ? "menu" : Z > 48 ? "keeper, in the goal" : "shooter, behind the ball"));
        // Lists groups active in the hierarchy, minus those that are also buttons, which are
        // printed with the elements below.
        Engine.Print("Screen: " + string.Join(", ", Groups.Concat(SubGroups.Keys).Where(Name => !ButtonNames.Contains(Name) && Objects[Name].activeInHierarchy)));
        foreach (var Object in Objects.Values.Where(Visible))
        {
            // Takes text only from an enabled GUIText, with line breaks shown as " | ". Labels
            // without text are left out; buttons are always printed.
            var Text = Object.guiText.enabled && Object.guiText.text != null ? Object.guiText.text.Replace("\n", " | ") : string.Empty;
            if (ButtonNames.Contains(Object.name))
                Engine.Print("  [" + Object.name + "]" + (Text == string.Empty ? string.Empty : " " + Text));
            else if (Text != string.Empty)
                Engine.Print("  " + Object.name + ": " + Text);
        }
    }
}
