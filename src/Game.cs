/*
 * Runs a swipe-to-kick goal game and its menus from one component. Start loads the saved equipment
 * and opens the menu. SetupGame builds either the menu scene (mode 0) or a match, and Update turns
 * touches into kicks or glove moves every frame. A match is a chain of rounds: Switch resets the
 * ball and camera and sets the shooter or goalie role, Kick launches the ball and starts
 * DetectResult, and DetectResult scores the round and after a second hands off through Switching
 * to the next Switch, until GameOver. Update, the coroutines and the message handlers such as
 * ReceiveKickOpp and ReceiveGlovePosition all share Kicked, IsGoalie, ResultIsIn, CurrentRound and
 * GloveTargetPosition, and each round is logged through Menus.AppendMatchAction in the layout
 * SimMatch splits apart to replay an opponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using UnityEngine;

using Random = UnityEngine.Random;


using UnityScript.Lang;

/// <summary>
/// Many coroutines here are started and stopped by their method name as a string, for example
/// "CameraTrack", "ShotTimer" and "SimGoalie". Renaming one of these methods breaks the matching
/// StartCoroutine and StopCoroutine calls without any compile error.
/// </summary>
[System.Serializable]
public class Game : MonoBehaviour
{
    
    #region Fields
    /// <summary>
    /// Static, so every Game shares one value. Start fills it from the Menus component on this same
    /// GameObject, and most methods call through it, so nothing here works before Start has run.
    /// </summary>
    [System.NonSerialized]
    public static Menus Menu;
    /// <summary>
    /// Supplies the equipment tables, team names and the season and playoff state. Start also fills
    /// it, from a component on this GameObject.
    /// </summary>
    [System.NonSerialized]
    public static Sports Sport;
    
    public GameObject Ball;
    /// <summary>
    /// Glove is the one that gets steered. Each frame Glove2 is placed on the other side of the
    /// same target and copies Glove's rotation, and Switch also copies Glove's scale to it.
    /// </summary>
    public GameObject Glove;
    public GameObject Glove2;
    /// <summary>
    /// Moved under the ball on every match frame. Its alpha is written to the shared material, so
    /// every renderer using that material fades with it.
    /// </summary>
    public Transform Shadow;
    public Transform ShadowGlove;
    public GameObject Field1;
    public GameObject Field2;
    public GameObject FlareObject;

    /// <summary>
    /// These material assets are retextured at runtime. Switch and SetupGame swap their mainTexture
    /// between your equipment and the opponent's, so every renderer sharing them changes too.
    /// </summary>
    public Material  BallMat;
    public Material  BallColMat;
    public Material  GloveMat;
    public Material  GloveColMat;
    public Material  YourTrailMat;
    public Material  OppTrailMat;
    public Material  FieldNorm;
    public Material  FieldHQ;
    /// <summary>
    /// BallTextures and GloveTextures are indexed by item number, while the colour and trail arrays
    /// are indexed by tier. Every tier in use must therefore exist in BallColorTextures,
    /// GloveColorTextures and TrailTextures.
    /// </summary>
    public Texture[] BallTextures;
    public Texture[] BallColorTextures;
    public Texture[] GloveTextures;
    public Texture[] GloveColorTextures;
    public Texture[] TrailTextures;
    public Texture DiamondBall;

    /// <summary>
    /// Start loads these from Resources with Settings.Suffix. DetectResult puts HUDO on a round's
    /// slot for a goal and HUDX for a miss or a save.
    /// </summary>
    private Texture HUDX;
    private Texture HUDO;
    
    /// <summary>
    /// Kept per side so Switch can put the shooter's ball and the goalie's glove on the shared
    /// materials without reloading anything.
    /// </summary>
    private Texture BallTextureYou;
    private Texture BallColorYou;
    private Texture BallTextureOpp;
    private Texture BallColorOpp;
    
    private Texture GloveTextureYou;
    private Texture GloveColorYou;
    private Texture GloveTextureOpp;
    private Texture GloveColorOpp;

    public GameObject Popup;
    public GUITexture PopupExit;
    
    /// <summary>
    /// Ten round markers. SetupGame gives indices 0–4 to one side and 5–9 to the other, each in
    /// reverse order, depending on who keeps goal first.
    /// </summary>
    public GUITexture[] HUDResult;
    public GUITexture[] Drawers;
    public GUITexture DrawerTickerLeft;
    public GUITexture DrawerTickerRight;
    /// <summary>
    /// Start copies these from the starting pixelInset.x of Drawers[1] and Drawers[0].
    /// ExecuteDrawers clamps every drawer between them, which makes the larger x the open position.
    /// </summary>
    private int DrawerClosed;
    private int DrawerOpen;
    
    public GUIText StorePrizeTimer;
    
    public GUIText PlayoffsRound;
    public GUIText PlayoffsPrizeAmount;
    
    public GUIText AchievementsAllTrophies;
    public GUIText AchievementsAllProgress;
    public GUITexture AchievementsArrowLeft;
    public GUITexture AchievementsArrowRight;
    public GUIText[] AchievementsDescriptions;
    public GUIText[] AchievementsTitles;
    public GUITexture[] AchievementsCoins;
    public GUIText[] AchievmentsPayouts;
    public GUIText[] AchievementsProgresses;
    public GUITexture[] AchievementsTrophies;
    /// <summary>
    /// Start loads eighteen textures into this array. An achievement's TrophyImage indexes it, so
    /// TrophyImage must be below 18.
    /// </summary>
    private Texture2D[] Trophies;
    /// <summary>
    /// Zero-based page of three achievements. The arrow buttons clamp it to the last page.
    /// </summary>
    private int AchievementsPage;
    
    public GUIText EquipmentName;
    public GUITexture EquipmentSelect;
    public GUIText[] EquipmentStatNames;
    public GUIText[] EquipmentStatValues;
    public GUIText[] EquipmentStatUpgradeValues;
    public GUITexture[] EquipmentUpgradeArrows;
    public GUITexture[] EquipmentFills;
    public GUITexture[] EquipmentUpgrades;
    public GUIText[] EquipmentUpgradeValues;
    public GUITexture[] EquipmentUpgradeOverlays;
    public GUITexture[] EquipmentUpgradeCoins;
    public GUIText[] EquipmentUpgradeCosts;
    public GUITexture[] EquipmentUpgradeDarks;
    public GUITexture[] EquipmentUpgradeFills;
    public GUIText EquipmentSelectText;
    public GUITexture EquipmentUnlockCoin;
    public GUIText EquipmentUnlockCost;
    public GUITexture[] EquipmentButtons;
    
    public GUITexture GameOverVideoMenu;
    public GUIText GameOverVideoValue;
    /// <summary>
    /// The text's starting colour, saved in Start. Update lerps from it toward white every frame,
    /// so the colour never drifts.
    /// </summary>
    private Color GameOverVideoCurrencyColor;
    /// <summary>
    /// A phase that Update advances by 4 per second. Its sine drives the pulse of the video offer
    /// and the alpha of the more-games badge.
    /// </summary>
    private float GameOverVideoFlash;
    /// <summary>
    /// Coin amount offered for a rewarded video. GameOver sets it and CompletedRewardedVideo pays
    /// it.
    /// </summary>
    private int GameOverVideoCoins;
    
    public GUITexture MainMoreBadge;
    
    public GUITexture SeasonROppImage;
    public GUIText SeasonRWeek;
    public GUIText SeasonRPrizeAmount;
    public GUIText SeasonROppRecord;
    public GUIText[] SeasonRStandingsDivisions;
    public GUIText[] SeasonRStandingsTeams;
    public GUIText[] SeasonRStandingsRecords;
    
    public GUIText TickerCurrency;
    public GUIText TickerLevel;
    public GUITexture TickerLevelFill;
    public GUIText TickerFriends;
    public GUIText TickerPopularity;
    
    public GUIText PlayBoxBody;

    public GUIText ScoreFontLeft;
    public GUIText ScoreFontRight;
    public GUIText NameFontLeft;
    public GUIText NameFontRight;
    /// <summary>
    /// Point at the left or the right score text depending on whether you keep goal first. Scoring
    /// code therefore never needs to know the side.
    /// </summary>
    private GUIText ScoreFontYou;
    private GUIText ScoreFontOpp;

    public AudioSource KickSource;
    public AudioSource CrowdSource;
    public AudioSource MusicSource;

    private Shader LitShader;
    private Shader TransparentShader;
    
    public AudioClip[] FireworksSounds;
    public  AudioClip[] KickSounds;
    public AudioClip CrowdCheer;
    public AudioClip CrowdBoo;
    public AudioClip FireLight;
    public AudioClip Swish;
    public AudioClip Gong;

    public ParticleEmitter[] Fireworks;
    public ParticleAnimator[] FireworksAnimator;

    public Cloth Net;

    [System.NonSerialized]
    public static string Language;
    #endregion

    // ::::::::::::: SINGLE PLAYER VARS
    private bool Kicked = false;
    /// <summary>
    /// Touch position from the previous frame, used to measure how far the finger moved in one
    /// frame.
    /// </summary>
    private Vector2 LastTouchPosition;
    /// <summary>
    /// The last three swipe velocities, oldest in Last2. Only Last3 and Last4 are averaged into a
    /// kick.
    /// </summary>
    private Vector2 SwipeDistanceLast2;
    private Vector2 SwipeDistanceLast3;
    private Vector2 SwipeDistanceLast4;
    /// <summary>
    /// Phases of the slow orbit the camera makes in the menu.
    /// </summary>
    private Vector2 CycleValue;
    
    /// <summary>
    /// Record whether the menu ball and glove are shown. SlideBall and SlideGlove use them to
    /// ignore a request for the state already in place.
    /// </summary>
    private bool BallIsIn = false;
    private bool GloveIsIn = false;
    
    private bool IsPopup = false;
    
    private bool IsGoalie = false;
    private bool IsGameOver  = false;
    private bool IsSingle = false;
    /// <summary>
    /// Z of the goal line. A ball past it, inside the posts and below the bar, is a goal, and the
    /// gloves are placed 0.425 in front of it.
    /// </summary>
    private float GoalPlaneZ = 47.6f;
    
    private bool IsOTQuit = false;
    /// <summary>
    /// Blocks swipe kicks while Switch fades between rounds. It is cleared half a second after the
    /// new round has been set up.
    /// </summary>
    private bool PreventKick = false;
    
    private int YourScore = 0;
    private int OppScore = 0;
    private bool IsHalfWay = false;
    
    /// <summary>
    /// Where the current touch began, or zero when there is no touch. Its height on the screen
    /// decides how much extra lift a kick gets.
    /// </summary>
    private Vector2 TouchStart = Vector2.zero;
    /// <summary>
    /// The last touch x seen in the top three quarters of the screen. Its distance from the screen
    /// centre sets the kick's curve.
    /// </summary>
    private float ImpactPoint;
    
    private bool IsPaused = false;
    private int RandomSeed;

    private string YourName;
    private string OppName;
    
    private int ConsecutiveMakesYou = 0;
    private int ConsecutiveMakesOpp = 0;
    /// <summary>
    /// Count only your own kicks. GameOver turns them into the accuracy bonus.
    /// </summary>
    private int Makes = 0;
    private int Misses = 0;

    [System.NonSerialized]
    public static bool NetImpactHappened = false;

    /// <summary>
    /// Ball power and curve come from your ball's stats in SetEquipment and scale your swipe kicks.
    /// The two glove sizes set glove scale for each role.
    /// </summary>
    private float YourBallPower = 0;
    private float YourBallCurve = 0;
    private float OppBallCurve = 0;
    private float YourGloveSize = 0;
    private float OppGloveSize = 1;
    /// <summary>
    /// Skill of the computer or fallback opponent. It speeds up the AI keeper, shrinks the keeper's
    /// aiming error and shapes the shots from SimKickOpp.
    /// </summary>
    private float OppDifficulty = 1;
    /// <summary>
    /// Camera x that the goalie view slides toward, taken from the touch's offset from screen
    /// centre. It is reset to zero at the start of each round.
    /// </summary>
    private float GoalieSlide;
    
    /// <summary>
    /// Sway of the goalie-view camera. Once the ball is kicked both values are clamped to at least
    /// 2, so the starting amplitude of 0.5 jumps to 2 while the speed of 4 eases down to 2.
    /// </summary>
    private float CameraSwaySpeed = 4;
    private float CameraSwayAmp = 0.5f;
    private Vector2 CameraSway;
    private Vector2 ShooterCameraSway;
    private float ShooterCameraSwayAmp = 0;
    private float ShooterCameraSwaySpeed = 0;
    private float ShooterCameraSwayKickPower = 0;

    #region Internal Properties
    /// <summary>
    /// Set by ReceiveSwitch. In online matches Switching waits for it before starting the next
    /// round, then clears it.
    /// </summary>
    private bool OppSwitchTrigger = false;
    
    /// <summary>
    /// Point on the goal plane that both gloves ease toward. The touch raycast, SimGoalie and
    /// ReceiveGlovePosition write it, and each of them clamps it to the goal mouth.
    /// </summary>
    private Vector2 GloveTargetPosition = Vector2.zero;
    
    /// <summary>
    /// Five round markers per side, taken from HUDResult in SetupGame. The slot for a round is
    /// (CurrentRound - 1) / 2.
    /// </summary>
    private GUITexture[] HUDResultYou;
    private GUITexture[] HUDResultOpp;
    
    [System.NonSerialized]
    public static bool HitGlove = false;
    
    private float StartTime = 0;
    /// <summary>
    /// True from the start of a touch until the touch ends or the round changes. A kick can only
    /// happen while it is set.
    /// </summary>
    private bool StartedSwipe = false;
    
    /// <summary>
    /// Glove position in the previous frame. The difference gives a smoothed velocity that tilts
    /// the gloves.
    /// </summary>
    private Vector2 GlovesLastFrame;
    private Vector2 GloveSmoothDelta;
    
    /// <summary>
    /// Round counter, raised at the start of each Switch. Roles alternate every round, and from
    /// round 11 on the game can end after every second round.
    /// </summary>
    private int CurrentRound = 0;
    
    private bool CantKick = true;
    
    private float TimeSince = 0;
    #endregion
    
    #region Equipment Properties
    public AudioClip CoinSound;

    private AudioSource CoinAudio;
    
    /// <summary>
    /// 0 selects the ball and 1 the glove on the equipment screen.
    /// </summary>
    private int EquipmentKind;
    /// <summary>
    /// Item and tier currently shown for each equipment kind. They start from the saved choice and
    /// change while browsing, and ShowEquipment saves them only when the shown item is unlocked.
    /// </summary>
    private int[] EquipmentVisible;
    private int[] TierVisible;
    /// <summary>
    /// -1 when no upgrade is being previewed. The first tap on an upgrade previews it, and a second
    /// tap on the same one buys it.
    /// </summary>
    private int EquipmentUpgradeHighlighted = -1;
    #endregion

    #region Season Properties

    /// <summary>
    /// Set once DetectResult has decided the round. SendGlovePosition and SimMatch use it to tell
    /// the after-result phase from the flight.
    /// </summary>
    private bool ResultIsIn = false;

    /// <summary>
    /// Chosen on the Play screen. When both are false the match is an exhibition.
    /// </summary>
    private bool IsSeason = false;
    private bool IsPlayoffs = false;
    
    /// <summary>
    /// Taken from the opponent's match prefix. GameOver compares it with your own popularity for
    /// the popularity bonus.
    /// </summary>
    private int OpponentPopularity;

    /// <summary>
    /// Read when the menu reopens after a match, to choose between the rating prompt and an ad.
    /// </summary>
    private bool WonLastGame;
    
    /// <summary>
    /// Index of the first division shown in the standings. SeasonVisibleDivisions is 1 when
    /// divisions have more than four teams, otherwise 2.
    /// </summary>
    private int SeasonStandingsPage = 0;
    private int SeasonVisibleDivisions;

    /// <summary>
    /// Time the current round started. Your kick log records the seconds since then, and SimMatch
    /// waits that long before replaying the kick.
    /// </summary>
    private float LastFire = 0;

    /// <summary>
    /// Suffix of the save key recording that the more-games screen was seen. A different value
    /// makes a different key, so the badge shows again.
    /// </summary>
    private int SeenMoreApps = 1;
    #endregion

    #region Methods
    /// <summary>
    /// Sets up everything the menus need and opens the first scene. It must run before any other
    /// method here, because they all use Menu, Sport and the arrays it creates.
    /// </summary>
    public virtual void Start()
    {
        #region Properties
        Menu = GetComponent<Menus>();
        Sport = GetComponent<Sports>();
        
        HUDX = (Texture)Resources.Load("ScoreResultX" + Settings.Suffix);
        HUDO = (Texture)Resources.Load("ScoreResultO" + Settings.Suffix);

        LitShader = Shader.Find("Mobile/BRDFLit (Supports Backlight, Shadowgun style Light Probes)");
        TransparentShader = Shader.Find("Mobile/Transparent/Vertex Color Simple");

        // SetupGame fills these once the starting role is known. Until then every slot is null.
        HUDResultYou = new GUITexture[5];
        HUDResultOpp = new GUITexture[5];

        GameOverVideoCurrencyColor = GameOverVideoValue.material.color;

        // Drawer 0's starting x is taken as the open position and drawer 1's as the closed one, so
        // the scene must place the two drawers that way.
        DrawerOpen = (int)Drawers[ 0].pixelInset.x;
        DrawerClosed = (int)Drawers[ 1].pixelInset.x;

        // Wraps the mode description at 34 characters per line.
        PlayBoxBody.text = Menu.BreakText(Loc.L("ModesDescription"), 34);
        
        ShowPlay();
        #endregion
        #region Equipment Code
        CoinAudio = gameObject.AddComponent<AudioSource>();
        CoinAudio.clip = CoinSound;
        CoinAudio.volume = 0.4f;

        // Trophy textures are loaded by index 0–17, each with the resolution suffix.
        Trophies = new Texture2D[18];
        for(var i = 0 ; i < Trophies.Length ; i++)
            Trophies[i] = (Texture2D)Resources.Load("Achievements" + i + Settings.Suffix);
        
        EquipmentVisible = new int[Sport.Equipment.Length];
        TierVisible = new int[Sport.Equipment.Length];

        // Restores each equipment kind from save and applies it. This also sets ball power, curve
        // and glove size before any match starts.
        for(var i = 0 ; i < Sport.Equipment.Length ; i++)
        {
            EquipmentVisible[i] = Saver.GetInt("CurrentEquipment" + i);
            TierVisible[i] = Saver.GetInt("CurrentTier" + i);
            SetEquipment(i, EquipmentVisible[i], TierVisible[i]);
        }
        #endregion
        #region Season Code
        // Team images are loaded from Resources by team name. ShowSeason later reuses them for the
        // opponent's portrait.
        for(var i = 0 ; i < Sport.teamNames.Length ; i++)
            Menu.Get("SeasonNTeamImage" + i).guiTexture.texture = (Texture)Resources.Load("Season" + Sport.teamNames[i] + Settings.Suffix);
        
        // With more than four teams per division, only one division fits on a standings page.
        if(Sport.kSsnTeamsPerDiv > 4)
            SeasonVisibleDivisions = 1;
        else
            SeasonVisibleDivisions = 2;
        
        SeasonShowYourDivision();
        #endregion

        // Development builds reset the coins to 8000 on every launch.
        if(Debug.isDebugBuild)
            Saver.Set("Currency", 8000);
        
        // A change of zero only refreshes the ticker texts from the saved values.
        AddCurrency(0);
        AddXP(0);
        AddFriends(Saver.GetInt("friends"));
        
        // Hides the badge when ShowGames has already set the current SeenMoreApps key.
        if(Saver.GetBoolean("SeenMoreApps" + SeenMoreApps))
        {
            MainMoreBadge.gameObject.SetActive(false);
            MainMoreBadge.enabled = false;
        }
        
        // On first launch the flag is saved before anything else and Rs are stocked. Where the
        // device language is supported, mode -9 is loaded: negative means single player, and 9
        // starts the tutorial.
        if(Saver.GetBoolean("LaunchedBefore") == false)
        {
            Saver.Set("LaunchedBefore", true);
            Saver.Save();
            
            Sport.StockRs();
            
            if(Settings.SupportedLanguage)
                StartCoroutine(Menu.LoadGame(-9));
            else
                StartCoroutine(Menu.LoadGame(0));
        }
        else
            StartCoroutine(Menu.LoadGame(0));
    }

    /// <summary>
    /// Runs every frame in both the menu and a match. It always checks buttons and pulses the
    /// badges, then either orbits the menu camera or, in a match, handles touches for the current
    /// role, moves the gloves and places both shadows.
    /// </summary>
    public virtual void Update()
    {
        Menu.CheckButtons();

        // Pulse value: |sin| × 0.5 + 0.3 keeps the grey between 0.3 and 0.8, and a phase of π/2
        // gives 0.8.
        GameOverVideoFlash += Time.deltaTime * 4;
        
        var Flash = Mathf.Abs(Mathf.Sin(GameOverVideoFlash) * 0.5f) + 0.3f;
        GameOverVideoMenu.color = new Color(Flash, Flash, Flash, 0.5f);
        GameOverVideoValue.material.color = Color.Lerp(GameOverVideoCurrencyColor, Color.white, Flash * 0.5f);
        
        var Col = MainMoreBadge.color;
        Col.a = Mathf.Abs(Mathf.Sin(GameOverVideoFlash) * 0.5f);
        MainMoreBadge.color = Col;

        // GameMode 0 is the menu scene.
        if(Menus.GameMode == 0)
        {
            #region Camera Movement For Main Menu
            CycleValue.x += 0.12f * Time.deltaTime;
            CycleValue.y += 0.08f * Time.deltaTime;
            
            // Orbits around x 8 ± 20 and z 5 ± 30 at height 10, always looking at a point 7 units
            // short of the goal line.
            transform.position = new Vector3(-Mathf.Sin(CycleValue.x) * 20 + 8, 10, Mathf.Sin(CycleValue.y)  * 30 + 5);
            transform.LookAt(new Vector3(0, 0, GoalPlaneZ - 7));
            #endregion
        }
        else
        {
            #region Variables
            if(IsGoalie == false)
            {
                // Turns touch height into extra lift. The start's share of the screen height is
                // clamped to 0–0.5, set to zero below 0.3, then negated. A touch starting at 40 %
                // height gives -0.4, which adds 1.2 to the kick's upward speed.
                var TouchMul = Mathf.Clamp(TouchStart.y / Screen.height, 0, 0.5f);
                if(TouchMul < 0.3f )
                    TouchMul = 0;
                
                TouchMul = -TouchMul;
                #endregion
                #region Player as Shooter
                if(Input.touchCount > 0 && IsPaused == false)
                {
                    var ThisTouch = Input.GetTouch(0);
                    var TouchPosition = ThisTouch.position;
                    
                    // Touches in the bottom quarter do not move the aim, so the curve keeps the
                    // last point seen higher up.
                    if(TouchPosition.y > Screen.height / 4)
                    {
                        ImpactPoint = TouchPosition.x;
                    }
                    
                    // A new touch starts a swipe and resets the timing base.
                    if(ThisTouch.phase == TouchPhase.Began)
                    {
                        StartedSwipe = true;
                        TouchStart = TouchPosition;
                        LastTouchPosition = TouchStart;
                        TimeSince = Time.time;
                    }
                    else
                    {
                        // Turns per-frame movement into speed, normalised to 163 dpi. At 163 dpi
                        // and 60 fps, moving 12 px in one frame gives 12 × 60 / 36 = 20.
                        var SwipeDistanceNew = (TouchPosition - LastTouchPosition) / Time.smoothDeltaTime / 36 / (Settings.DPI / 163f);
                        SwipeDistanceLast2 = SwipeDistanceLast3;
                        SwipeDistanceLast3 = SwipeDistanceLast4;
                        SwipeDistanceLast4 = SwipeDistanceNew;
                        // Averaging only the two newest samples smooths out a single jittery
                        // frame.
                        var SwipeDistance = (SwipeDistanceLast4 + SwipeDistanceLast3) / 2;
                        
                        var kickVector = new Vector3();
                        // Builds the kick velocity. Sideways is 0.42 of swipe x, within ±80. Lift
                        // is 0.135 of swipe y, within 7–30, plus the touch-height bonus, minus 2.
                        // Forward is half of swipe y scaled by ball power, within 30–75.
                        // Everything is then scaled by 0.4. A swipe of (10, 100) with power 0.5
                        // and TouchMul -0.4 gives (4.2, 12.7, 58.3), which becomes (1.68, 5.08,
                        // 23.3).
                        kickVector.x = Mathf.Clamp(SwipeDistance.x * 0.42f, -80, 80);
                        
                        kickVector.y = Mathf.Clamp(SwipeDistance.y * 0.135f, 7, 30) - TouchMul * 3 - 2;
                        kickVector.z = Mathf.Clamp(SwipeDistance.y * 0.5f * (YourBallPower / 3 + 1), 30, 75);
                        
                        kickVector *= 0.4f;
                        
                        // A kick fires at most once per swipe. The swipe must already be 140 px
                        // long at 163 dpi and have two velocity samples, and the ball must be
                        // neither kicked already nor blocked by a round change.
                        if(StartedSwipe == true)
                            if((LastTouchPosition - TouchStart).magnitude > 140 * (Settings.DPI / 163f))
                                if(SwipeDistanceLast3.sqrMagnitude > 0)
                                    if(Kicked == false && PreventKick == false)
                                    {
                                        // Curve is the aim point's offset from the screen centre
                                        // in 163-dpi pixels, clamped to ±75, then multiplied by
                                        // forward speed and by (ball curve + 1). Aiming 50 px left
                                        // of centre with z 23.3 and curve 0.5 gives 50 × 23.3 ×
                                        // 1.5 ≈ 1750.
                                        var Curve = Mathf.Clamp((Screen.width / 2 - ImpactPoint) / (Settings.DPI / 163f), -75, 75);
                                        Curve *= kickVector.z * (YourBallCurve + 1);
                                        
                                        Kick(kickVector, TouchMul, Curve, true);
                                    }
                        
                        LastTouchPosition = TouchPosition;
                        TimeSince = Time.time;
                    }
                }
                else
                {
                    // With no touch, all swipe state is cleared so the next touch starts fresh.
                    StartedSwipe = false;
                    TouchStart = Vector2.zero;
                    
                    LastTouchPosition = Vector2.zero;

                    SwipeDistanceLast2 = Vector2.zero;
                    SwipeDistanceLast3 = Vector2.zero;
                    SwipeDistanceLast4 = Vector2.zero;
                }
            }
            #endregion
            #region Camera Movement as Goalie
            if(IsGoalie == true)
            {
                if(Kicked == true)
                {
                    CameraSwayAmp = Mathf.Clamp(CameraSwayAmp - Time.deltaTime * 5, 2, 999);
                    CameraSwaySpeed = Mathf.Clamp(CameraSwaySpeed - Time.deltaTime * 4, 2, 999);
                }

                CameraSway.x += 1.2f * Time.deltaTime * CameraSwaySpeed;
                CameraSway.y += 0.85f * Time.deltaTime * CameraSwaySpeed;
                // Pitch and yaw wobble on the sine and cosine of the same phase, around a yaw of
                // 180 that faces the field.
                transform.eulerAngles = new Vector3(Mathf.Sin(CameraSway.x) * CameraSwayAmp, 180 + Mathf.Cos(CameraSway.x) * CameraSwayAmp, 0);
                #endregion
                #region Player as Goalie
                if(Input.touchCount > 0 && IsPaused == false)
                {
                    // The goalie aims with a ray cast from Input.mousePosition against layer 16
                    // only, out to 300 units.
                    var RaycastHit = new RaycastHit();
                    var Clicked = Camera.main.ScreenPointToRay(Input.mousePosition);
                    Physics.Raycast(Clicked, out RaycastHit, 300, 1 << 16);
                    
                    // Slide amount is the touch's horizontal offset from centre in hundreds of
                    // 163-dpi pixels, clamped to ±2.7. A touch 135 px left of centre gives 1.35.
                    GoalieSlide = (Screen.width / 2 - Input.GetTouch(0).position.x) / (Settings.DPI / 163f) / 100;
                    GoalieSlide = Mathf.Clamp(GoalieSlide, -2.7f, 2.7f);
                    
                    GloveTargetPosition.x = Mathf.Clamp(RaycastHit.point.x * 1.05f, -3.72f, 3.72f);
                    // The lowest allowed height rises with glove size: -0.87 plus 1.3 times the
                    // glove's y scale, so a scale of 0.3 cannot go below -0.48. SimGoalie and
                    // ReceiveGlovePosition use the same bound and must stay in step with it.
                    GloveTargetPosition.y = Mathf.Clamp(RaycastHit.point.y * 1.2f + 0.1f, -0.87f + Glove.transform.localScale.y + (0.3f * Glove.transform.localScale.y), 1);
                }
                #endregion
            }

            // Gloves follow their target at rate 10, except the AI keeper facing you. It moves at
            // 3 while waiting and at 10 + 5 × difficulty after the kick, which is 15 at difficulty
            // 1.
            var SpeedGlove = 10f;

            #region Moving Gloves
            if(IsGoalie == true)
            {
                // The goalie camera eases toward the slide amount at rate 20.
                var TransV = transform.position;
                TransV.x = Mathf.Lerp(transform.position.x, GoalieSlide, 20 * Time.deltaTime);
                transform.position = TransV;
            }
            
            if(IsGoalie == false && IsSingle == true)
                SpeedGlove = Kicked ? ((OppDifficulty * 5) + 10) : 3;
            
            var TV = Glove.transform.position;
            // The two gloves sit 1.1 glove widths on either side of the target.
            TV.x = Mathf.Lerp(Glove.transform.position.x, GloveTargetPosition.x + Glove.transform.localScale.x * 1.1f, Time.deltaTime * SpeedGlove);
            Glove.transform.position = TV;
            
            var TV2 = Glove.transform.position;
            TV2.y = Mathf.Lerp(Glove.transform.position.y, GloveTargetPosition.y, Time.deltaTime * SpeedGlove);
            Glove.transform.position = TV2;
            
            var TV3 = Glove2.transform.position;
            TV3.x = Mathf.Lerp(Glove2.transform.position.x, GloveTargetPosition.x - Glove.transform.localScale.x * 1.1f, Time.deltaTime * SpeedGlove);
            Glove2.transform.position = TV3;
            
            var TV4 = Glove2.transform.position;
            TV4.y = Mathf.Lerp(Glove2.transform.position.y, GloveTargetPosition.y, Time.deltaTime * SpeedGlove);
            Glove2.transform.position = TV4;
            
            // Glove speed per second is scaled by 10 sideways and 4 upward, smoothed at rate 15
            // and capped at ±70. The results are used as tilt angles.
            GloveSmoothDelta.x = Mathf.Lerp(GloveSmoothDelta.x, (Glove.transform.position.x - GlovesLastFrame.x) / Time.deltaTime * 10, 15 * Time.deltaTime);
            GloveSmoothDelta.x = Mathf.Clamp(GloveSmoothDelta.x, -70, 70);
            
            GloveSmoothDelta.y = Mathf.Lerp(GloveSmoothDelta.y, (Glove.transform.position.y - GlovesLastFrame.y) / Time.deltaTime * 4, 15 * Time.deltaTime);
            GloveSmoothDelta.y = Mathf.Clamp(GloveSmoothDelta.y, -70, 70);
            
            // The base rotation is set every frame before tilting, so the tilt never builds up
            // over frames.
            Glove.transform.eulerAngles = new Vector3(270, 180, 0);
            Glove.transform.Rotate(new Vector3(-GloveSmoothDelta.y, -GloveSmoothDelta.x, 0));
            Glove2.transform.rotation = Glove.transform.rotation;
            
            GlovesLastFrame = Glove.transform.position;
            #endregion
            #region Ball Shadow
            // The ball shadow grows with the ball's height, shifts left by half that height and
            // fades. Its alpha is 0.5 at height 0.69 and reaches 0 at height 2.69.
            var ScaleV = Ball.transform.position.y * 5 + 26;
            Shadow.transform.position = new Vector3(Ball.transform.position.x - 0.18f - Ball.transform.position.y / 2 - 0.29f, -0.8577317f, Ball.transform.position.z - 0.03f);
            Shadow.transform.localScale = new Vector3(ScaleV * 1.2f, ScaleV, ScaleV);
            var color = Shadow.renderer.sharedMaterial.color;
            color.a = 0.5f - (Ball.transform.position.y - 0.69f) / 4;
            Shadow.renderer.sharedMaterial.color = color;
            #endregion
            #region Glove Shadow
            // The shadow follows whichever glove is on the field: the opponent's when you shoot,
            // yours when you keep goal.
            float GloveSizeMul;

            if(IsGoalie == false)
                GloveSizeMul = (OppGloveSize / 2) + 0.5f;
            else
                GloveSizeMul = (YourGloveSize / 2) + 0.5f;
            
            var ScaleV2 = Glove.transform.position.y * 5 + (26 * GloveSizeMul);
            // The glove shadow is 2.4 times as wide as it is deep. It is centred between the
            // gloves and shifted left by an eighth of their height.
            ShadowGlove.transform.position = new Vector3((Glove.transform.position.x + Glove2.transform.position.x) / 2 - Glove.transform.position.y / 8, -0.8577317f, Glove.transform.position.z - 0.03f);
            ShadowGlove.transform.localScale = new Vector3(ScaleV2 * 2.4f, ScaleV2, ScaleV2);
            var color2 = ShadowGlove.renderer.sharedMaterial.color;
            color2.a = 0.18f - (Glove.transform.position.y - 0.69f) / 4;
            ShadowGlove.renderer.sharedMaterial.color = color2;
            #endregion
        }
    }

    /// <summary>
    /// AI keeper used when you shoot in single player. Before the kick it wanders around the
    /// camera's x, with a random offset that changes every 0.3 to 1.5 - difficulty / 2 seconds.
    /// After the kick it chases the ball plus an error that shrinks at rate 3 × difficulty + 0.33.
    /// At difficulty 1 the error starts within ±1.5 and shrinks at rate 3.33. It runs until Switch
    /// stops it.
    /// </summary>
    public virtual IEnumerator SimGoalie()
    {
        var Counter = 0f;
        var TimeToWait = Random.Range(0.3f, 1.5f - OppDifficulty / 2);
        var XOff = 0f;
        var YOff = 0f;
        var Miss = new Vector2();
        var MissFactor = (4 - OppDifficulty) / 2;
        
        while(true)
        {
            Counter += Time.deltaTime;
            
            if(Kicked == false)
            {
                if(Counter > TimeToWait)
                {
                    Counter = 0;
                    XOff = Random.Range(-2.0f, 2.0f);
                    YOff = Random.Range(-0.42f, 0.85f);
                    TimeToWait = Random.Range(0.3f, 1.5f - OppDifficulty / 2);
                }
                
                GloveTargetPosition.x = Mathf.Clamp(transform.position.x, -1.3f, 1.3f) + XOff;
                GloveTargetPosition.y = YOff;
                
                // The error is re-rolled every frame while waiting, so the error in play is the
                // one drawn on the last frame before the kick.
                Miss = new Vector2(Random.Range(-MissFactor, MissFactor), Random.Range(-MissFactor, MissFactor));
            }
            else
            {
                Miss = Vector2.Lerp(Miss, Vector2.zero, Time.deltaTime * (OppDifficulty * 3 + 0.33f));
                
                GloveTargetPosition = new Vector2(Ball.rigidbody.position.x + Miss.x, Ball.rigidbody.position.y + Miss.y);
            }
            
            // Uses the same goal-mouth bounds as the touch input.
            GloveTargetPosition.x = Mathf.Clamp(GloveTargetPosition.x, -3.72f, 3.72f);
            GloveTargetPosition.y = Mathf.Clamp(GloveTargetPosition.y, -0.87f + Glove.transform.localScale.y + (0.3f * Glove.transform.localScale.y), 1);
            
            yield return null;
        }
    }

    /// <summary>
    /// Computer shooter: waits 1.4 to 2.7 seconds after the round starts, then takes exactly one
    /// shot.
    /// </summary>
    public virtual IEnumerator SimShooter()
    {
        yield return new WaitForSeconds(Random.Range(1.4f, 2.7f));
        
        SimKickOpp();
    }

    /// <summary>
    /// Stops ball tracking and points the camera at the centre of the goal line, with a fixed pitch
    /// of 20.41 degrees.
    /// </summary>
    public virtual void ResetCamera()
    {
        StopCoroutine("CameraTrack");
        transform.rotation = Quaternion.Euler(20.41f, Mathf.Atan2(-transform.position.x, -transform.position.z + GoalPlaneZ) * Mathf.Rad2Deg, 0);
    }

    /// <summary>
    /// Follows your kick. The camera turns toward the ball, with the ball's x clamped to ±35 and
    /// its height exaggerated by 1.6, and drifts forward at 7 units per second, slowing by 4 per
    /// second once the ball passes z 30. It runs until Switch or ResetCamera stops it.
    /// </summary>
    public virtual IEnumerator CameraTrack()
    {
        var MoveSpeed = 7f;
        
        var TargetRotation = new Quaternion();
        
        while(true)
        {
            TargetRotation = Quaternion.LookRotation(new Vector3(Mathf.Clamp(Ball.transform.position.x, -35, 35), Mathf.Clamp(Ball.transform.position.y * 1.6f, 0, 100), Ball.transform.position.z) - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation, 0.8f * Time.deltaTime);
            
            if(Ball.transform.position.z > 30)
                MoveSpeed = Mathf.Clamp(MoveSpeed - 4 * Time.deltaTime, 0, 999);
            
            var TV = transform.position;
            TV.z = transform.position.z + MoveSpeed * Time.deltaTime;
            transform.position = TV;
            
            yield return null;
        }
    }

    /// <summary>
    /// Puts the ball at rest on its spot and clears Kicked. When you are the shooter, the camera is
    /// re-aimed too.
    /// </summary>
    public virtual void SpawnBall(bool IsYou)
    {
        var Angle = Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg;
        var X = transform.position.x + 1.5f * Mathf.Sin(Angle * Mathf.Deg2Rad);
        var Y = -0.675f;
        var Z = transform.position.z + 1.5f * Mathf.Cos(Angle * Mathf.Deg2Rad);
        var Position = new Vector3(X, Y, Z);
        
        // The ball always rests at x 0, z 39.166, about 8.4 units short of the goal line.
        Position.x = 0;
        Position.z = 39.166f;
        
        Kicked = false;
        
        if(IsYou == true)
            ResetCamera();
        
        Ball.transform.position = Position;
        Ball.transform.eulerAngles = new Vector3(0, 0, 0);

        Ball.rigidbody.velocity = new Vector3(0, 0, 0);
        Ball.rigidbody.angularVelocity = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Launches the ball for either side. Your kicks arrive in camera space and are turned by the
    /// camera yaw, while opponent and replayed kicks arrive in world space already. The curve
    /// becomes a sideways force that lasts the whole flight. Kick then starts DetectResult and
    /// cancels the shot clock.
    /// </summary>
    public virtual void Kick(Vector3 Power, float KickAngle, float Curve, bool IsYou)
    {
        Kicked = true;
        
        var Angle = transform.eulerAngles.y * Mathf.Deg2Rad;
        
        // Rotation about y by the camera's yaw. At a yaw of 0 the vector is unchanged.
        if(IsYou == true)
            Power = new Vector3(Mathf.Sin(Angle) * Power.z + Mathf.Cos(Angle) * Power.x, Power.y, -Mathf.Sin(Angle) * Power.x + Mathf.Cos(Angle) * Power.z);
        
        // Spin about x grows with the lift angle and the forward speed. Spin about y is the curve
        // divided by 90.
        var SpinV2 = new Vector2((KickAngle + 0.16f) * Power.z * 5, Curve / 90);
        
        Ball.rigidbody.velocity = Power;
        var Force = Ball.constantForce.force;
        Force.x = Curve;
        Ball.constantForce.force = Force;
        Ball.rigidbody.angularVelocity = new Vector3(SpinV2.x, SpinV2.y, 0);
        
        KickSource.PlayOneShot(KickSounds[Random.Range(0, KickSounds.Length)], 0.8f);
        
        if(IsYou == true)
        {
            // Your kick is logged as ",," followed by the seconds since the round began, the
            // world-space velocity, the lift angle and the curve. SimMatch reads these fields in
            // the same order to replay the kick.
            Menus.AppendMatchAction(",," + Menu.MultiplayerTrimValue(Time.time - LastFire, 2) + "," + Power.x + "," + Power.y + "," + Power.z + "," + KickAngle + "," + Curve);
            
            StartCoroutine("CameraTrack");
            Handheld.Vibrate();
        }
        
        // Result detection runs for the kicking side in either role, and IsYou selects whose score
        // and markers change.
        StartCoroutine("DetectResult", IsYou);
        StopCoroutine("ShotTimer");
    }

    /// <summary>
    /// Plays an opponent kick given as a comma list of velocity x, y, z, lift angle and curve.
    /// While this side is still shooting it polls every 1.5 s until it becomes goalie. If it had to
    /// wait, it waits another 0.5 s before kicking.
    /// </summary>
    public virtual IEnumerator ReceiveKickOpp(string message)
    {
        var HadToWait = false;
        
        while(IsGoalie == false)
        {
            HadToWait = true;
            yield return new WaitForSeconds(1.5f);
        }
        
        if(HadToWait == true)
            yield return new WaitForSeconds(0.5f);
        
        var AllData = Regex.Split(message, ",");
        var Power = new Vector3(float.Parse(AllData[0]), float.Parse(AllData[1]), float.Parse(AllData[2]));
        var KickAngle = float.Parse(AllData[3]);
        var Curve = float.Parse(AllData[4]);
        
        Kick(Power, KickAngle, Curve, false);
    }

    /// <summary>
    /// Builds a computer shot from OppDifficulty. Forward speed runs from 30·√(3d+1) up to 60: at
    /// difficulty 1 both ends are 60, and at difficulty 0 the range is 30–60. Sideways speed is an
    /// integer from −12 to 11 times √(d+1). Lift is 0.27 of forward speed plus an integer from −9
    /// to 2 times (d/1.5 + 0.33). Everything is scaled by 0.4, as for your kicks.
    /// </summary>
    public virtual void SimKickOpp()
    {
        var Velocity = new Vector3();
        
        Velocity.z = Random.Range(30 * Mathf.Sqrt(OppDifficulty * 3 + 1), Mathf.Clamp(40 + Mathf.Sqrt(OppDifficulty * 3 + 1), 60, 70));
        Velocity.x = Random.Range(-12, 12) * Mathf.Sqrt(OppDifficulty + 1);
        Velocity.y = (Velocity.z * 0.27f + Random.Range(-9, 3) * (OppDifficulty / 1.5f + 0.33f));
        
        Velocity *= 0.4f;
        
        var Side = -1;
        // Spin is (curve + difficulty) / 2 × 50 plus up to 100 more, which gives 50–150 when both
        // are 1. A coin flip picks the side, and the force is spin × side × forward speed.
        var Spin = Random.Range((OppBallCurve + OppDifficulty) / 2 * 50, (OppBallCurve + OppDifficulty) / 2 * 50 + 100);
        if(Random.Range(0, 2) == 0)
            Side = 1;
        
        Kick(Velocity, 0, Spin * Side * Velocity.z, false);
    }

    /// <summary>
    /// Watches the ball for up to 3 seconds. Watching stops when a goal is scored, the ball stalls
    /// or comes back (z speed ≤ 0.05), passes z 52.4, or crosses the goal line outside the posts. A
    /// goal needs the ball past the line, below 1.09 and within 3.798 of the centre. Any other
    /// outcome is a save if HitGlove is set, otherwise a miss.
    /// </summary>
    public virtual IEnumerator DetectResult(bool IsYou)
    {
        var Timer = 0f;
        
        var MadeIt = false;
        
        // Both kicks of a pair share one slot: rounds 1–2 use slot 0 and rounds 9–10 use slot 4.
        // Overtime rounds clamp to slot 4, the slot Switch hides when overtime starts.
        var HUDSlot = Mathf.Clamp((CurrentRound - 1) / 2, 0, 4);
        
        while(Timer < 3 && MadeIt == false && Ball.rigidbody.velocity.z > 0.05f && Ball.transform.position.z < 52.4f && (Ball.transform.position.z < GoalPlaneZ || Mathf.Abs(Ball.transform.position.x) < 3.798f))
        {
            Timer += Time.deltaTime;
            
            if(Ball.transform.position.z > GoalPlaneZ)
                if(Ball.transform.position.y < 1.09f)
                    if(Mathf.Abs(Ball.transform.position.x) < 3.798f)
                    {
                        MadeIt = true;
                        
                        KickSource.PlayOneShot(CrowdCheer, 0.85f);
                        KickSource.PlayOneShot(Swish, 0.7f);
                        
                        ShowResult(2);
                        if(IsYou == true)
                        {
                            IncrementScore(1);
                            Makes++;
                            ConsecutiveMakesYou++;
                            HUDResultYou[HUDSlot].texture = HUDO;
                        }
                        else
                        {
                            OpponentScore("1");
                            ConsecutiveMakesOpp++;
                            HUDResultOpp[HUDSlot].texture = HUDO;
                        }
                    }
            
            yield return null;
        }
        
        // Failure covers every other way out of the loop, including the 3-second timeout.
        if(MadeIt == false)
        {
            KickSource.PlayOneShot(CrowdBoo, 0.7f);
            
            if(HitGlove == false)
                ShowResult(0);
            else
                ShowResult(1);
            
            if(IsYou == true)
            {
                Misses++;
                ConsecutiveMakesYou = 0;
                HUDResultYou[HUDSlot].texture = HUDX;
            }
            else
            {
                ConsecutiveMakesOpp = 0;
                HUDResultOpp[HUDSlot].texture = HUDX;
                
                if(HitGlove == true)
                    Handheld.Vibrate();
            }
        }
        
        if(IsYou)
            HUDResultYou[HUDSlot].enabled = true;
        else
            HUDResultOpp[HUDSlot].enabled = true;
        
        // Marks the round as decided before the one-second pause. Glove logging and replay then
        // switch to their after-result phase.
        ResultIsIn = true;

        PlayerPrefs.SetString("Switch", "x");

        yield return new WaitForSeconds(1);
        // Hands off to the other role. Online, this still waits for the opponent's switch signal.
        StartCoroutine("Switching", !IsGoalie);
    }

    /// <summary>
    /// Builds the scene for a mode: 0 is the menu and any other value is a match. A negative mode
    /// means single player and is made positive before use, and 9 (or -9) is the tutorial.
    /// SetupGame resets match state and loads your saved equipment. For a match it also sets the
    /// opening role and starts round one.
    /// </summary>
    public virtual void SetupGame(int Mode)
    {
        #region Music
        // The menu fades the music in and the crowd out over 0.8 s; matches do the reverse over
        // 0.33 s.
        if(Mode == 0)
        {
            MusicSource.Stop();
            MusicSource.Play();
            StartCoroutine(Menu.FadeAudio(CrowdSource, 0, 0.8f));
            StartCoroutine(Menu.FadeAudio(MusicSource, 0.9f, 0.8f));
        }
        else
        {
            StartCoroutine(Menu.FadeAudio(MusicSource, 0, 0.33f));
            StartCoroutine(Menu.FadeAudio(CrowdSource, 1, 0.33f));
        }
        #endregion
        #region Variables
        Menu.RestartMenus();
        Menu.Sho("Main");
        Menu.Sho("Ticker");
        
        ResetVariables();
        
        SeasonShowYourDivision();
        
        foreach(var Value in HUDResult)
            Value.enabled = false;
        #endregion
        
        if(Mode < 0)
            IsSingle = true;
        else
            IsSingle = false;
        
        // From here on Mode is non-negative, so -9 and 9 both reach the tutorial branch.
        Mode = Mathf.Abs(Mode);
        #region Equipment
        // Slot 0 of the saved equipment is the ball and slot 1 is the glove.
        ChooseBall(true, Saver.GetInt("CurrentEquipment0"), Saver.GetInt("CurrentTier0"));
        ChooseGlove(true, Saver.GetInt("CurrentEquipment1"), Saver.GetInt("CurrentTier1"));
        #endregion
        #region Menu Setup
        if(Mode == 0)
        {
            if(Menus.FirstOpen == true)
            {
                Menus.FirstOpen = false;
                Menu.FirstAd();
            }
            
            // The first menu visit shows the welcome popup and runs the guided tutorial instead of
            // opening a screen. Later visits reopen the season, playoffs or play screen depending
            // on the flags.
            if(!Saver.GetBoolean("ViewedMenuTutorial"))
            {
                Saver.Set("ViewedMenuTutorial", true);
                Saver.Save();
                
                Menu.Popup(Loc.L("T1_Welcome"), Loc.L("T1_Start") + " " + Loc.L("T1_50Gold") + "! " + Loc.L("T1_Claim"));
                
                StartCoroutine("MenuTutorial");
            }
            else if(IsSeason)
               ShowSeason();
            else if(IsPlayoffs)
               ShowPlayoffs();
            else
               ShowPlay();
            
            // After a match (LastMode not 0), the rating prompt appears once. It needs a win, at
            // least two wins in total and no more losses than wins. Any other return from a match
            // shows the return ad.
            if(Menus.LastMode != 0)
                if(!Saver.GetBoolean("HasShared") && WonLastGame && Saver.GetInt("totalWins") >= Saver.GetInt("totalLosses") && Saver.GetInt("totalWins") >= 2)
                {
                    Saver.Set("HasShared", true);
                    
                    Menu.RateApp();
                }
                else
                    Menu.MenuReturnAd();
            
            StartCoroutine("PrizeCounter");
            
            Shadow.renderer.enabled = false;
            ShadowGlove.renderer.enabled = false;
            
            // In the menu the ball and glove are parented to the camera without physics, at a
            // local spot where the slide animations move them in and out.
            camera.fieldOfView = 45;
            camera.nearClipPlane = 0.3f;
            
            Ball.rigidbody.velocity = Vector3.zero;
            Ball.rigidbody.angularVelocity = Vector3.zero;

            Ball.rigidbody.isKinematic = true;
            
            Ball.transform.parent = transform;
            Glove.transform.parent = transform;
            
            Ball.transform.localEulerAngles = new Vector3(0, 0, 0);
            Glove.transform.localEulerAngles = new Vector3(0, 0, 0);
            
            Ball.transform.localPosition = new Vector3(0, 2.8f, 1.3f);
            Glove.transform.localPosition = new Vector3(0, 2.8f, 1.3f);
            
            Ball.rigidbody.useGravity = false;
            
            BallMat.mainTexture = BallTextureYou;
            BallColMat.mainTexture = BallColorYou;
            GloveMat.mainTexture = GloveTextureYou;
            GloveColMat.mainTexture = GloveColorYou;
            
            // Glove2 only appears during matches.
            Glove2.active = false;
            
            GloveMat.shader = LitShader;
        }
        #endregion
        #region Game Setup
        else
        {
            Menu.Hid("Ticker");
            Menu.Hid("Main");
            
            // Matches put the ball back under physics and detach both objects from the camera.
            Ball.rigidbody.isKinematic = false;
            Ball.rigidbody.useGravity = true;

            Glove2.active = true;
            
            Ball.transform.parent = null;
            Glove.transform.parent = null;
            
            Glove.transform.eulerAngles = new Vector3(270, 180, 0);
            
            Glove.transform.position = new Vector3(0, 0.1f, GoalPlaneZ - 0.425f);
            Glove2.transform.position = new Vector3(0, 0.1f, GoalPlaneZ - 0.425f);
            
            // A negative GameMode generates a random seed first. A negative seed makes you shoot
            // first; any other seed makes you keep goal.
            if(Menus.GameMode < 0)
                Menus.GenerateRandom();

            if(Menus.RandomSeed < 0)
                IsGoalie = false;
            else
                IsGoalie = true;
            
            if(IsSeason)
                SetNames(Sport.teamNames[Sport.Ssn_YourTeam()] + "," + Sport.teamNames[Sport.Ssn_CurOpponent()]);
            
            // Whoever keeps goal first is shown on the left. HUD slots are taken in reverse, so
            // slot 0 of each side is HUDResult[4] or HUDResult[9].
            if(IsGoalie == true)
            {
                ScoreFontYou = ScoreFontLeft;
                ScoreFontOpp = ScoreFontRight;
                
                NameFontLeft.text = YourName;
                NameFontRight.text = OppName;
                
                HUDResultOpp[0] = HUDResult[4];
                HUDResultOpp[1] = HUDResult[3];
                HUDResultOpp[2] = HUDResult[2];
                HUDResultOpp[3] = HUDResult[1];
                HUDResultOpp[4] = HUDResult[0];
                
                HUDResultYou[0] = HUDResult[9];
                HUDResultYou[1] = HUDResult[8];
                HUDResultYou[2] = HUDResult[7];
                HUDResultYou[3] = HUDResult[6];
                HUDResultYou[4] = HUDResult[5];
            }
            else
            {
                ScoreFontYou = ScoreFontRight;
                ScoreFontOpp = ScoreFontLeft;
                
                NameFontLeft.text = OppName;
                NameFontRight.text = YourName;
                
                HUDResultYou[0] = HUDResult[4];
                HUDResultYou[1] = HUDResult[3];
                HUDResultYou[2] = HUDResult[2];
                HUDResultYou[3] = HUDResult[1];
                HUDResultYou[4] = HUDResult[0];
                
                HUDResultOpp[0] = HUDResult[9];
                HUDResultOpp[1] = HUDResult[8];
                HUDResultOpp[2] = HUDResult[7];
                HUDResultOpp[3] = HUDResult[6];
                HUDResultOpp[4] = HUDResult[5];
            }
            
            if(IsSeason)
                Menu.Sho("Pause");
            
            Menu.Sho("Score");
            ScoreFontYou.text = "0";
            ScoreFontOpp.text = "0";
            Shadow.renderer.enabled = true;
            ShadowGlove.renderer.enabled = true;
            
            // The tutorial always has you shoot, against a keeper at difficulty 0, with default
            // equipment on both sides. The Tutorial coroutine watches your kicks.
            if(Mode == 9)
            {
                IsGoalie = false;
                
                ChooseBall(false, 0, 0);
                ChooseBall(true, 0, 0);
                ChooseGlove(false, 0, 0);
                ChooseGlove(true, 0, 0);
                
                OppDifficulty = 0;
                
                StartCoroutine("Tutorial");
            }
            
            // Round one starts directly with the role just chosen; every later round goes through
            // Switching.
            StartCoroutine(Switch(IsGoalie));
            
            // Replay matches feed in the opponent's recorded actions while normal play runs.
            if(Menus.IsSim)
                StartCoroutine("SimMatch");
        }
        #endregion
    }

    /// <summary>
    /// First-visit menu tutorial. After the welcome popup closes it walks through three buttons in
    /// turn. Each step allows only its button and flashes it until Menus.TutorialState moves past
    /// that step, then dims it. The tutorial ends by opening the Play screen.
    /// </summary>
    public virtual IEnumerator MenuTutorial()
    {
        while(Popup.activeInHierarchy)
            yield return null;
        
        Menus.IsTutorial = true;
        
        Menus.TutorialAllow = "TickerGetMore";
        StartCoroutine("TutorialFlash", Menu.Get("TickerGetMore").guiTexture);
        
        while(Menus.TutorialState == 0)
            yield return null;
        
        StopCoroutine("TutorialFlash");
        
        Menu.Get("TickerGetMore").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        
        Menus.TutorialAllow = "StorePrize";
        
        StartCoroutine("TutorialFlash", Menu.Get("StorePrize").guiTexture);
        
        while(Menus.TutorialState == 1)
            yield return null;
        
        StopCoroutine("TutorialFlash");
        
        Menu.Get("StorePrize").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        
        Menus.TutorialAllow = "MainPlay";
        
        StartCoroutine("TutorialFlash", Menu.Get("MainPlay").guiTexture);
        
        while(Menus.TutorialState == 2)
            yield return null;
        
        StopCoroutine("TutorialFlash");
        
        Menu.Get("MainPlay").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        
        Menus.IsTutorial = false;
        
        ShowPlay();
    }

    /// <summary>
    /// Blinks a button between bright and dim every quarter second, until stopped by name.
    /// </summary>
    public virtual IEnumerator TutorialFlash(GUITexture Target)
    {
        var Counter = 0f;
        var FlashOn = false;
        
        while(true)
        {
            Counter += Time.deltaTime;

            if(Counter > 0.25f)
            {
                Counter = 0;
                
                FlashOn = !FlashOn;

                if(FlashOn)
                    Target.color = new Color(1, 1, 1, 0.8f);
                else
                    Target.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            }
            
            yield return null;
        }
    }

    /// <summary>
    /// Match tutorial made of three popups. Each popup waits for one kick to start and for the
    /// round to end, since Kicked is only cleared by the next Switch. Meanwhile the popup's exit
    /// button is dimmed to 0.25 alpha; afterwards it is set to 0.4 and the menu is loaded.
    /// </summary>
    public virtual IEnumerator Tutorial()
    {
        var ExitColor = PopupExit.color;
        ExitColor.a = 0.25f;
        PopupExit.color = ExitColor;
        
        Menu.Popup(Loc.L("Tutorial"), Loc.L("Tutorial0"));
        while(Kicked == false)
            yield return null;
        
        while(Kicked == true)
            yield return null;

        Menu.Popup(Loc.L("Tutorial"), Loc.L("Tutorial1"));
        while(Kicked == false)
            yield return null;
        
        while(Kicked == true)
            yield return null;

        Menu.Popup(Loc.L("Tutorial"), Loc.L("Tutorial2"));
        while(Kicked == false)
            yield return null;
        
        while(Kicked == true)
            yield return null;

        ExitColor = PopupExit.color;
        ExitColor.a = 0.4f;
        PopupExit.color = ExitColor;
        
        StartCoroutine(Menu.LoadGame(0));
    }

    public virtual void ShowPopup(string TheText)
    {
    }

    /// <summary>
    /// Starts the next round. Online matches wait for ReceiveSwitch, while single-player and
    /// replayed matches go on at once. The trigger is cleared either way, so an old signal cannot
    /// skip the next wait.
    /// </summary>
    public virtual IEnumerator Switching(bool Side)
    {
        if(IsSingle == false && Menus.IsSim == false)
            while(OppSwitchTrigger == false)
                yield return null;
        
        OppSwitchTrigger = false;
        
        StartCoroutine(Switch(Side));
    }

    public virtual void ReceiveSwitch(string message)
    {
        OppSwitchTrigger = true;
    }

    /// <summary>
    /// Begins a round. It counts the round and decides whether the match ends, then fades and
    /// clears all per-round state and coroutines. Next it sets up the camera, textures, glove size
    /// and opponent logic for the shooter or goalie role. Kicking is allowed again half a second
    /// after fading back in.
    /// </summary>
    public virtual IEnumerator Switch(bool Side)
    {
        CurrentRound++;
        
        // Round 3 is the first round after both sides have shot once. The halfway flag is written
        // once per match.
        if(CurrentRound == 3 && IsHalfWay == false)
        {
            PlayerPrefs.SetString("HalfWayDone", "1");
            IsHalfWay = true;
        }
        
        // Ten rounds give each side five shots. On rounds 11, 13 and so on, the game ends if the
        // scores differ. A tie sounds the gong, clears the last markers and plays two more rounds.
        if(CurrentRound >= 11 && CurrentRound % 2 == 1)
        {
            if(YourScore != OppScore)
            {
                StartCoroutine(GameOver());
                yield break;
            }
            else
            {
                KickSource.PlayOneShot(Gong, 1);
                HUDResultYou[4].enabled = false;
                HUDResultOpp[4].enabled = false;
                
                StartCoroutine("TryOT");
            }
        }
        
        // Fades out first (not in the menu mode), so the reset happens off screen.
        if(Menus.GameMode != 0)
            yield return StartCoroutine(Menu.Fade(0.5f));
        
        LastFire = Time.time;
        
        // Every coroutine from the previous round is stopped before the flags are cleared, so none
        // of them acts on the new round.
        StopCoroutine("CameraTrack");
        StopCoroutine("SendGlovePosition");
        StopCoroutine("SimShooter");
        StopCoroutine("SimGoalie");
        StopCoroutine("ShotTimer");
        
        Kicked = false;
        
        HitGlove = false;
        
        NetImpactHappened = false;
        
        GoalieSlide = 0;

        StartedSwipe = false;
        
        PreventKick = true;
        
        ResultIsIn = false;
        
        Ball.constantForce.force = Vector3.zero;
        
        Ball.rigidbody.velocity = Vector3.zero;
        Ball.rigidbody.angularVelocity = Vector3.zero;
        
        GloveTargetPosition = Vector2.zero;
        
        IsGoalie = Side;
        
        // The tutorial keeps you as the shooter in every round.
        if(Menus.GameMode == -9)
            IsGoalie = false;
        
        // "`" separates rounds in the log, and each round opens with "true" or "false" for this
        // side's role. SimMatch splits on the same markers.
        if(CurrentRound != 1)
            Menus.AppendMatchAction("`");
        
        if(IsGoalie == true)
            Menus.AppendMatchAction("true");
        else
            Menus.AppendMatchAction("false");
        
        if(IsGoalie == false)
        {
            // Shooter view from behind the ball. The opponent's glove is on the field, scaled 0.24
            // + 0.1 × the opponent's glove size.
            transform.position = new Vector3(0, 0.43f, 37.4f);

            SpawnBall(true);
            
            camera.nearClipPlane = 0.3f;
            camera.fieldOfView = 65;
            
            GloveMat.shader = LitShader;
            
            BallMat.mainTexture = BallTextureYou;
            BallColMat.mainTexture = BallColorYou;
            GloveMat.mainTexture = GloveTextureOpp;
            GloveColMat.mainTexture = GloveColorOpp;
            
            Glove.transform.localScale = Vector3.one * (0.24f + OppGloveSize * 0.1f);
            Glove2.transform.localScale = Glove.transform.localScale;
            
            // You have five seconds to shoot, except in the tutorial.
            if(Menus.GameMode != -9)
                StartCoroutine("ShotTimer");
            
            if(IsSingle)
                StartCoroutine("SimGoalie");
        }
        else
        {
            // Goalie view from behind the goal, looking back at yaw 180, with a near clip of 1.1
            // and your glove drawn with the transparent shader.
            transform.position = new Vector3(0, 0.27f, 49.9f);

            // The ball is first sent far below the field, then placed on its spot.
            Ball.transform.position = new Vector3(0, -999, 0);
            SpawnBall(false);
            
            transform.eulerAngles = new Vector3(0, 180, 0);
            
            camera.nearClipPlane = 1.1f;
            camera.fieldOfView = 65;
            
            GloveMat.shader = TransparentShader;
            
            BallMat.mainTexture = BallTextureOpp;
            BallColMat.mainTexture = BallColorOpp;
            GloveMat.mainTexture = GloveTextureYou;
            GloveColMat.mainTexture = GloveColorYou;
            
            Glove.transform.localScale = Vector3.one * (0.24f + YourGloveSize * 0.1f);
            Glove2.transform.localScale = Glove.transform.localScale;
            
            // As goalie, your glove position is broadcast and logged. In single player the
            // computer shoots.
            StartCoroutine("SendGlovePosition");
            
            if(IsSingle)
                StartCoroutine("SimShooter");
        }
        
        StartCoroutine(Menu.Fade(0));
        
        // Kicks stay blocked for the first half second of the round.
        yield return new WaitForSeconds(0.5f);
        PreventKick = false;
    }

    /// <summary>
    /// After 1.5 s, stores "1" under the TryOvertime key.
    /// </summary>
    public virtual IEnumerator TryOT()
    {
        yield return new WaitForSeconds(1.5f);
        
        PlayerPrefs.SetString("TryOvertime", "1");
    }

    /// <summary>
    /// Called when the opponent quits during overtime. The match continues against an easy computer
    /// opponent at difficulty 0.2–0.5, whose logic starts at once for the current role.
    /// </summary>
    public virtual void QuitOT(string message)
    {
        IsSingle = true;
        IsOTQuit = true;
        
        OppDifficulty = Random.Range(0.2f, 0.5f);
        
        if(IsGoalie == true)
            StartCoroutine("SimShooter");
        else
            StartCoroutine("SimGoalie");
    }

    /// <summary>
    /// Shot clock: after five seconds without a kick it forces a soft straight kick of (0, 2, 20)
    /// as your own kick, which Kick then turns by the camera yaw.
    /// </summary>
    public virtual IEnumerator ShotTimer()
    {
        var Counter = 0f;
        
        while(Counter < 5)
        {
            Counter += Time.deltaTime;
            yield return null;
        }
        
        Kick(new Vector3(0, 2, 20), 0, 0, true);
    }

    /// <summary>
    /// Sets the ball textures for you or for the opponent. Opponent type 99, and your type 0 when
    /// you own the pro pack, both mean the diamond ball, which always uses tier 0 colours. The
    /// method ends by putting your ball's textures on the materials, whichever side was set.
    /// </summary>
    public virtual void ChooseBall(bool IsYou, int Type, int Tier)
    {
        if(IsYou == false)
        {
            if(Type == 99)
            {
                BallTextureOpp = DiamondBall;
                Tier = 0;
            }
            else
                BallTextureOpp = BallTextures[Type];
            
            BallColorOpp = BallColorTextures[Tier];
            OppTrailMat.mainTexture = TrailTextures[Tier];
        }
        else
        {
            if(Type == 0 && Saver.GetBoolean("ProPack") == true)
            {
                BallTextureYou = DiamondBall;
                Tier = 0;
            }
            else
                BallTextureYou = BallTextures[Type];
            
            BallColorYou = BallColorTextures[Tier];
            YourTrailMat.mainTexture = TrailTextures[Tier];
        }
        
        BallMat.mainTexture = BallTextureYou;
        BallColMat.mainTexture = BallColorYou;
    }

    /// <summary>
    /// Glove size from a glove's first two stats: 0.4 plus 0.6 times their average. Base stats of
    /// 0.5 and 0.5 at tier 1 give stats of 0.66 and a size of 0.796.
    /// </summary>
    public virtual float CalculateGloveSize(int Type, int Tier)
    {
        return 0.4f + ((EquipmentStatsCalculate(1, Type, Tier, 0) + EquipmentStatsCalculate(1, Type, Tier, 1)) / 2) * 0.6f;
    }

    /// <summary>
    /// Sets glove textures; only your own choice recomputes YourGloveSize. Like ChooseBall, it
    /// leaves your textures on the materials. It sets a menu scale of 0.15 + 0.15 × your size,
    /// which Switch replaces during a match.
    /// </summary>
    public virtual void ChooseGlove(bool IsYou, int Type, int Tier)
    {
        if(IsYou == false)
        {
            GloveTextureOpp = GloveTextures[Type];
            GloveColorOpp = GloveColorTextures[Tier];
        }
        else
        {
            YourGloveSize = CalculateGloveSize(Type, Tier);
            GloveTextureYou = GloveTextures[Type];
            GloveColorYou = GloveColorTextures[Tier];
        }
        
        GloveMat.mainTexture = GloveTextureYou;
        GloveColMat.mainTexture = GloveColorYou;
        
        Glove.transform.localScale = Vector3.one * (0.15f + YourGloveSize * 0.15f);
    }

    /// <summary>
    /// "1" slides the menu ball in and "0" slides it out. A request for the current state does
    /// nothing, and any running slide is stopped first so the two animations never run together.
    /// </summary>
    public virtual void SlideBall(string message)
    {
        if(BallIsIn == true && message == "1" || BallIsIn == false && message == "0")
            return;
        
        StopCoroutine("BallSlideIn");
        StopCoroutine("BallSlideOut");
        
        if(message == "0")
            StartCoroutine("BallSlideOut");
        else
        {
            Ball.transform.localPosition = new Vector3(0, 2.8f, 1.3f);
            StartCoroutine("BallSlideIn");
        }
    }

    public virtual void SlideGlove(string message)
    {
        if(GloveIsIn == true && message == "1" || GloveIsIn == false && message == "0")
            return;
            
        StopCoroutine("GloveSlideIn");
        StopCoroutine("GloveSlideOut");
        
        if(message == "0")
            StartCoroutine("GloveSlideOut");
        else
        {
            Glove.transform.localPosition = new Vector3(0, 2.8f, 1.7f);
            StartCoroutine("GloveSlideIn");
        }
    }

    /// <summary>
    /// Drops the ball from local y 1 toward -0.12 at rate 3, flipping it by the sine of its height,
    /// and stops moving once below -0.11. After that it spins at 60 degrees per second until
    /// stopped.
    /// </summary>
    public virtual IEnumerator BallSlideIn()
    {
        BallIsIn = true;
        
        var CurrentY = 1f;

        while(CurrentY > -0.11f)
        {
            CurrentY = Mathf.Lerp(CurrentY, -0.12f, Time.deltaTime * 3);
            
            var TV = Ball.transform.localPosition;
            TV.y = CurrentY;
            Ball.transform.localPosition = TV;
            
            Ball.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentY + 0.11f) * 700 + 90, 0, 0);
            
            yield return null;
        }
        
        while(true)
        {
            Ball.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 60));
            yield return null;
        }
    }

    /// <summary>
    /// Same as BallSlideIn but for the glove, with targets 0.01 lower and the flip offset by -90
    /// instead of +90.
    /// </summary>
    public virtual IEnumerator GloveSlideIn()
    {
        GloveIsIn = true;

        var CurrentY = 1f;

        while(CurrentY > -0.12f)
        {
            CurrentY = Mathf.Lerp(CurrentY, -0.13f, Time.deltaTime * 3);
            
            var TV = Glove.transform.localPosition;
            TV.y = CurrentY;
            Glove.transform.localPosition = TV;
            
            Glove.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentY + 0.12f) * 700 - 90, 0, 0);
            
            yield return null;
        }
        
        while(true)
        {
            Glove.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 60));
            yield return null;
        }
    }

    /// <summary>
    /// Only a ball that has come down (y below 0.5) slides out. It eases toward -2 and stops once
    /// below -1.3.
    /// </summary>
    public virtual IEnumerator BallSlideOut()
    {
        BallIsIn = false;
        
        var CurrentY = Ball.transform.localPosition.y;
        
        if(CurrentY < 0.5f)
            while(CurrentY > -1.3f)
            {
                CurrentY = Mathf.Lerp(CurrentY, -2f, Time.deltaTime * 2);

                var TV = Ball.transform.localPosition;
                TV.y = CurrentY;
                Ball.transform.localPosition = TV;
                
                Ball.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentY - 0.2f) * 800 + 90, 0, 0);
                
                yield return null;
            }
    }

    /// <summary>
    /// Glove version of BallSlideOut, with the limits 1.5, -6 and -2.4.
    /// </summary>
    public virtual IEnumerator GloveSlideOut()
    {
        GloveIsIn = false;
        
        var CurrentY = Glove.transform.localPosition.y;
        
        if(CurrentY < 1.5f)
            while(CurrentY > -2.4f)
            {
                CurrentY = Mathf.Lerp(CurrentY, -6f, Time.deltaTime * 2);

                var TV = Glove.transform.localPosition;
                TV.y = CurrentY;
                Glove.transform.localPosition = TV;
                
                Glove.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentY - 0.2f) * 800 - 90, 0, 0);
                
                yield return null;
            }
    }

    /// <summary>
    /// Adds to your score and redraws it on whichever side ScoreFontYou points to.
    /// </summary>
    public virtual void IncrementScore(int Points)
    {
        YourScore += Points;
        ScoreFontYou.text = YourScore.ToString();
    }

    /// <summary>
    /// The opponent's points arrive as text, and int.Parse throws on anything that is not an
    /// integer.
    /// </summary>
    public virtual void OpponentScore(string message)
    {
        OppScore += int.Parse(message);
        ScoreFontOpp.text = OppScore.ToString();
    }

    /// <summary>
    /// While you keep goal, this runs every 0.1 s: it stores the glove target under the
    /// GlovePosition key and logs it. The log holds "k" on the first tick after the kick and again
    /// on the first tick after the result, and ",," otherwise, followed by the position. The
    /// position is absolute before the kick and relative to the ball after it. SimMatch splits a
    /// round on "k" and ",," to replay these phases.
    /// </summary>
    public virtual IEnumerator SendGlovePosition()
    {
        var FirstAfterKick = false;
        var FirstAfterResult = false;
        
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
               
            PlayerPrefs.SetString("GlovePosition", GloveTargetPosition.x + "," + GloveTargetPosition.y);

            if(FirstAfterKick == false && Kicked)
            {
                Menus.AppendMatchAction("k");
                FirstAfterKick = true;
            }
            else
                if(FirstAfterResult == false && ResultIsIn)
                {
                    Menus.AppendMatchAction("k");
                    FirstAfterResult = true;
                }
                else
                    Menus.AppendMatchAction(",,");
            
            if(Kicked == false)
                Menus.AppendMatchAction(Menus.RoundToTenths(GloveTargetPosition.x) + "," + Menus.RoundToTenths(GloveTargetPosition.y));
            else
                Menus.AppendMatchAction(Menus.RoundToTenths(GloveTargetPosition.x - Ball.transform.position.x) + "," + Menus.RoundToTenths(GloveTargetPosition.y - Ball.transform.position.y));
        }
    }

    /// <summary>
    /// Applies a received glove target, but only while you shoot. The same clamps as local input
    /// keep the target inside the goal.
    /// </summary>
    public virtual void ReceiveGlovePosition(string message)
    {
        if(IsGoalie == false)
        {
            var AllData = Regex.Split(message, ",");
            GloveTargetPosition = new Vector2(float.Parse(AllData[0]), float.Parse(AllData[1]));

            GloveTargetPosition.x = Mathf.Clamp(GloveTargetPosition.x, -3.72f, 3.72f);
            GloveTargetPosition.y = Mathf.Clamp(GloveTargetPosition.y, -0.87f + Glove.transform.localScale.y + (0.3f * Glove.transform.localScale.y), 1);
        }
    }

    /// <summary>
    /// Raises the first emitter to a random integer height from 54 to 64 and the others to 44–57.
    /// Every colour key gets a random colour, and each emitter emits once. FireworksAnimator must
    /// be at least as long as Fireworks.
    /// </summary>
    public virtual void TriggerFireworks()
    {
        for(var i = 0 ; i < Fireworks.Length ; i++)
        {
            if(i == 0)
            {
                var TV = Fireworks[i].transform.position;
                TV.y = Random.Range(54, 65);
                Fireworks[i].transform.position = TV;
            }
            else
            {
                var TV = Fireworks[i].transform.position;
                TV.y = Random.Range(44, 58);
                Fireworks[i].transform.position = TV;
            }
            
            var Colors = FireworksAnimator[i].colorAnimation;
            
            for(var j = 0 ; j < Colors.Length ; j++)
            {
                Colors[j].r = Random.Range(0, 1.0f);
                Colors[j].g = Random.Range(0, 1.0f);
                Colors[j].b = Random.Range(0, 1.0f);
            }
            
            FireworksAnimator[i].colorAnimation = Colors;
            
            Fireworks[i].Emit();
        }
    }

    /// <summary>
    /// Ends a match. It shows the game-over screen, stops replay and logging, and updates win and
    /// loss totals, achievements and season or playoff progress. It pays XP and coins and may offer
    /// a rewarded video. It then stays alive, handling the share buttons, until Menus.GameEnded is
    /// cleared.
    /// </summary>
    public virtual IEnumerator GameOver()
    {
        Menu.Hid("ALL");
        Menu.Hid("Main");
        Menu.Hid("Ticker");
        Menu.Sho("GameOver");
        Menus.GameEnded = true;
        
        StartCoroutine(Menu.ReportYourSimData());
        
        Menu.Get("GameOverRematch").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Menu.Get("GameOverRematchText").guiText.material.color = Menu.Get("GameOverQuitText").guiText.material.color;
        
        Menu.Get("GameOverNames").guiText.text = OppName + "\n" + YourName;
        Menu.Get("GameOverScores").guiText.text = OppScore + "\n" + YourScore;
        
        // Season and playoff games only offer Continue. Exhibitions offer rematch and quit and
        // start the rematch process.
        if(IsSeason || IsPlayoffs)
        {
            Menu.Hid("GameOverRematch");
            Menu.Hid("GameOverQuit");
            
            Menu.Sho("GameOverContinue");
            
            if(YourScore > OppScore)
                Menu.Get("GameOverSpeech").guiText.text = Loc.L("S_Congrats");
            else
                Menu.Get("GameOverSpeech").guiText.text = Loc.L("Good Game");
        }
        else
        {
            Menu.Sho("GameOverRematch");
            Menu.Sho("GameOverQuit");
            
            Menu.Hid("GameOverContinue");
            
            Menu.Get("GameOverSpeech").guiText.text = "...";
            
            StartCoroutine(Menu.RematchProcessBegan());
        }
        
        StopCoroutine("SimMatch");
        // The last round's keeper log would otherwise run on into the next match's log.
        StopCoroutine("SendGlovePosition");
        
        Menus.Score("gamesPlayed");
        
        var VictoryBonus = 0;
        var CoinsVictory = 0;
        // The week is read before Ssn_GameFinished moves it on, so the popups below can tell the
        // end of the regular season from a playoff loss.
        var PreviousSeasonWeek = Sport.Ssn_CurWeek();
        
        GameOverVideoMenu.gameObject.SetActive(false);
        
        if(YourScore > OppScore)
        {
            Menu.Sho("GameOverVictory");
            Menu.Hid("GameOverDefeat");
            
            WonLastGame = true;
            
            // A win gives 100 XP and 10 coins and extends the coin streak.
            VictoryBonus = 100;
            CoinsVictory = 10;
            
            Saver.Set("CoinsWinStreak", Saver.GetInt("CoinsWinStreak") + 1);
            
            Menus.HighScore("highScore", YourScore);
            
            Menus.Score("totalWins");
            
            var Wins = Saver.GetInt("totalWins");

            // Achievement progress is passed as a percentage of each goal. With 25 wins, the 10,
            // 50 and 400 goals receive 250, 50 and 6.25.
            Menu.Achievement("wins1", (float)Wins / 10 * 100);
            Menu.Achievement("wins2", (float)Wins / 50 * 100);
            Menu.Achievement("wins3", (float)Wins / 400 * 100);
            
            if(Menus.IsSim == false && Menus.IsFriendMatch == true)
            {
                Menus.Score("friendWins");
                
                var FriendWins = Saver.GetInt("friendWins");
                
                Menu.Achievement("beatFriend1", (float)FriendWins / 1 * 100);
                Menu.Achievement("beatFriend2", (float)FriendWins / 10 * 100);
                Menu.Achievement("beatFriend3", (float)FriendWins / 50 * 100);
            }
            
            if(IsSeason)
            {
                var SeasonWins = Saver.GetInt("TotalSeasonWins") + 1;
                Saver.Set("TotalSeasonWins", SeasonWins);
                
                Menu.Achievement("seasonWins1", (float)SeasonWins / 10 * 100);
                Menu.Achievement("seasonWins2", (float)SeasonWins / 50 * 100);
                Menu.Achievement("seasonWins3", (float)SeasonWins / 400 * 100);
                
                Sport.Ssn_GameFinished(true);
                
                // A win that moves the season past the last playoff round (regular weeks plus
                // playoff rounds plus one) is the championship.
                if(Sport.Ssn_CurWeek() == Sport.kSsnWeeksReg + Sport.kSsnPlfRounds + 1)
                {
                    Menus.Score("seasonChampionships");
                    
                    Menu.Achievement("seasonChamp", 100);
                    
                    AddCurrency(Sport.kSsnPrize);
                    
                    Menu.Popup(Loc.L("S_Congrats"), Loc.L("S_WonSeason"));
                }
                else if(!Sport.Ssn_InProgress())
                    if(PreviousSeasonWeek == Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));
                    else if(PreviousSeasonWeek > Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));
            }
            else if(IsPlayoffs)
            {
                var PlayoffWins = Saver.GetInt("TotalPlayoffWins") + 1;
                Saver.Set("TotalPlayoffWins", PlayoffWins);
                
                Menu.Achievement("playoffWins1", (float)PlayoffWins / 10 * 100);
                Menu.Achievement("playoffWins2", (float)PlayoffWins / 50 * 100);
                Menu.Achievement("playoffWins3", (float)PlayoffWins / 400 * 100);
                
                // Plf_Win decides whether this win takes the playoff title, which pays kPlfPrize.
                if(Sport.Plf_Win())
                {
                    Menus.Score("playoffChampionships");
                    
                    Menu.Achievement("playoffChamp", 100);
                    
                    AddCurrency(Sport.kPlfPrize);
                    
                    Menu.Popup(Loc.L("S_Congrats"), Loc.L("S_WonSeason"));
                }
            }
        }
        else
        {
            Menu.Sho("GameOverDefeat");
            Menu.Hid("GameOverVictory");
            
            // A loss adds to totalLosses and resets the coin streak to zero.
            Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
            
            WonLastGame = false;
            
            Saver.Set("CoinsWinStreak", 0);
            
            if(IsSeason)
            {
                Sport.Ssn_GameFinished(false);

                if(!Sport.Ssn_InProgress())
                    if(PreviousSeasonWeek == Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));
                    else if(PreviousSeasonWeek > Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));
            }
            else if(IsPlayoffs)
            {
                // Losing in the playoffs resets the bracket.
                Sport.Plf_Reset();
                
                Menu.Popup(Loc.L("S_Sorry"), Loc.L("P_Eliminated"));
            }
        }
        
        int AccuracyBonus;
        
        // Accuracy is your makes as a percentage, truncated, so 4 makes out of 5 give 80. With no
        // shots it is 0.
        if(Makes + Misses > 0)
            AccuracyBonus = (int)(((float)Makes / (Makes + Misses)) * 100);
        else
            AccuracyBonus = 0;
        
        // Streak coins are twice the streak, up to 10. A third straight win gives 6, for a total
        // of 10 + 6 + 5 = 21.
        var CoinsWinStreak = Mathf.Clamp(Saver.GetInt("CoinsWinStreak") * 2, 0, 10);
        
        // Beating a more popular opponent adds 2 XP per popularity point of difference, up to 200.
        // There is no bonus in season mode or on a loss.
        var PopularityBonus = Mathf.Clamp((OpponentPopularity - Saver.GetInt("Popularity")) * 2, 0, 200);
        if(IsSeason || YourScore <= OppScore)
            PopularityBonus = 0;
        
        // XP for the match. The level text below is refreshed after the XP is added.
        AddXP(VictoryBonus + AccuracyBonus + PopularityBonus);
        StartCoroutine("GameOverXPBar");
        
        Menu.Get("GameOverLevel").guiText.text = Menu.Level().ToString();
        Menu.Get("GameOverStatValues").guiText.text = VictoryBonus + "\n" + AccuracyBonus + "\n" + PopularityBonus + "\n";
        Menu.Get("GameOverStatExplanation").guiText.text = Loc.L("YOU") + ": " + Saver.GetInt("Popularity") + "% - " + Loc.L("OPP") + ": " + OpponentPopularity + "%";
        
        if(IsSeason)
            Menu.Get("GameOverStatExplanation").guiText.text = Loc.L("PopularityEx");
        
        // About a third of won games, when a video is ready, offer the same coin total again for
        // watching it.
        if(YourScore > OppScore && Menu.CachedVideo() && Random.value < 0.33f)
        {
            GameOverVideoMenu.gameObject.SetActive(true);
            GameOverVideoCoins = CoinsVictory + CoinsWinStreak + 5;
            GameOverVideoValue.text = "+" + GameOverVideoCoins;
        }
        
        // The three coin lines are the win, the streak and a flat 5 for playing.
        Menu.Get("GameOverCoinValues").guiText.text = CoinsVictory + "\n" + CoinsWinStreak + "\n5\n";

        StartCoroutine("GameOverCoinCount", CoinsVictory + CoinsWinStreak + 5);
        
        var HasShared = false;
        
        // Runs until the next game loads. Sharing gives 100 XP once per game.
        while(Menus.GameEnded)
        {
            if(HasShared == false)
                if(Menus.SelectedButton == "GameOverShareTwitter" || Menus.SelectedButton == "GameOverShareFacebook")
                {
                    HasShared = true;
                    
                    Menu.Hid("GameOverShare");
                    
                    if(Menus.SelectedButton == "GameOverShareFacebook")
                        Menu.ShareFacebook("http://games.example/" + App.EvbebexURL + "/");
                    else if(Menus.SelectedButton == "GameOverShareTwitter")
                        Menu.ShareTwitter("I beat " + WWW.EscapeURL(OppName) + " in " + App.Name + " for iOS and Android! " + Loc.L("FriendLast") + " http://games.example/" + App.EvbebexURL + "/");
                    
                    AddXP(100);
                    
                    // The XP bar animation is restarted so it shows the sharing bonus.
                    StopCoroutine("GameOverXPBar");
                    StartCoroutine("GameOverXPBar");
                    
                    Menu.Get("GameOverLevel").guiText.text = Menu.Level().ToString();
                }
            
            yield return null;
        }
    }

    /// <summary>
    /// Adds the coins to the saved total at once. After half a second it counts the shown number up
    /// from the old total, one coin every 0.1 s, so 21 coins take 2.1 s.
    /// </summary>
    public virtual IEnumerator GameOverCoinCount(int CoinsEarned)
    {
        var PreviousCoins = Saver.GetInt("Currency");
        var CoinText = Menu.Get("GameOverCoinFinal").guiText;
        AddCurrency(CoinsEarned);
        
        CoinAudio.volume = 0.7f;
        
        CoinText.text = PreviousCoins.ToString();
        
        yield return new WaitForSeconds(0.5f);
        CoinAudio.Play();
        
        for(var i = 0 ; i < CoinsEarned ; i++)
        {
            yield return new WaitForSeconds(0.1f);
            CoinText.text = (PreviousCoins + i + 1).ToString();
        }
    }

    /// <summary>
    /// Sets the fill of the game-over XP bar to 89.5 × Settings.Scale times the level progress.
    /// </summary>
    public virtual IEnumerator GameOverXPBar()
    {
        var GameOverFill = Menu.Get("GameOverLevelFill").guiTexture;
        var TR = GameOverFill.pixelInset;
        TR.width = Menu.Progress() * 89.5f * Settings.Scale;
        GameOverFill.pixelInset = TR;
        
        while(GameOverFill.pixelInset.width < Menu.Progress() * 89.5f * Settings.Scale)
        {
            var TS = GameOverFill.pixelInset;
            TS.width = Mathf.Clamp(GameOverFill.pixelInset.width + Time.deltaTime * Settings.DPI / 2.5f, 0, Menu.Progress() * 89.5f * Settings.Scale);
            GameOverFill.pixelInset = TS;
            
            yield return null;
        }
    }

    /// <summary>
    /// Pays the video offer that GameOver set, stops the coin count-up and shows the saved total
    /// directly.
    /// </summary>
    public virtual void CompletedRewardedVideo(int Amount)
    {
        AddCurrency(GameOverVideoCoins);
        
        StopCoroutine("GameOverCoinCount");
        Menu.Get("GameOverCoinFinal").guiText.text = Saver.GetInt("Currency").ToString();
    }

    /// <summary>
    /// Expects "yours,opponent's". A name that contains a comma is cut at that comma.
    /// </summary>
    public virtual void SetNames(string message)
    {
        var AllData = Regex.Split(message, ",");
        YourName = AllData[0];
        OppName = AllData[1];
    }

    public virtual void Fire(GameObject WhichFire, bool EnableIt)
    {
    }

    /// <summary>
    /// Clears per-match state before a match or the menu is built. PreventKick starts true, so no
    /// kick can fire before the first Switch releases it.
    /// </summary>
    public virtual void ResetVariables()
    {
        Kicked = false;
        LastTouchPosition = Vector2.zero;
        BallIsIn = false;
        GloveIsIn = false;
        IsGameOver = false;
        YourScore = 0;
        OppScore = 0;
        IsHalfWay = false;
        TouchStart = Vector2.zero;
        IsPaused = false;
        PreventKick = true;
        ConsecutiveMakesYou = 0;
        ConsecutiveMakesOpp = 0;
        Makes = 0;
        Misses = 0;
        NetImpactHappened = false;
        GoalieSlide = 0;
        HitGlove = false;
        IsOTQuit = false;
        CameraSwaySpeed = 4;
        CameraSwayAmp = 0.5f;
        CameraSway = Vector2.zero;
        ShooterCameraSway = Vector2.zero;
        ShooterCameraSwayAmp = 0;
        ShooterCameraSwaySpeed = 0;
        ShooterCameraSwayKickPower = 0;
        OppSwitchTrigger = false;
        GloveTargetPosition = Vector2.zero;
        CurrentRound = 0;
    }

    /// <summary>
    /// Builds the prefix describing you to an opponent: ball item, ball tier, glove item, glove
    /// tier, glove size and popularity, separated by ",,,". With the pro pack, a ball item of 0 is
    /// sent as 99, which the receiver's ChooseBall shows as the diamond ball.
    /// </summary>
    public virtual void MatchPrefixGenerate()
    {
        var EquipmentItems = new int[Sport.Equipment.Length];
        var EquipmentTiers = new int[Sport.Equipment.Length];
        
        for(var i = 0; i < Sport.Equipment.Length ; i++)
        {
            EquipmentItems[i] = Saver.GetInt("CurrentEquipment" + i);
            EquipmentTiers[i] = Saver.GetInt("CurrentTier" + i);
        }
        
        if(EquipmentItems[0] == 0)
            if(Saver.GetBoolean("ProPack"))
            {
                EquipmentItems[0] = 99;
                EquipmentTiers[0] = 0;
            }
        
        Menus.MatchPrefix = EquipmentItems[0] + ",,," + EquipmentTiers[0] + ",,," + EquipmentItems[1] + ",,," + EquipmentTiers[1] + ",,," + YourGloveSize + ",,," + Saver.GetInt("Popularity");
    }

    /// <summary>
    /// Reads the opponent's prefix in the same field order, but only while still in the menu,
    /// before the match scene is set up.
    /// </summary>
    public virtual void MatchPrefixOpponent(UnityScript.Lang.Array OpponentPrefix)
    {
        if(Menus.GameMode == 0)
        {
            ChooseBall(false, int.Parse(OpponentPrefix[0].ToString()), int.Parse(OpponentPrefix[1].ToString()));
            ChooseGlove(false, int.Parse(OpponentPrefix[2].ToString()), int.Parse(OpponentPrefix[3].ToString()));
            OppGloveSize = float.Parse(OpponentPrefix[4].ToString());
            OpponentPopularity = int.Parse(OpponentPrefix[5].ToString());
            
            SetNames(Menus.PlayerName + "," + Menus.OpponentName);
        }
    }

    /// <summary>
    /// Replays the opponent's recorded log against you. Rounds are split on "`", and after the last
    /// round the list restarts from the first, so the replay never runs out. Each round lasts until
    /// your role changes.
    /// </summary>
    public virtual IEnumerator SimMatch()
    {        
        var Rounds = Regex.Split(Menus.MatchActionOpp, "`");
        var LastGoalie = IsGoalie;
        
        for(var i = 0 ; i < Rounds.Length ; i++)
        {
            var PlayerKickTick = 1;
            var MoveOn = true;
            
            if(IsGoalie == true)
            {
                // While you keep goal, the recorded round is the opponent shooting. After the
                // split and rejoin, Values[0] is the role, Values[1] the delay since the round
                // began, and Values[2] to Values[6] the kick.
                var Points = Regex.Split(Rounds[i], ",,");
                
                var Fired = false;
                
                while(LastGoalie == IsGoalie)
                {
                    if(Fired == false)
                    {
                        var Values = Regex.Split(string.Join(",", Points), ",");
                        
                        yield return new WaitForSeconds(float.Parse(Values[1]));
                        
                        StartCoroutine(ReceiveKickOpp(Values[2] + "," + Values[3] + "," + Values[4] + "," + Values[5] + "," + Values[6]));
                        
                        Fired = true;
                    }
                    else
                        yield return null;
                }
            }
            else
            {
                // While you shoot, the round is the opponent's keeper log: the waiting positions
                // before the first "k", then the flight positions relative to the ball, then the
                // after-result positions.
                var Action = Regex.Split(Rounds[i], "k");
                var PlayerKick = Regex.Split(Action[0], ",,");
                var PlayerPositions = Regex.Split(Action[1], ",,");
                var OppPositions = Regex.Split(Action[2], ",,");
                
                var OppPositionsTick = 0;
                var PlayerPositionsTick = 0;
                var PlayerPositionsProcess = new Vector2();
                
                while(LastGoalie == IsGoalie)
                {
                    yield return new WaitForSeconds(0.1f);
                    
                    // The waiting positions play back and forth. Index 0 holds the role word, so
                    // the tick bounces between 1 and Length - 1; with five entries it runs 1, 2,
                    // 3, 4, 3, 2, 1, 2 and so on.
                    if(PlayerKickTick == PlayerKick.Length - 1)
                        MoveOn = false;
                    else if(PlayerKickTick == 1)
                        MoveOn = true;
                    
                    if(Kicked == false)
                        ReceiveGlovePosition(PlayerKick[PlayerKickTick]);
                    else
                        if(ResultIsIn == false)
                        {
                            var RelVector = Regex.Split(PlayerPositions[PlayerPositionsTick], ",");
                            
                            // Flight positions advance one per tick. When they run out, the last
                            // offset eases toward zero, so the glove closes on the ball.
                            if(PlayerPositionsTick < PlayerPositions.Length - 1)
                            {
                                ReceiveGlovePosition((float.Parse(RelVector[0]) + Ball.transform.position.x).ToString() + "," + (float.Parse(RelVector[1]) + Ball.transform.position.y).ToString());
                                
                                PlayerPositionsProcess = new Vector2(float.Parse(RelVector[0]), float.Parse(RelVector[1]));
                                PlayerPositionsTick++;
                            }
                            else
                            {
                                PlayerPositionsProcess = Vector2.Lerp(PlayerPositionsProcess, Vector2.zero, Time.deltaTime * 4);
                                
                                ReceiveGlovePosition((PlayerPositionsProcess.x + Ball.transform.position.x).ToString() + "," + (PlayerPositionsProcess.y + Ball.transform.position.y).ToString());
                            }
                        }
                        else
                        {
                            var RelVector = Regex.Split(OppPositions[OppPositionsTick], ",");
                            ReceiveGlovePosition((float.Parse(RelVector[0]) + Ball.transform.position.x).ToString() + "," + (float.Parse(RelVector[1]) + Ball.transform.position.y).ToString());
                            
                            // After the result, the last recorded position is held once the list
                            // ends.
                            if(OppPositionsTick < OppPositions.Length - 1)
                                OppPositionsTick++;
                        }
                    
                    if(MoveOn == true)
                        PlayerKickTick++;
                    else
                        PlayerKickTick--;
                }
            }
            
            LastGoalie = IsGoalie;
            
            // Setting i to -1 makes the loop start again at round 0.
            if(i == Rounds.Length - 1)
                i = -1;
        }
    }

    /// <summary>
    /// In the playoffs, the matched opponent is entered in the bracket and shown for a second
    /// before the match loads.
    /// </summary>
    public virtual IEnumerator BeginGame(int Mode)
    {
        if(IsPlayoffs)
        {
            Sport.Plf_FoundPerson(Menus.OpponentName);
            
            ShowPlayoffs();
            
            yield return new WaitForSeconds(1);
        }
        
        StartCoroutine(Menu.LoadGame(Mode));
    }

    /// <summary>
    /// Builds a comma list of alternating keys and values for currency, wins, losses and practices,
    /// and stores it on Menus.
    /// </summary>
    public virtual void FlurryStatsGenerate()
    {
        Menus.FlurryStats = "Currency," + Saver.GetInt("Currency") + ",Wins," + Saver.GetInt("totalWins") + ",Losses," + Saver.GetInt("totalLosses") + ",Practices," + Saver.GetInt("totalPractices");
    }

    /// <summary>
    /// Maps purchase ids to coin packs of 400, 1200, 6000 and 20000. The pro pack is saved as a
    /// flag instead.
    /// </summary>
    public virtual void CompletePurchase(string message)
    {
        if(message == "coins1")
            AddCurrency(400);
        else if(message == "coins2")
            AddCurrency(1200);
        else if(message == "coins3")
            AddCurrency(6000);
        else if(message == "coins4")
            AddCurrency(20000);
        else if(message == "propack")
        {
            Saver.Set("ProPack", true);
            Saver.Save();
            // The chosen ball takes the pack's full stats at once.
            SetEquipment(0, Saver.GetInt("CurrentEquipment0"), Saver.GetInt("CurrentTier0"));
        }
    }

    /// <summary>
    /// The first prize is 50 coins. Later prizes are 10 to 19, because the integer Random.Range
    /// excludes its maximum.
    /// </summary>
    public virtual void PrizeClaimed(bool FirstPrize)
    {
        CoinAudio.Play();
        
        if(FirstPrize)
            AddCurrency(50);
        else
            AddCurrency(Random.Range(10, 20));
    }

    /// <summary>
    /// Once a second, recomputes the time left until the saved NextPrize date. At zero or below the
    /// timer reads CLAIM; otherwise it shows minutes and zero-padded seconds, so 125.7 s shows
    /// 2:05. Runs until stopped.
    /// </summary>
    public virtual IEnumerator PrizeCounter()
    {
        while(true)
        {
            yield return new WaitForSeconds(1);
            
            Menus.TimeUntilNextPrize = (float)(Saver.GetDate("NextPrize") - DateTime.Now).TotalSeconds;
            if(Menus.TimeUntilNextPrize <= 0)
                StorePrizeTimer.text = Loc.L("CLAIM");
            else
            {
                var Minutes = (int)Mathf.Floor(Menus.TimeUntilNextPrize / 60);
                var Seconds = (int)(Menus.TimeUntilNextPrize % 60);
                var ExtraZero = string.Empty;
                if(Seconds < 10)
                    ExtraZero = "0";
                
                StorePrizeTimer.text = Minutes + ":" + ExtraZero + Seconds;
            }
        }
    }

    /// <summary>
    /// Adds a possibly negative amount to the saved coins, updates the ticker and saves at once. A
    /// change of zero just refreshes the ticker.
    /// </summary>
    public virtual void AddCurrency(int Change)
    {
        var Current = Saver.GetInt("Currency");
        
        Current += Change;
        
        Saver.Set("Currency", Current);
        
        TickerCurrency.text = Current.ToString();
        
        Saver.Save();
    }

    /// <summary>
    /// Adds experience through Menus, then redraws the level text and a 51-unit bar scaled by
    /// progress.
    /// </summary>
    public virtual void AddXP(int Change)
    {
        Menu.AddExperience(Change);
        
        TickerLevel.text = Loc.L("Level") + " " + Menu.Level();
        
        var tr = TickerLevelFill.pixelInset;
        tr.width = Menu.Progress() * 51 * Settings.Scale;
        TickerLevelFill.pixelInset = tr;
    }

    /// <summary>
    /// Shows the friend count and the popularity, coloured from red through yellow to green. Red
    /// fades from 1 at 50 % to 0 at 100 %, and green rises from 0 at 0 % to 1 at 50 %, so 75 %
    /// gives (0.5, 1, 0).
    /// </summary>
    public virtual void AddFriends(int Total)
    {
        TickerFriends.text = Total.ToString();
        
        var MixRed = 1 - Mathf.Clamp((Saver.GetInt("Popularity") - 50) * 2 / 100.0f, 0, 1);
        var MixGreen = 0 + Mathf.Clamp(Saver.GetInt("Popularity") / 50.0f, 0, 1);
        
        TickerPopularity.text = Saver.GetInt("Popularity") + "%";
        TickerPopularity.material.color = new Color(MixRed, MixGreen, 0, 0.95f);
    }

    public virtual void GainedLevel(int Level)
    {
        Menus.HighScore("level", Menu.Level());
    }

    public virtual void UnlockCompleted(string Instance)
    {
        StartCoroutine(ShowEquipment());
    }

    /// <summary>
    /// Restarts the drawer animation, so a new choice overrides one that is still running.
    /// </summary>
    public virtual void SlideDrawers(int Drawer)
    {
        StopCoroutine("ExecuteDrawers");
        StartCoroutine("ExecuteDrawers", Drawer);
    }

    /// <summary>
    /// For three seconds, moves the chosen drawer toward open and every other drawer toward closed,
    /// at 250 × Scale pixels per second. Drawer 7 also pulls the left ticker out to -169 and drawer
    /// 8 the right ticker to 168.5; any other index returns them. An index that matches no drawer
    /// closes every drawer.
    /// </summary>
    public virtual IEnumerator ExecuteDrawers(int Drawer)
    {
        var Counter = 0f;
        while(Counter < 3)
        {
            for(var i = 0 ; i < Drawers.Length ; i++)
                if(i == Drawer)
                {
                    var Target = Drawers[i].pixelInset;
                    Target.x = Mathf.Clamp(Drawers[i].pixelInset.x + 250 * Settings.Scale * Time.deltaTime, DrawerClosed, DrawerOpen);
                    Drawers[i].pixelInset = Target;
                }
                else
                {
                    var Target = Drawers[i].pixelInset;
                    Target.x = Mathf.Clamp(Drawers[i].pixelInset.x - 250 * Settings.Scale * Time.deltaTime, DrawerClosed, DrawerOpen);
                    Drawers[i].pixelInset = Target;
                }
            
            if(Drawer == 7)
            {
                var Target = DrawerTickerLeft.pixelInset;
                Target.x = Mathf.Clamp(DrawerTickerLeft.pixelInset.x - 250 * Settings.Scale * Time.deltaTime, -169 * Settings.Scale, -154 * Settings.Scale);
                DrawerTickerLeft.pixelInset = Target;
            }
            else
            {
                var Target = DrawerTickerLeft.pixelInset;
                Target.x = Mathf.Clamp(DrawerTickerLeft.pixelInset.x + 250 * Settings.Scale * Time.deltaTime, -169 * Settings.Scale, -154 * Settings.Scale);
                DrawerTickerLeft.pixelInset = Target;
            }
            
            if(Drawer == 8)
            {
                var Target = DrawerTickerRight.pixelInset;
                Target.x = Mathf.Clamp(DrawerTickerRight.pixelInset.x + 250 * Settings.Scale * Time.deltaTime, 153.5f * Settings.Scale, 168.5f * Settings.Scale);
                DrawerTickerRight.pixelInset = Target;
            }
            else
            {
                var Target = DrawerTickerRight.pixelInset;
                Target.x = Mathf.Clamp(DrawerTickerRight.pixelInset.x - 250 * Settings.Scale * Time.deltaTime, 153.5f * Settings.Scale, 168.5f * Settings.Scale);
                DrawerTickerRight.pixelInset = Target;
            }
            
            Counter += Time.deltaTime;
            
            yield return null;
        }
    }

    /// <summary>
    /// Resets the menus, shows Play and opens drawer 0.
    /// </summary>
    public virtual void ShowPlay()
    {
        Menu.RestartMenus();
        Menu.Sho("Play");
        SlideDrawers(0);
    }

    /// <summary>
    /// Loads the playoff run and calls CallForRs(50) when NumRs is below 10. It then shows the
    /// bracket: the names for each round reached before the final, or the two finalists once the
    /// final is reached.
    /// </summary>
    public virtual void ShowPlayoffs()
    {
        Menu.RestartMenus();
        Menu.Sho("Playoffs");
        
        Sport.Plf_Load();
        if(Sport.NumRs() < 10)
            Sport.CallForRs(50);
        
        PlayoffsPrizeAmount.text = "+" + Sport.kPlfPrize;
        
        var Round = Sport.Plf_GetRound();
        PlayoffsRound.text = Loc.L("Round") + ": " + Round + "/" + Sport.kPlfRounds;
        
        if(Round < Sport.kPlfRounds)
        {
            Menu.Sho("PlayoffsNonChampionship");
            Menu.Hid("PlayoffsChampionship");
            
            for(var i = 1 ; i < Sport.kPlfRounds ; i++)
                if(i <= Round)
                    Menu.Get("PlayoffsNames" + i).guiText.text = Sport.Plf_NamesByRound(i);
                else
                    Menu.Get("PlayoffsNames" + i).guiText.text = string.Empty;
        }
        else
        {
            Menu.Hid("PlayoffsNonChampionship");
            Menu.Sho("PlayoffsChampionship");
            
            // The finalists arrive as one comma-separated string, and both parts must be present.
            var Finalists = Regex.Split(Sport.Plf_NamesByRound(Sport.kPlfRounds), ",");
            
            Menu.Get("PlayoffsNamesChamp1").guiText.text = Finalists[0];
            Menu.Get("PlayoffsNamesChamp2").guiText.text = Finalists[1];
        }
    }

    /// <summary>
    /// Maps a season team index from 0 to 14 to the item index used for that team's ball, glove and
    /// glove size. Any other index gives 24.
    /// </summary>
    public virtual int SeasonConvertOpponent(int TeamNum)
    {
        switch(TeamNum)
        {
            case 0: return 38;
            case 1: return 23;
            case 2: return 5;
            case 3: return 13;
            case 4: return 4;
            case 5: return 35;
            case 6: return 14;
            case 7: return 30;
            case 8: return 1;
            case 9: return 36;
            case 10: return 31;
            case 11: return 21;
            case 12: return 15;
            case 13: return 20;
            case 14: return 37;
            
            default: return 24;
        }
    }

    /// <summary>
    /// Shows the team picker when no season is running or the season is over. Otherwise it loads
    /// the season, equips the current opponent and shows the regular-season or playoff screen.
    /// </summary>
    public virtual void ShowSeason()
    {
        Menu.RestartMenus();
        
        if(!Sport.Ssn_InProgress() || (Sport.Ssn_CurWeek() > Sport.kSsnWeeksReg + Sport.kSsnPlfRounds))
            Menu.Sho("SeasonN");
        else
        {
            Sport.Ssn_Load();
            
            // The opponent's tier rises with season progress: floor(week / total weeks × 4) - 1,
            // never below 0. With 10 regular weeks and 3 playoff rounds, week 7 gives floor(2.15)
            // - 1 = 1.
            var OppRank = (int)Mathf.Clamp(Mathf.Floor((float)Sport.Ssn_CurWeek() / (Sport.kSsnWeeksReg + Sport.kSsnPlfRounds) * 4) - 1, 0, 999);
            
            ChooseBall(false, SeasonConvertOpponent(Sport.Ssn_CurOpponent()), OppRank);
            ChooseGlove(false, SeasonConvertOpponent(Sport.Ssn_CurOpponent()), OppRank);
            OppDifficulty = Sport.Ssn_CurDifficulty();
            OppBallCurve = OppDifficulty;
            OppGloveSize = CalculateGloveSize(SeasonConvertOpponent(Sport.Ssn_CurOpponent()), OppRank);
            
            if(Sport.Ssn_CurWeek() <= Sport.kSsnWeeksReg)
            {
                Menu.Sho("SeasonR");
                
                SeasonROppImage.texture = Menu.Get("SeasonNTeamImage" + Sport.Ssn_CurOpponent()).guiTexture.texture;
                
                SeasonRWeek.text = Loc.L("Week") + ": " + Sport.Ssn_CurWeek() + "/" + Sport.kSsnWeeksReg;
                SeasonRPrizeAmount.text = "+" + Sport.kSsnPrize;
                
                var Wins = Sport.Ssn_WinsForTeam(Sport.Ssn_CurOpponent());
                // Shows the record as wins-losses, where losses are the games played before this
                // week minus the wins. Week 5 with 3 wins shows 3-1.
                SeasonROppRecord.text = "(" + Wins + "-" + ((Sport.Ssn_CurWeek() - Wins) - 1) + ")";
                
                // Shows up to two divisions starting from SeasonStandingsPage, and blanks the
                // second column when only one division fits.
                for(var i = 0 ; i < 2 ; i++)
                    if(i < SeasonVisibleDivisions)
                    {
                        var TeamsText = string.Empty;
                        var RecordsText = string.Empty;
                        
                        var OrderedTeams = Sport.Ssn_OrderedDivision(i + SeasonStandingsPage);
                        for(var j = 0 ; j < Sport.kSsnTeamsPerDiv ; j++)
                        {
                            if(j != 0)
                            {
                                TeamsText += "\n";
                                RecordsText += "\n";
                            }
                            
                            TeamsText += Sport.teamNames[OrderedTeams[j]];
                            
                            var WinsOf = Sport.Ssn_WinsForTeam(OrderedTeams[j]);
                            
                            RecordsText += WinsOf + "-" + ((Sport.Ssn_CurWeek() - WinsOf) - 1);
                        }
                        
                        SeasonRStandingsDivisions[i].text = Sport.kSsnDivisions[i + SeasonStandingsPage];
                        SeasonRStandingsTeams[i].text = TeamsText;
                        SeasonRStandingsRecords[i].text = RecordsText;
                    }
                    else
                    {
                        SeasonRStandingsDivisions[i].text = string.Empty;
                        SeasonRStandingsTeams[i].text = string.Empty;
                        SeasonRStandingsRecords[i].text = string.Empty;
                    }
            }
            else
            {
                Menu.Sho("SeasonP");
                
                Menu.Get("SeasonPRound").guiText.text = Loc.L("Round") + ": " + (Sport.Ssn_CurWeek() - Sport.kSsnWeeksReg) + "/" + Sport.kSsnPlfRounds;
                Menu.Get("SeasonPPrizeAmount").guiText.text = "+" + Sport.kSsnPrize;
                
                // Playoff rows are filled up to the current round and blanked after it.
                for(var i = 1 ; i < Sport.kSsnPlfRounds + 1 ; i++)
                    if(i <= Sport.Ssn_CurWeek() - Sport.kSsnWeeksReg)
                        Menu.Get("SeasonPNames" + i).guiText.text = Sport.Ssn_PlayoffNames(i + Sport.kSsnWeeksReg);
                    else
                        Menu.Get("SeasonPNames" + i).guiText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Chooses the standings page that holds your division. With two divisions per page, division 3
    /// gives page 2.
    /// </summary>
    public virtual void SeasonShowYourDivision()
    {
        SeasonStandingsPage = (int)(Mathf.Floor(Sport.Ssn_DivisionForTeam(Sport.Ssn_YourTeam()) / SeasonVisibleDivisions) * SeasonVisibleDivisions);
    }

    /// <summary>
    /// Draws one page of three achievements plus the totals. Completed achievements are bright with
    /// the payout hidden; the others are dim and show their payout and progress. After one frame it
    /// dims the arrows on the first and last pages. Completion is rounded to a whole percent, so 5
    /// of 18 gives 28 %.
    /// </summary>
    public virtual IEnumerator ShowAchievements()
    {
        Menu.RestartMenus();
        Menu.Sho("Achievements");
        
        var CompletedNumber = 0;
        for(var i = 0 ; i < App.Achievements.Length ; i++)
            if(App.Achievements[i].Progress == 100)
                CompletedNumber++;
        
        var CompletionPercentage = (int)Mathf.Round((float)CompletedNumber / App.Achievements.Length * 100);
        
        AchievementsAllTrophies.text = Loc.L("Trophies").ToUpper() + ": " + CompletedNumber + "/" + App.Achievements.Length;
        AchievementsAllProgress.text = Loc.L("Completion").ToUpper() + ": " + CompletionPercentage + "%";
        
        for(var i = 0 ; i < 3 ; i++)
        {
            var Index = (AchievementsPage * 3) + i;
            
            if(App.Achievements.Length > Index)
            {
                AchievementsDescriptions[i].gameObject.SetActive(true);
                AchievementsTitles[i].gameObject.SetActive(true);
                AchievementsTrophies[i].gameObject.SetActive(true);
                
                AchievementsDescriptions[i].text = App.Achievements[Index].Description.ToUpper();
                AchievementsTitles[i].text = App.Achievements[Index].Name.ToUpper();
                AchievmentsPayouts[i].text = "+" + App.Achievements[Index].Value;
                
                var Progress = App.Achievements[Index].Progress;
                
                AchievementsProgresses[i].text = Mathf.Round(Progress) + "%";
                
                // Uses the same red-to-green mix as the popularity ticker.
                var MixRed = 1 - Mathf.Clamp((Progress - 50) * 2 / 100.0f, 0, 1);
                var MixGreen = 0 + Mathf.Clamp(Progress / 50.0f, 0, 1);
                
                AchievementsProgresses[i].material.color = new Color(MixRed, MixGreen, 0, 0.95f);
                
                AchievementsTrophies[i].texture = Trophies[App.Achievements[Index].TrophyImage];
                
                if(App.Achievements[Index].Progress != 100)
                {
                    AchievementsDescriptions[i].material.color = new Color(0.4f, 0.4f, 0.4f, 1);
                    AchievementsTitles[i].material.color = new Color(0.4f, 0.4f, 0.4f, 1);
                    AchievementsTrophies[i].color = new Color(0.12f, 0.12f, 0.12f, 0.35f);
                    
                    AchievementsCoins[i].gameObject.SetActive(true);
                    AchievmentsPayouts[i].gameObject.SetActive(true);
                    AchievementsProgresses[i].gameObject.SetActive(true);
                }
                else
                {
                    AchievementsDescriptions[i].material.color = new Color(1, 1, 1, 0.91f);
                    AchievementsTitles[i].material.color = new Color(1, 1, 1, 0.91f);
                    AchievementsTrophies[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    
                    AchievementsCoins[i].gameObject.SetActive(false);
                    AchievmentsPayouts[i].gameObject.SetActive(false);
                    AchievementsProgresses[i].gameObject.SetActive(false);
                }
            }
            else
            {
                AchievementsDescriptions[i].gameObject.SetActive(false);
                AchievementsTitles[i].gameObject.SetActive(false);
                AchievementsCoins[i].gameObject.SetActive(false);
                AchievmentsPayouts[i].gameObject.SetActive(false);
                AchievementsProgresses[i].gameObject.SetActive(false);
                AchievementsTrophies[i].gameObject.SetActive(false);
            }
        }
        
        var LeftColor = AchievementsArrowLeft.color;
        LeftColor.a = 0.5f;
        AchievementsArrowLeft.color = LeftColor;
        var RightColor = AchievementsArrowRight.color;
        RightColor.a = 0.5f;
        AchievementsArrowRight.color = RightColor;
        yield return null;
        if(AchievementsPage == 0)
        {
            LeftColor = AchievementsArrowLeft.color;
            LeftColor.a = 0.2f;
            AchievementsArrowLeft.color = LeftColor;
        }
        
        // The last page is (count - 1) / 3 in integer division, so 18 achievements make pages 0 to
        // 5.
        if(AchievementsPage == Mathf.FloorToInt((App.Achievements.Length - 1) / 3))
        {
            RightColor = AchievementsArrowRight.color;
            RightColor.a = 0.2f;
            AchievementsArrowRight.color = RightColor;
        }
    }

    /// <summary>
    /// Opening the more-games screen saves the seen flag for the current SeenMoreApps value and
    /// hides the badge.
    /// </summary>
    public virtual void ShowGames()
    {
        Menu.RestartMenus();
        
        Saver.Set("SeenMoreApps" + SeenMoreApps, true);
        Saver.Save();
        
        MainMoreBadge.gameObject.SetActive(false);
        MainMoreBadge.enabled = false;
        
        Menu.Sho("More");
        SlideDrawers(3);
    }

    public virtual void ShowStore()
    {
        Menu.RestartMenus();
        Menu.Sho("Store");
        
        SlideDrawers(7);
    }

    public virtual void ShowFriends()
    {
        Menu.RestartMenus();
        Menu.Sho("Friend");
        
        Menu.Get("FriendMyBoxCode").guiText.text = Saver.Get("code");
        SlideDrawers(8);
    }

    /// <summary>
    /// Puts every character on its own line, each followed by a newline, so "ABC" becomes
    /// "A\nB\nC\n".
    /// </summary>
    public virtual string VerticalText(string input)
    {
        var TextValue = new StringBuilder(input.Length * 2);
        
        for(var i = 0 ; i < input.Length ; i++)
            TextValue.Append(input[i]).Append("\n");
        
        return TextValue.ToString();
    }

    /// <summary>
    /// Redraws the equipment screen for the shown kind, item and tier, updating the upgrade grades,
    /// the 3D preview, the stat text and the bars. An item that is owned is equipped at once; so is
    /// item 0 at tier 0, and any item when you have the pro pack. A locked item shows its unlock
    /// price instead. After one frame the tier buttons are shaded, and they are hidden for the
    /// diamond ball.
    /// </summary>
    public virtual IEnumerator ShowEquipment()
    {
        var Item = EquipmentVisible[EquipmentKind];
        var Tier = TierVisible[EquipmentKind];
        
        // Clears an upgrade preview and shows the item's upgrade levels.
        DeactivateEquipmentUpgrades();
        for(var i = 0 ; i < Sport.Equipment[EquipmentKind].UpgradeCategories.Length ; i++)
            SetEquipmentUpgradeLevel(i, GetEquipmentUpgradeLevel(EquipmentKind, Item, i));
        
        if(EquipmentKind == 0)
        {
            SlideBall("1");
            ChooseBall(true, Item, Tier);
        }
        else if(EquipmentKind == 1)
        {
            SlideGlove("1");
            ChooseGlove(true, Item, Tier);
        }
        
        EquipmentName.text = Loc.L("Team" + EquipmentVisible[EquipmentKind]).ToUpper();
        
        for(var i = 0 ; i < Sport.Equipment[EquipmentKind].StatNames.Length ; i++)
        {
            EquipmentStatNames[i].text = VerticalText(Loc.L(Sport.Equipment[EquipmentKind].StatNames[i]).ToUpper());
            
            // Stat values show ×1000, and a stat of 1.0 fills a bar 165 × Scale high. Base 0.5 at
            // tier 2 is 0.82, shown as 820. The diamond ball always shows 1.
            var Stats = EquipmentStatsCalculate(EquipmentKind, Item, Tier, i);
            
            if(EquipmentKind == 0)
                if(EquipmentVisible[EquipmentKind] == 0)
                    if(Saver.GetBoolean("ProPack"))
                        Stats = 1;
            
            EquipmentStatValues[i].text = Mathf.Round(Stats * 1000).ToString();

            var tr = EquipmentFills[i].pixelInset;
            tr.height = 165 * Settings.Scale * Stats;
            EquipmentFills[i].pixelInset = tr;
        }
        
        if((Item != 0 || Tier != 0) && Menus.Unlocked("Equipment" + EquipmentKind + "_" + Item + "_" + Tier) == false && Saver.GetBoolean("ProPack") == false)
        {
            EquipmentSelect.gameObject.SetActive(true);
            EquipmentSelectText.gameObject.SetActive(false);
            
            EquipmentUnlockCoin.gameObject.SetActive(true);
            EquipmentUnlockCost.gameObject.SetActive(true);
            EquipmentUnlockCost.text = "-" + Menus.UnlockValue("Equipment" + EquipmentKind + "_" + Item + "_" + Tier);
        }
        else
        {
            EquipmentSelect.gameObject.SetActive(false);
            EquipmentSelectText.gameObject.SetActive(true);
            
            EquipmentUnlockCoin.gameObject.SetActive(false);
            EquipmentUnlockCost.gameObject.SetActive(false);
            
            SetEquipment(EquipmentKind, EquipmentVisible[EquipmentKind], TierVisible[EquipmentKind]);
        }
        
        yield return null;

        for(var i = 0 ; i < EquipmentButtons.Length ; i++)
            if(Tier != i)
                EquipmentButtons[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            else
                EquipmentButtons[i].color = new Color(0.15f, 0.15f, 0.15f, 0.5f);
        
        if(EquipmentKind == 0 && EquipmentVisible[EquipmentKind] == 0 && Saver.GetBoolean("ProPack"))
        {
            EquipmentName.text = Loc.L("Diamond Ball").ToUpper();
            
            EquipmentButtons[0].gameObject.SetActive(false);
            EquipmentButtons[1].gameObject.SetActive(false);
            EquipmentButtons[2].gameObject.SetActive(false);
            EquipmentButtons[3].gameObject.SetActive(false);
        }
        else
        {
            EquipmentButtons[0].gameObject.SetActive(true);
            EquipmentButtons[1].gameObject.SetActive(true);
            EquipmentButtons[2].gameObject.SetActive(true);
            EquipmentButtons[3].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Base stat plus 0.16 per tier, so tier 3 adds 0.48. Upgrade levels are not included.
    /// </summary>
    public virtual float EquipmentStatsCalculate(int Kind, int Item, int Tier, int Stat)
    {
        var Stats = Sport.Equipment[Kind].Items[Item].BaseStats[Stat];
        Stats += 0.16f * Tier;
        
        return Stats;
    }

    /// <summary>
    /// With the pro pack every upgrade counts as level 3, the maximum.
    /// </summary>
    public virtual int GetEquipmentUpgradeLevel(int Kind, int Item, int UpgradeCategory)
    {
        if(Saver.GetBoolean("ProPack"))
            return 3;
        
        return Saver.GetInt("UpgradeLevel" + Kind + "_" + Item + "_" + UpgradeCategory);
    }

    /// <summary>
    /// Saves the item and tier as the current choice for that kind and applies them. For the ball
    /// it also sets your power and curve, both 1 for the pro-pack diamond ball.
    /// </summary>
    public virtual void SetEquipment(int Kind, int Item, int Tier)
    {
        Saver.Set("CurrentEquipment" + Kind, Item);
        Saver.Set("CurrentTier" + Kind, Tier);
        
        if(Kind == 0)
        {
            ChooseBall(true, Item, Tier);
            
            YourBallPower = EquipmentStatsCalculate(Kind, Item, Tier, 0);
            YourBallCurve = EquipmentStatsCalculate(Kind, Item, Tier, 1);
            
            if(Item == 0)
                if(Saver.GetBoolean("ProPack"))
                {
                    YourBallPower = 1;
                    YourBallCurve = 1;
                }
        }
        else if(Kind == 1)
            ChooseGlove(true, Item, Tier);
        
        Saver.Save();
    }

    /// <summary>
    /// Shows a level from 0 to 3 as grade D to A, coloured red to green. Any other level leaves the
    /// text null and the colour fully transparent black.
    /// </summary>
    public virtual void SetEquipmentUpgradeLevel(int UpgradeType, int Level)
    {
        string Grade = null;
        Color GradeColor = new Color();
        
        if(Level == 0)
        {
            Grade = "D";
            GradeColor = new Color(1, 0, 0, 1);
        }
        else if(Level == 1)
        {
            Grade = "C";
            GradeColor = new Color(1, 0.5f, 0, 1);
        }
        else if(Level == 2)
        {
            Grade = "B";
            GradeColor = new Color(0.5f, 1, 0, 1);
        }
        else if(Level == 3)
        {
            Grade = "A";
            GradeColor = new Color(0, 1, 0, 1);
        }
        
        EquipmentUpgradeValues[UpgradeType].text = Grade;
        EquipmentUpgradeValues[UpgradeType].material.color = GradeColor;
    }
    
    /// <summary>
    /// Blinks an upgrade's overlay every 0.3 s until stopped by name.
    /// </summary>
    public virtual IEnumerator FlashEquipmentUpgrade(int UpgradeType)
    {
        while(true)
        {
            yield return new WaitForSeconds(0.3f);
            EquipmentUpgradeOverlays[UpgradeType].gameObject.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            EquipmentUpgradeOverlays[UpgradeType].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ends any upgrade preview: it clears the highlight, stops the blink and hides the cost,
    /// overlay and stat-preview pieces.
    /// </summary>
    public virtual void DeactivateEquipmentUpgrades()
    {
        EquipmentUpgradeHighlighted = -1;
        
        StopCoroutine("FlashEquipmentUpgrade");
        for(var i = 0 ; i < EquipmentUpgradeOverlays.Length ; i++)
        {
            EquipmentUpgradeOverlays[i].gameObject.SetActive(false);
            EquipmentUpgradeCoins[i].gameObject.SetActive(false);
            EquipmentUpgradeCosts[i].gameObject.SetActive(false);
            EquipmentUpgradeDarks[i].gameObject.SetActive(false);
        }
        
        for(var i = 0 ; i < Sport.Equipment[EquipmentKind].StatNames.Length ; i++)
        {
            EquipmentUpgradeArrows[i].gameObject.SetActive(false);
            EquipmentStatUpgradeValues[i].gameObject.SetActive(false);
            EquipmentUpgradeFills[i].gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Dropping out of a playoff match ends the playoff run.
    /// </summary>
    public virtual void YouDisconnected()
    {
        if(IsPlayoffs)
            Sport.Plf_Reset();
    }

    /// <summary>
    /// Restarts the result banner, so a new result replaces one that is still showing.
    /// </summary>
    public virtual void ShowResult(int Result)
    {
        StopCoroutine("ExecuteResult");
        StartCoroutine("ExecuteResult", Result);
    }

    /// <summary>
    /// Shows the miss (0), save (1) or goal (2) banner centred on the screen. The banner bounces
    /// between 0.25 and 1.05 of full size while a counter growing by 5.5 per second stays below 8,
    /// which takes about 1.45 s. It then shrinks by 10 per second and hides when its scale reaches
    /// zero.
    /// </summary>
    public virtual IEnumerator ExecuteResult(int Result)
    {
        var ResultGoal = Menu.Get("ResultGoal").guiTexture;
        var ResultMiss = Menu.Get("ResultMiss").guiTexture;
        var ResultSave = Menu.Get("ResultSave").guiTexture;
        ResultGoal.gameObject.SetActive(false);
        ResultMiss.gameObject.SetActive(false);
        ResultSave.gameObject.SetActive(false);
        
        var Counter = 0f;
        var ResultScale = 0.01f;
        
        GUITexture TargetTex = null;
        
        if(Result == 0)
            TargetTex = ResultMiss;
        else if(Result == 1)
            TargetTex = ResultSave;
        else if(Result == 2)
            TargetTex = ResultGoal;
        
        var OriginalRect = new Rect(-TargetTex.texture.width / 2, -TargetTex.texture.height / 2, TargetTex.texture.width, TargetTex.texture.height);
        
        TargetTex.gameObject.SetActive(true);
        
        while(ResultScale > 0)
        {
            Counter += 5.5f * Time.deltaTime;
            
            if(Counter < 8)
                ResultScale = Mathf.Abs(Mathf.Sin(Counter)) * 0.8f + 0.25f;
            else
                ResultScale -= Time.deltaTime * 10;
            
            TargetTex.pixelInset = new Rect(OriginalRect.x * ResultScale, OriginalRect.y * ResultScale, OriginalRect.width * ResultScale, OriginalRect.height * ResultScale);
            
            yield return null;
        }
        
        TargetTex.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles every menu button. The first chain matches on the current menu prefix and the button
    /// name. Achievements, Store and Pause are tested in a second chain, which runs even after the
    /// first chain matched.
    /// </summary>
    public virtual void ButtonWasPressed(string Name)
    {
        if(Menu.Begins("Popup"))
        {
            // The first button of a two-button popup confirms it. NewSeason resets the season, and
            // Paused quits the match, counting a season game as a loss.
            if(Name == "PopupTwo1")
            {
                if(Menus.PopupInstance == "NewSeason")
                {
                    Sport.Ssn_Reset();
                    ShowSeason();
                }
                else if(Menus.PopupInstance == "Paused")
                {
                    if(IsSeason)
                    {
                        var PreviousSeasonWeek = Sport.Ssn_CurWeek();
                        
                        Sport.Ssn_GameFinished(false);
                        
                        if(!Sport.Ssn_InProgress())
                            if(PreviousSeasonWeek == Sport.kSsnWeeksReg)
                                Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));
                            else if(PreviousSeasonWeek > Sport.kSsnWeeksReg)
                                Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));
                    }
                    
                    StartCoroutine(Menu.LoadGame(0));
                }
            }
            else if(Name == "PopupTwo2")
            {
                
            }
        }
        else if(Menu.Begins("Main"))
        {
            if(Name == "MainPlay")
                ShowPlay();
            else if(Name == "MainEquipment")
            {
                Menu.RestartMenus();
                Menu.Sho("Categories");
                SlideDrawers(1);
            }
            else if(Name == "MainTrophies")
            {
                Menu.RestartMenus();
                Menu.Sho("Accolades");
                SlideDrawers(2);
            }
            else if(Name == "MainGames")
                ShowGames();
            
            // Leaving the main screen slides the menu ball and glove away.
            SlideBall("0");
            SlideGlove("0");
        }
        else if(Name == "PlayoffsPlay")
            StartCoroutine(Menu.FindMatch(1));
        else if(Menu.Begins("Play"))
        {
            // Any Play choice clears the previous mode flags. Each mode needs a player name, and
            // without one it asks for a login.
            IsSeason = false;
            IsPlayoffs = false;
            
            if(Name == "PlayExhibition")
                if(Menus.PlayerName != string.Empty)
                    StartCoroutine(Menu.FindMatch(1));
                else
                    Menu.Login();
            else if(Name == "PlaySeason")
                if(Menus.PlayerName != string.Empty)
                {
                    IsSeason = true;

                    SeasonShowYourDivision();
                    ShowSeason();
                }
                else
                    Menu.Login();
            else if(Name == "PlayPlayoffs")
                if(Menus.PlayerName != string.Empty)
                {
                    IsPlayoffs = true;
                    
                    ShowPlayoffs();
                }
                else
                    Menu.Login();
        }
        else if(Menu.Begins("SeasonN"))
        {
            if(Menu.Begins("SeasonNTeamButton"))
            {
                Sport.Ssn_New(Menu.Trim());
                
                SeasonShowYourDivision();
                ShowSeason();
            }
        }
        else if(Menu.Begins("SeasonR"))
        {
            if(Name == "SeasonRPlay")
                StartCoroutine(Menu.LoadGame(-1));
            else if(Name == "SeasonRArrow")
            {
                // The standings arrow pages through the divisions and wraps back to the first
                // page.
                SeasonStandingsPage += SeasonVisibleDivisions;
                if(SeasonStandingsPage >= Sport.kSsnDivisions.Length)
                    SeasonStandingsPage = 0;
                
                ShowSeason();
            }
            else if(Name == "SeasonRNew")
                Menu.Popup2(Loc.L("S_NewSeason"), Loc.L("S_NewSeasonEx"), "NewSeason");
        }
        else if(Name == "SeasonPPlay")
            StartCoroutine(Menu.LoadGame(-1));
        else if(Menu.Begins("GameOver"))
        {
            if(Name == "GameOverQuit")
                StartCoroutine(Menu.LoadGame(0));
            else if(Name == "GameOverContinue")
                StartCoroutine(Menu.LoadGame(0));
            else if(Name == "GameOverVideo")
            {
                GameOverVideoMenu.gameObject.SetActive(false);
                StartCoroutine(Menu.RunVideo());
            }
        }
        else if(Menu.Begins("Equipment"))
        {
            if(Name == "EquipmentArrowLeft")
            {
                // The item arrows wrap around the list of items for the current kind.
                EquipmentVisible[EquipmentKind]--;
                if(EquipmentVisible[EquipmentKind] < 0)
                    EquipmentVisible[EquipmentKind] = Sport.Equipment[EquipmentKind].Items.Length - 1;
                
                StartCoroutine(ShowEquipment());
            }
            else if(Name == "EquipmentArrowRight")
            {
                EquipmentVisible[EquipmentKind]++;
                if(EquipmentVisible[EquipmentKind] >= Sport.Equipment[EquipmentKind].Items.Length)
                    EquipmentVisible[EquipmentKind] = 0;
                
                StartCoroutine(ShowEquipment());
            }
            else if(Name == "EquipmentSelect")
                Menus.UnlockTry("Equipment" + EquipmentKind + "_" + EquipmentVisible[EquipmentKind] + "_" + TierVisible[EquipmentKind]);
            else if(Name == "EquipmentBack")
                ShowPlay();
            else if(Menu.Begins("EquipmentButton"))
            {
                // The tier number comes from the pressed button's name, through Menu.Trim.
                TierVisible[EquipmentKind] = Menu.Trim();
                StartCoroutine(ShowEquipment());
            }
            else if(Menu.Begins("EquipmentUpgrade"))
            {
                var UpgradeCategory = Menu.Trim();
                var CurrentUpgradeLevel = GetEquipmentUpgradeLevel(EquipmentKind, EquipmentVisible[EquipmentKind], UpgradeCategory);
                // Cost grows with item and level: (item + 2)^1.6 × (level + 3)^1.6, plus the
                // category's cost scale × (item + 1) / 2, truncated. Item 1 at level 0 with a
                // scale of 10 gives 9^1.6 ≈ 33.6, plus 10, so 43.
                var UpgradeCost = (int)(Mathf.Pow((EquipmentVisible[EquipmentKind] + 2), 1.6f) * Mathf.Pow((CurrentUpgradeLevel + 3), 1.6f) + (Sport.Equipment[EquipmentKind].UpgradeCategories[UpgradeCategory].UpgradeCostScale * (EquipmentVisible[EquipmentKind] + 1) / 2));
                
                // A maxed upgrade only refreshes the screen.
                if(CurrentUpgradeLevel == 3)
                {
                    StartCoroutine(ShowEquipment());
                    return;
                }
                
                if(EquipmentUpgradeHighlighted != UpgradeCategory)
                {
                    // ShowEquipment runs up to its first yield right away, so its reset of the
                    // preview happens before the preview below is set up; doing these in the other
                    // order would wipe the preview. The preview blinks the overlay and shows the
                    // price and the next grade. For every stat the upgrade changes, it shows the
                    // gain ×1000 and a lengthened bar.
                    StartCoroutine(ShowEquipment());
                    
                    EquipmentUpgradeHighlighted = UpgradeCategory;
                    StartCoroutine("FlashEquipmentUpgrade", EquipmentUpgradeHighlighted);
                    EquipmentUpgradeOverlays[UpgradeCategory].gameObject.SetActive(true);
                    EquipmentUpgradeCoins[UpgradeCategory].gameObject.SetActive(true);
                    EquipmentUpgradeDarks[UpgradeCategory].gameObject.SetActive(true);
                    EquipmentUpgradeCosts[UpgradeCategory].gameObject.SetActive(true);
                    EquipmentUpgradeCosts[UpgradeCategory].text = "-" + UpgradeCost;
                    SetEquipmentUpgradeLevel(UpgradeCategory, CurrentUpgradeLevel + 1);
                    
                    for(var i = 0 ; i < Sport.Equipment[EquipmentKind].StatNames.Length ; i++)
                    {
                        var UpgradeAmount = Sport.Equipment[EquipmentKind].UpgradeCategories[UpgradeCategory].UpgradeAmount[i];
                        if(UpgradeAmount != 0)
                        {
                            EquipmentUpgradeArrows[i].gameObject.SetActive(true);
                            EquipmentStatUpgradeValues[i].gameObject.SetActive(true);
                            EquipmentStatUpgradeValues[i].text = (UpgradeAmount * 1000).ToString();
                            EquipmentUpgradeFills[i].gameObject.SetActive(true);
                            
                            var tr = EquipmentUpgradeFills[i].pixelInset;
                            tr.height = EquipmentFills[i].pixelInset.height + (UpgradeAmount * 165 * Settings.Scale);
                            EquipmentUpgradeFills[i].pixelInset = tr;
                        }
                    }
                }
                else
                    if(Saver.GetInt("Currency") >= UpgradeCost)
                    {
                        // A second tap buys the upgrade if you can afford it: the coins are taken,
                        // the new level is saved and the screen is redrawn. With too few coins
                        // nothing happens.
                        AddCurrency(-UpgradeCost);
                        Saver.Set("UpgradeLevel" + EquipmentKind + "_" + EquipmentVisible[EquipmentKind] + "_" + UpgradeCategory, CurrentUpgradeLevel + 1);
                        Saver.Save();
                        StartCoroutine(ShowEquipment());
                    }
            }
        }
        else if(Menu.Begins("Categories"))
        {
            Menu.RestartMenus();
            Menu.Sho("Equipment");
            
            // The kind comes from the category button's name: 0 for the ball and 1 for the glove.
            EquipmentKind = Menu.Trim();
            
            StartCoroutine(ShowEquipment());
        }
        else if(Menu.Begins("Accolades"))
        {
            if(Name == "AccoladesAchievements")
            {
                // The achievements list always opens on its first page.
                AchievementsPage = 0;
                StartCoroutine(ShowAchievements());
            }
            else if(Name == "AccoladesLeaderboards")
                Menu.ShowLeaderboards();
        }
        else if(Menu.Begins("Ticker"))
        {
            if(Name == "TickerGetMore")
                ShowStore();
            else if(Name == "TickerFriend")
                ShowFriends();
            
            SlideBall("0");
            SlideGlove("0");
        }
        
        if(Menu.Begins("Achievements"))
        {
            if(Name == "AchievementsArrowLeft")
                AchievementsPage = Mathf.Clamp(AchievementsPage - 1, 0, Mathf.FloorToInt((App.Achievements.Length - 1) / 3));
            else if(Name == "AchievementsArrowRight")
                AchievementsPage = Mathf.Clamp(AchievementsPage + 1, 0, Mathf.FloorToInt((App.Achievements.Length - 1) / 3));
            
            StartCoroutine(ShowAchievements());
        }
        else if(Menu.Begins("Store"))
        {
            if(Name == "StorePrize")
            {
                // A prize can only be claimed once its timer has run out.
                if(Menus.TimeUntilNextPrize <= 0)
                    StartCoroutine(Menu.ClaimPrizeHit(true));
            }
            else if(Name == "StoreOverlay0")
                Menu.Purchase("coins1");
            else if(Name == "StoreOverlay1")
                Menu.Purchase("coins2");
            else if(Name == "StoreOverlay2")
                Menu.Purchase("coins3");
            else if(Name == "StoreOverlay3")
                Menu.Purchase("coins4");
            else if(Name == "StoreProPack")
                Menu.Purchase("propack");
            else if(Name == "StoreRestore")
                Menu.Restore();
        }
        else if(Name == "Pause")
            Menu.Popup2(Loc.L("Paused"), Loc.L("QuitWarning"), "Paused", Loc.L("Quit"), Loc.L("Resume"));
    }
    
    #endregion

    #region Disposables
    public virtual void Main()
    {
    }
    #endregion
}
