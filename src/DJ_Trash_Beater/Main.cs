/*
 * Runs the whole game as one XNA Game: LoadContent builds the menu pages, controls, songs and
 * world props, then each frame Update polls input and hands off to UpdateMenu, UpdatePauseMenu or
 * UpdateGame, while Draw makes the matching choice among DrawMenu, DrawPauseMenu and DrawGame.
 * GameStarted, Paused and the Menu byte select the screen, and End, GameStartTimer, BreakTimer and
 * ToGameFade select the phase of a run. A run goes from the music page through a fade and a
 * countdown into GameStart, plays the playlist while trash is thrown from windows, and ends with
 * name entry, SaveScores and GameEnd, which resets everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WELREVEL;
using WELREVEL.Graphics;
using WELREVEL.Input;

namespace DJ_Trash_Beater
{
    /// <summary>
    /// This is the main class.
    /// </summary>
    class Main : Microsoft.Xna.Framework.Game
    {
        #region Variables
        /// <summary>
        /// Fixed virtual resolution handed to Screen.InitScreen in Initialize; the back button
        /// position and several layout values are computed from these at compile time.
        /// </summary>
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        //*** Screen states
        private readonly bool SafeMode;
        /// <summary>
        /// Values of the Menu byte. UpdateMenu and DrawMenu switch on it. SETTINGSMENU and
        /// TUTORIALMENU also count as in-game pages through InPausedMenu, and MENUTOGAMEFADE is the
        /// hand-off step that sets GameStarted and leaves the menus.
        /// </summary>
        private const byte INTRO = 0;
        private const byte MAINMENU = 1;
        private const byte MUSICMENU = 2;
        private const byte SETTINGSMENU = 3;
        private const byte TUTORIALMENU = 4;
        private const byte SCORESMENU = 5;
        private const byte CREDITSMENU = 6;
        private const byte GAMEENDSCORES = 7;
        private const byte MENUTOGAMEFADE = 8;

        //*** Tutorial menus
        private const byte TUTORIAL_BASIC = 0;
        /// <summary>
        /// Indexes into the tutorial select group and into mpTutorial's list of backgrounds.
        /// TutorialMenu holds one of these, is kept in step with sbTutorial_Basic's group value in
        /// UpdateMenu, and picks which of the five tutorial page textures DrawMenu shows.
        /// </summary>
        private const byte TUTORIAL_CONTROLS = 1;
        private const byte TUTORIAL_ADVANCED = 2;
        private const byte TUTORIAL_ADVANCED2 = 3;
        private const byte TUTORIAL_MUSIC = 4;

        //*** Menus constants
        private const int BACKBUTTON_W = 100;
        private const int BACKBUTTON_H = 40;
        /// <summary>
        /// Anchored 10 px from the bottom-right corner: with a 1280x720 screen and a 100x40 button,
        /// X = 1280 - 100 - 10 = 1170 and Y = 720 - 40 - 10 = 670.
        /// </summary>
        private const int BACKBUTTON_X = ScreenWidth - BACKBUTTON_W - 10;
        private const int BACKBUTTON_Y = ScreenHeight - BACKBUTTON_H - 10;
        private const int MAINMENUBUTTONS_X = 810;
        private const int MAINMENUBUTTONS_W = 500;
        private const int MAINMENUBUTTONS_H = 100;
        private const int TUTORIALBUTTONS_X = 1260;
        private const int PAUSEBUTTONS_X = 200;
        private const int PAUSELISTS_X = 940;
        private const int SETTINGS_X = 450;
        private const int SCORES_Y = 100;
        /// <summary>
        /// Number of songs the quick-play button picks at random. It is also the playlist cap while
        /// five-song mode (GameMode 2) is selected on the music page.
        /// </summary>
        private const int QPLAYRANDOMSONGCOUNT = 5;

        //*** In game constants
        private const float GAMESTARTTIME = 3;
        /// <summary>
        /// GAMESTARTTIME is the countdown in seconds after the fade-in, loaded into GameStartTimer
        /// by ResetValues. BREAKTIME is the pause after buying an update when the breather setting
        /// is on, applied through KeepBreak.
        /// </summary>
        private const float BREAKTIME = 2;
        /// <summary>
        /// A per-frame step, not per second: ToGameFade and AutoThrowAlpha rise by 0.01 on each
        /// update, so a full fade takes 100 frames. ChangeTheme uses half of it for the background
        /// cross-fades.
        /// </summary>
        private const float TOGAMEFADESPEED = 0.01f;
        /// <summary>
        /// Size of the thrower window grid. UpdateThrowing clamps WindowX and WindowY to 0..2,
        /// which matches three rows and three columns.
        /// </summary>
        private const int WINDOWSROWS = 3;
        private const int WINDOWSCOLUMNS = 3;
        private const int SCORECOUNT = 10;
        /// <summary>
        /// Length in seconds of a bought happy hour. NormalThrowTimer is set to it, and
        /// UpdateAllWindows counts it down by world frame time.
        /// </summary>
        private const float NORMALTHROWTIME = 60;
        /// <summary>
        /// Each unspent update point is worth ten score points at the end, as TotalScores and
        /// DrawEndScreen compute it.
        /// </summary>
        private const int UPDATEPOINTMULTIPLIER = 10;

        private GraphicsDeviceManager graphics;
        private Screen Screen;
        private Camera Camera;
        private World World;
        private MusicManager MM;
        private BackgroundControl BGControl, BuildingBGControl, FrontBGControl;
        private ParticleControl ParticleControl, FrontParticleControl, BackParticleControl;
        private ImageGroup BuildingParts;
        private Image Laser;
        private Tree LeftTree, RightTree;
        private Clouds CloudsControl;
        private Sparks SparksControl1, SparksControl2;
        private Sun Sun;
        private Smoke FrontSmoke, MidSmoke;
        private Random Rand;
        private SpriteFont SmallFont, ButtonFont, BigMenuFont, MenuTitleFont, SmallMenuFont, ScoreFont;
        /// <summary>
        /// GameStarted and Paused select the Update and Draw branch. FirstStart comes from settings
        /// and triggers the tutorial question once. CompactorRepairMode is on while the player
        /// picks which compactor to repair.
        /// </summary>
        private bool GameStarted, Paused, FirstStart, CompactorRepairMode;
        /// <summary>
        /// Current screen, one of the menu constants above. It is passed by ref to MenuPage.Update,
        /// so pages can change it.
        /// </summary>
        private byte Menu;
        private byte TutorialMenu;
        /// <summary>
        /// Fade from the menu into the game, from 0 to 1. While it is below 1, the screen is
        /// covered by a black overlay with alpha 1 - ToGameFade, and the music volume is scaled
        /// down by the same amount.
        /// </summary>
        private float ToGameFade;
        /// <summary>
        /// Seconds of countdown left before GameStart runs. Reaching exactly 0, together with
        /// BreakTimer at 0, is what moves UpdateGame into its active branch.
        /// </summary>
        private float GameStartTimer;
        /// <summary>
        /// Seconds of breather left after a purchase. When it reaches 0, UpdateGame calls
        /// UnFreezeGame.
        /// </summary>
        private float BreakTimer;
        private Player Player;
        private UpdateControl UC;
        private Texture2D Arrow;
        private End End;
        /// <summary>
        /// Difficulty step within a run, from 0 to 3. UpdateGame raises it as play time passes, and
        /// SetLevel applies it.
        /// </summary>
        private byte Level;
        private Difficulty Difficulty;
        /// <summary>
        /// Read live from the mode select group: 0 is normal, 1 is survivor (looping playlist, no
        /// updates) and 2 is five-song, as SetMode and the music page treat them.
        /// </summary>
        private int GameMode { get { return sbMusic_Normal.GetGroupIntValue(); } }
        /// <summary>
        /// Seconds per level step, set by SetMode: 180 for modes 0 and 2, and 60 for survivor.
        /// </summary>
        private int LevelInterval;
        /// <summary>
        /// One-shot latches, so the new-update and gloves-full sounds play once when a threshold is
        /// reached, and again only after it is lost and then regained.
        /// </summary>
        private bool Update1Sound, Update2Sound, Update3Sound, Update4Sound, GlovesFilledSound;
        private SoundEffect NewUpdate, GlovesFull;
        private Texture2D HappyHour;
        /// <summary>
        /// Tilt of the two happy-hour signs in radians. On each active frame it eases toward
        /// -PiOver4 while happy hour runs and back to PiOver4 otherwise. DrawGame draws the pair
        /// mirrored, with +angle and -angle.
        /// </summary>
        private float HappyHourAngle = MathHelper.PiOver4;
        /// <summary>
        /// Indexed by (int)End - 1 in DrawEndScreen, so slot k shows the end state whose enum value
        /// is k + 1.
        /// </summary>
        private Texture2D[] EndScreens = new Texture2D[5];
        /// <summary>
        /// Cleared at the start of every UpdateGame and set by whichever branch needs the pointer.
        /// Draw paints the cursor texture last when it is true, and DrawGame draws the aiming arrow
        /// only when it is false.
        /// </summary>
        private bool ShowCursor;
        private Texture2D Cursor;
        private Song MenuMusic, GameOverMusic;

        //*** Menu Pages
        private MenuPage mpMain, mpTutorial, mpSettings, mpMusic, mpPause, mpCredits, mpScores,
            mpEndScores, mpAskTutorial, mpGame, mpName;

        //**** Menu Buttons
        private ScreenKeyboard SKB;
        private MenuButton
            mbMain_Start, mbMain_Tutorial, mbMain_Settings, mbMain_Scores, mbMain_Credits, mbMain_Exit,
            mbMusic_Add, mbMusic_Remove, mbMusic_Play, mbMusic_QPlay, mbMusic_MoveUp, mbMusic_MoveDown,
            mbPause_Resume, mbPause_Tutorial, mbPause_Settings, mbPause_MainMenu, mbPause_Quit, mbPause_MoveUp, mbPause_MoveDown,
            mbAskTutorial_Yes, mbAskTutorial_No, mbGame_Yes, mbGame_No, mbName_Keyboard, mbName_Next;
        private SelectButton
            sbTutorial_Basic, sbTutorial_Controls, sbTutorial_Advanced, sbTutorial_Advanced2, sbTutorial_Music,
            sbScores_Easy, sbScores_Medium, sbScores_Hard, sbScores_Normal, sbScores_Survivor, sbScores_FiveSong,
            sbMusic_Easy, sbMusic_Medium, sbMusic_Hard, sbMusic_Normal, sbMusic_Survivor, sbMusic_FiveSong;
        private MenuCheckbox
            cSettings_FullScreen, cSettings_AutoThrow, cSettings_KeepMouseOnScreen, cSettings_AutoPause, cSettings_AutoDetect,
            cSettings_TrashHelp, cSettings_Mouse, cSettings_Keyboard1, cSettings_Keyboard2, cSettings_Keyboard3, cSettings_Break;
        private Listbox ltbMusic_Music, ltbMusic_Play, ltbPause_Played, ltbPause_Play;
        private Volumebar vbSettings_Music, vbSettings_Sound;

        //**** Menu pictures
        private ImageGroup Logo;
        private Texture2D MainMenuGuy;
        //**** Menu lists
        private HideControl[] hcScores;
        
        //**** Serializers
        private SettingsControl SettingsC;
        private ScoreControl ScoreC;
        
        //******** Game Variables ******
        private WallCollection WallCollection;
        private int WindowX, WindowY;
        /// <summary>
        /// Auto throw timing in seconds, set by ResetValues. After AutoThrowTime (10) without a
        /// throw, the first automatic throw fires, then one more every AutoThrowInterval (2) until
        /// a beat throw clears AutoThrow.
        /// </summary>
        private float AutoThrowInterval, AutoThrowTime;
        /// <summary>
        /// ThrowDelay is the minimum gap between throws and is set per level. ThrowTimer counts
        /// real time since the last throw. NormalThrowTimer is the remaining happy-hour time.
        /// </summary>
        float ThrowDelay, ThrowTimer, NormalThrowTimer;
        /// <summary>
        /// AutoThrow marks that the automatic cadence has started. AutoThrowSelected records that
        /// the player answered the in-game auto throw question; ResetValues leaves it alone, so the
        /// question is asked once per program run.
        /// </summary>
        bool AutoThrow, AutoThrowSelected;
        /// <summary>
        /// Opacity of the auto throw question box, stepped up or down in DrawGame.
        /// </summary>
        float AutoThrowAlpha;
        private byte NextThrowArea;
        //******** Credits Variables ***
        private VideoPlayer CreditsPlayer;
        private Video CreditsVideo;
        private Texture2D SHLogo;
        //******** Pause Menu Variables ***
        private float LaserRotation;
        /// <summary>
        /// Strip and label textures that DrawScoreHud assembles into the score, sanity and
        /// update-point rows.
        /// </summary>
        private Texture2D Scores_HUD, Sanity_HUD, UPoints_HUD, Hud_Back, Hud_End;
        private ImageGroup RoadParts;
        #endregion

        /// <summary>
        /// True only on the settings and tutorial pages, which can be opened from the pause menu.
        /// While it is true, Update and Draw run the menu code even though GameStarted is set.
        /// </summary>
        private bool InPausedMenu { get { switch (Menu) { case SETTINGSMENU: case TUTORIALMENU: return true; default: return false; } } }
        /// <summary>
        /// Final score is the plain score plus ten per unspent update point. For example, 1500
        /// points and 40 update points give 1500 + 40 * 10 = 1900.
        /// </summary>
        private int TotalScores { get { return Player.Scores + Player.Money * UPDATEPOINTMULTIPLIER; } }

        #region Initialize
        /// <summary>
        /// Constructs the main screen.
        /// </summary>
        /// <param name="safeMode">Should plays allowed on not?</param>
        public Main(bool safeMode)
        {
            // The graphics device manager is created in the constructor, before Initialize, so the
            // device exists by the time LoadContent runs.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // In safe mode, LoadContent loads no intro clips or credits video, and the credits
            // page draws text instead.
            this.SafeMode = safeMode;
        }

        /// <summary>
        /// Initialize some stuff.
        /// </summary>
        protected override void Initialize()
        {
            // Sets up the window at the virtual resolution and hides the system mouse, because
            // Draw paints its own cursor texture.
            Screen.InitScreen(graphics, ScreenWidth, ScreenHeight, false);
            IsMouseVisible = false;
            Rand = new Random();

            CreditsPlayer = new VideoPlayer();

            //*** Initialize screen management
            Menu = INTRO;
            TutorialMenu = TUTORIAL_BASIC;

            //*** Initialize auto throw mode
            AutoThrowSelected = false;
            AutoThrowAlpha = 0;

            // Puts every per-run field at its starting value, so the first run starts from the
            // same state that GameEnd restores later.
            ResetValues();

            //**** Input events ***
            Inputs.AddEvent("Exit", Keys.F12, State.WasUp);

            // Named input events, polled later through Inputs.OnEvent. Several keys and buttons
            // are bound under one event name.
            Inputs.AddEvent("Pause", Keys.Escape, State.WasUp);
            Inputs.AddEvent("Pause", Keys.P, State.WasUp);
            Inputs.AddEvent("Pause", Keys.Pause, State.WasUp);
            Inputs.AddEvent("Pause", Buttons.Start, State.WasUp);

            // The gamepad Start button is bound to both the Pause and the Start events.
            Inputs.AddEvent("Start", Buttons.Start, State.WasUp);
            Inputs.AddEvent("Start", Keys.Enter, State.WasUp);

            // Any mouse button and most gamepad buttons skip the current intro clip. UpdateMenu
            // also passes KeyboardControl.AnyKey() as a skip.
            Inputs.AddEvent("SkipIntro", MouseButton.Mouse1, State.WasDown);
            Inputs.AddEvent("SkipIntro", MouseButton.Mouse2, State.WasDown);
            Inputs.AddEvent("SkipIntro", MouseButton.Mouse3, State.WasDown);
            Inputs.AddEvent("SkipIntro", MouseButton.Mouse4, State.WasDown);
            Inputs.AddEvent("SkipIntro", MouseButton.Mouse5, State.WasDown);
            Inputs.AddEvent("SkipIntro", Buttons.A, State.WasDown);
            Inputs.AddEvent("SkipIntro", Buttons.B, State.WasDown);
            Inputs.AddEvent("SkipIntro", Buttons.X, State.WasDown);
            Inputs.AddEvent("SkipIntro", Buttons.Y, State.WasDown);
            Inputs.AddEvent("SkipIntro", Buttons.Start, State.WasDown);
            Inputs.AddEvent("SkipIntro", Buttons.Back, State.WasDown);

            // Event that opens the update circle in UpdateGame and closes it again while it is
            // shown.
            Inputs.AddEvent("UpdateMenu", Keys.Enter, State.WasDown);
            Inputs.AddEvent("UpdateMenu", MouseButton.Mouse3, State.WasDown);
            Inputs.AddEvent("UpdateMenu", Keys.Tab, State.WasDown);

            Inputs.AddEvent("UpdateMenu", Buttons.Back, State.WasDown);
            
            // In repair mode, each of these picks one compactor: W picks index 0, A index 1, D
            // index 2 and S index 3. Each has a key, a face button and a D-pad direction.
            Inputs.AddEvent("UpdateW", Keys.W, State.WasDown);
            Inputs.AddEvent("UpdateA", Keys.A, State.WasDown);
            Inputs.AddEvent("UpdateS", Keys.S, State.WasDown);
            Inputs.AddEvent("UpdateD", Keys.D, State.WasDown);
            Inputs.AddEvent("UpdateW", Buttons.Y, State.WasDown);
            Inputs.AddEvent("UpdateA", Buttons.X, State.WasDown);
            Inputs.AddEvent("UpdateS", Buttons.A, State.WasDown);
            Inputs.AddEvent("UpdateD", Buttons.B, State.WasDown);
            Inputs.AddEvent("UpdateW", Buttons.DPadUp, State.WasDown);
            Inputs.AddEvent("UpdateA", Buttons.DPadLeft, State.WasDown);
            Inputs.AddEvent("UpdateS", Buttons.DPadDown, State.WasDown);
            Inputs.AddEvent("UpdateD", Buttons.DPadRight, State.WasDown);

            base.Initialize();
        }
        #endregion

        #region LoadContent
        /// <summary>
        /// Load the content and construct stuff.
        /// </summary>
        protected override void LoadContent()
        {
            // One SpriteBatch is shared by Screen and Camera. Draw begins and ends them one after
            // the other, never at the same time.
            SpriteBatch Spritebatch = new SpriteBatch(GraphicsDevice);
            Screen = new Screen(Spritebatch);
            Camera = new Camera(Spritebatch);
            // Inputs receives the camera right after it exists, and before any input event is read
            // in Update.
            Inputs.SetCamera(Camera);

            World = new World();

            TM.SetTextureManager(new TextureManager(GraphicsDevice, Content));
            // Settings and scores are read from these files and written back to them.
            // LoadSettings, SaveSettings and SaveScores all go through these two objects.
            SettingsC = new SettingsControl("Content/Settings.ini");
            ScoreC = new ScoreControl("Content/Scores.txt");
            WallCollection = new WallCollection();
            ParticleControl = new ParticleControl();
            FrontParticleControl = new ParticleControl();
            BackParticleControl = new ParticleControl();
            SoundManager.Init(Content);
            MM = new MusicManager();

            //*** Load Fonts ***
            SmallFont = Content.Load<SpriteFont>("Fonts/SmallFont");
            ButtonFont = Content.Load<SpriteFont>("Fonts/DefaultFont");
            BigMenuFont = Content.Load<SpriteFont>("Fonts/BigMenuFont");
            MenuTitleFont = Content.Load<SpriteFont>("Fonts/MenuTitleFont");
            SmallMenuFont = Content.Load<SpriteFont>("Fonts/SmallMenuFont");
            ScoreFont = Content.Load<SpriteFont>("Fonts/ScoreFont");

            //*** Load graphics ***
            Arrow = TM.Load("arrow");

            // Four logo layers at half scale. The two rings are centre-aligned, so the rotation
            // UpdateMenu applies to them (the inner ring slowly backward, the outer ring ten times
            // faster forward) spins each in place.
            Logo = new ImageGroup();
            Logo.Scale = .5f;
            Logo.Add(TM.Load("menu/logo/littlering"), new Vector2(160, 180));
            Logo.GetImage().Align = Align.Center;
            Logo.Add(TM.Load("menu/logo/bigring"), new Vector2(110, 110));
            Logo.GetImage().Align = Align.Center;
            Logo.Add(TM.Load("menu/logo/trashbeater"), new Vector2(92, 155));
            Logo.Add(TM.Load("menu/logo/dj"), new Vector2(50, 50));

            SHLogo = TM.Load("Menu/shlogo.png");
            MainMenuGuy = TM.Load("Menu/mainmenuguy");
            // Prepares the layers of trash that DrawMenu draws behind and in front of the
            // main-menu character.
            MenuTrashes.Init();

            // The menu song is kept in a field because UpdateMenu replays it whenever the menu is
            // idle. It is also added to the in-game music library below.
            MenuMusic = Content.Load<Song>("Music/dorviNix__Mr. Ernest Gorchazborg");
            GameOverMusic = Content.Load<Song>("Music/GameOver");
            Cursor = TM.Load("menu/cursor");

            //*** Create menu buttons ***
            mbMain_Start = new MenuButton("", null, MAINMENUBUTTONS_X, 60, MAINMENUBUTTONS_W, MAINMENUBUTTONS_H, TM.Load("Menu/start_off"), TM.Load("Menu/start_on"));
            // Main menu buttons stack 100 px apart at x = 810, from y = 60 down to 560.
            mbMain_Tutorial = new MenuButton("", null, MAINMENUBUTTONS_X, 160, MAINMENUBUTTONS_W, MAINMENUBUTTONS_H, TM.Load("Menu/help_off"), TM.Load("Menu/help_on"));
            mbMain_Settings = new MenuButton("", null, MAINMENUBUTTONS_X, 260, MAINMENUBUTTONS_W, MAINMENUBUTTONS_H, TM.Load("Menu/settings_off"), TM.Load("Menu/settings_on"));
            mbMain_Scores = new MenuButton("", null, MAINMENUBUTTONS_X, 360, MAINMENUBUTTONS_W, MAINMENUBUTTONS_H, TM.Load("Menu/scores_off"), TM.Load("Menu/scores_on"));
            mbMain_Credits = new MenuButton("", null, MAINMENUBUTTONS_X, 460, MAINMENUBUTTONS_W, MAINMENUBUTTONS_H, TM.Load("Menu/credits_off"), TM.Load("Menu/credits_on"));
            mbMain_Exit = new MenuButton("", null, MAINMENUBUTTONS_X, 560, MAINMENUBUTTONS_W, MAINMENUBUTTONS_H, TM.Load("Menu/exit_off"), TM.Load("Menu/exit_on"));

            //*** Back button
            MenuButton BackButton = new MenuButton("", null, BACKBUTTON_X, BACKBUTTON_Y, BACKBUTTON_W, BACKBUTTON_H, TM.Load("GUI/back_back"), TM.Load("Button_Select","GUI/button_select"));
            BackButton.LockLeftRightTab = false;

            //*** Backgrounds for lists
            TM.Load("Scroll_Back", "gui/scroll_back");
            // Shared GUI textures are registered under string keys, and the return value is not
            // kept. Other code can fetch them by key with TM.G.
            TM.Load("Scroll_Top", "gui/scroll_top");
            TM.Load("Scroll_Middle", "gui/scroll_middle");
            TM.Load("Scroll_Bottom", "gui/scroll_bottom");
            TM.Load("Button_Back", "gui/button_back");

            //*** Initialize tip text ***
            Tip.Font = SmallFont;

            //*** Main menu ***
            mpMain = new MenuPage();
            // Main page controls are added in the order Start, Tutorial, Settings, Scores,
            // Credits, Exit. UpdateMenu sets SelectedIndex 5 on the back event, which is Exit in
            // this order.
            mpMain.AddBackground(TM.Load("menu/mainback"));
            mpMain.Add("Start", mbMain_Start);
            mpMain.Add("Tutorial", mbMain_Tutorial);
            mpMain.Add("Settings", mbMain_Settings);
            mpMain.Add("Scores", mbMain_Scores);
            mpMain.Add("Credits", mbMain_Credits);
            mpMain.Add("Exit", mbMain_Exit);

            //*** Tutorial buttons ***
            mpTutorial = new MenuPage();
            // Five backgrounds, one per tutorial section. DrawMenu passes TutorialMenu to DrawBack
            // to choose one.
            for (int i = 1; i <= 5; i++)
            {
                mpTutorial.AddBackground(TM.Load("menu/tutorial/tutorial_pg" + i));
            }
            sbTutorial_Basic = new SelectButton("", null, TUTORIALBUTTONS_X, 520, TM.Load("Menu/tutorial/basic_off"), Screen.Dot, TM.Load("Menu/tutorial/basic_on"), Align.TopRight);
            sbTutorial_Controls = new SelectButton("", null, TUTORIALBUTTONS_X, 545, TM.Load("Menu/tutorial/controls_off"), Screen.Dot, TM.Load("Menu/tutorial/controls_on"), Align.TopRight);
            sbTutorial_Advanced = new SelectButton("", null, TUTORIALBUTTONS_X, 570, TM.Load("Menu/tutorial/advanced_off"), Screen.Dot, TM.Load("Menu/tutorial/advanced_on"), Align.TopRight);
            sbTutorial_Advanced2 = new SelectButton("", null, TUTORIALBUTTONS_X, 595, TM.Load("Menu/tutorial/advanced2_off"), Screen.Dot, TM.Load("Menu/tutorial/advanced2_on"), Align.TopRight);
            sbTutorial_Music = new SelectButton("", null, TUTORIALBUTTONS_X, 620, TM.Load("Menu/tutorial/music_off"), Screen.Dot, TM.Load("Menu/tutorial/music_on"), Align.TopRight);

            mpTutorial.Add("Basic", sbTutorial_Basic);
            // Passing sbTutorial_Basic as the extra argument joins these buttons into one radio
            // group, whose value is read and set through that first button.
            mpTutorial.Add("Controls", sbTutorial_Controls, sbTutorial_Basic);
            mpTutorial.Add("Advanced", sbTutorial_Advanced, sbTutorial_Basic);
            mpTutorial.Add("Advanced2", sbTutorial_Advanced2, sbTutorial_Basic);
            mpTutorial.Add("Music", sbTutorial_Music, sbTutorial_Basic);
            mpTutorial.SetBackButton(BackButton);
            //*** Music playlist editor ***
            mpMusic = new MenuPage();
            mpMusic.AddBackground(TM.Load("menu/startback"));

            // The library list on the left and the playlist on the right share one set of
            // textures. The second list fetches them by key with TM.G, so it has to be built after
            // the first list registers them.
            ltbMusic_Music = new Listbox(SmallFont, 20, 20, 510, 32, 20, new int[]{ 270, 120, 70 },
                TM.Load("TitleBack1","GUI/listbox_title1"), TM.Load("ListBack1","GUI/listbox_back1"),
                TM.Load("ItemBack1","GUI/listitem_Back1"), TM.Load("ItemHover1","GUI/listitem_hover"), TM.Load("ItemSelected1","GUI/listitem_selected1"));
            ltbMusic_Play = new Listbox(SmallFont, 730, 20, 510, 29, 20, new int[] { 270, 120, 70 },
                TM.G("TitleBack1"),TM.G("ListBack1"),
                TM.G("ItemBack1"),TM.G("ItemHover1"),TM.G("ItemSelected1"));
            ltbMusic_Music.ColumnTitles[0] = ltbMusic_Play.ColumnTitles[0] = "Title";
            ltbMusic_Music.ColumnTitles[1] = ltbMusic_Play.ColumnTitles[1] = "Artist";
            ltbMusic_Music.ColumnTitles[2] = ltbMusic_Play.ColumnTitles[2] = "Genre";
            ltbMusic_Music.ColumnTitles[3] = ltbMusic_Play.ColumnTitles[3] = "Time";
            ltbMusic_Music.AllowOrder = true;
            // Difficulty buttons (Easy, Medium, Hard) and mode buttons (Normal, Survivor,
            // FiveSong). Their group values become Difficulty and GameMode.
            sbMusic_Easy = new SelectButton("", null, 590, 380, TM.Load("gui/easy_off2"), TM.G("Button_Select"), TM.Load("gui/easy_on2"), Align.None);
            sbMusic_Medium = new SelectButton("", null, 590, 420, TM.Load("gui/medium_off2"), TM.G("Button_Select"), TM.Load("gui/medium_on2"), Align.None);
            sbMusic_Hard = new SelectButton("", null, 590, 460, TM.Load("gui/hard_off2"), TM.G("Button_Select"), TM.Load("gui/hard_on2"), Align.None);
            sbMusic_Normal = new SelectButton("", null, 590, 200, TM.Load("gui/normal_off2"), TM.G("Button_Select"), TM.Load("gui/normal_on2"), Align.None);
            sbMusic_Survivor = new SelectButton("", null, 590, 240, TM.Load("gui/survivor_off2"), TM.G("Button_Select"), TM.Load("gui/survivor_on2"), Align.None);
            sbMusic_FiveSong = new SelectButton("", null, 590, 280, TM.Load("gui/fivesong_off2"), TM.G("Button_Select"), TM.Load("gui/fivesong_on2"), Align.None);
            
            mbMusic_Add = new MenuButton("", null, 590, 60, TM.Load("gui/add_back"), TM.G("Button_Select"));
            mbMusic_Remove = new MenuButton("", null, 590, 110, TM.Load("gui/remove_back"), TM.G("Button_Select"));
            mbMusic_Play = new MenuButton("", null, 590, 530, TM.Load("gui/play_back"), TM.G("Button_Select"));
            mbMusic_QPlay = new MenuButton("", null, 590, 590, TM.Load("gui/qplay_back"), TM.G("Button_Select"));
            mbMusic_MoveUp = new MenuButton("", null, 740, 640, TM.Load("gui/moveup_back"), TM.G("Button_Select"));
            mbMusic_MoveDown = new MenuButton("", null, 850, 640, TM.Load("gui/movedown_back"), TM.G("Button_Select"));
            
            // Every music-page control locks automatic tab movement. The explicit LeftTab,
            // RightTab, UpTab and DownTab indexes set below then decide where focus moves.
            ltbMusic_Music.LockAllTabs = ltbMusic_Play.LockAllTabs =
                sbMusic_Easy.LockAllTabs = sbMusic_Medium.LockAllTabs = sbMusic_Hard.LockAllTabs =
                sbMusic_Normal.LockAllTabs = sbMusic_Survivor.LockAllTabs = sbMusic_FiveSong.LockAllTabs =
                mbMusic_Add.LockAllTabs = mbMusic_Remove.LockAllTabs = mbMusic_Play.LockAllTabs =
                mbMusic_QPlay.LockAllTabs = mbMusic_MoveUp.LockAllTabs = mbMusic_MoveDown.LockAllTabs =
                true;

            sbMusic_Normal.SelectColor = sbMusic_Survivor.SelectColor = sbMusic_FiveSong.SelectColor = sbMusic_Easy.SelectColor =
                sbMusic_Medium.SelectColor = sbMusic_Hard.SelectColor = Color.White;

            sbMusic_Normal.DrawSelectBehindBack = sbMusic_Survivor.DrawSelectBehindBack = sbMusic_FiveSong.DrawSelectBehindBack = sbMusic_Easy.DrawSelectBehindBack =
                sbMusic_Medium.DrawSelectBehindBack = sbMusic_Hard.DrawSelectBehindBack = false;

            mbMusic_Add.LeftTab = mbMusic_Remove.LeftTab = mbMusic_Play.LeftTab = mbMusic_QPlay.LeftTab =
                sbMusic_Normal.LeftTab = sbMusic_Survivor.LeftTab = sbMusic_FiveSong.LeftTab =
                sbMusic_Easy.LeftTab = sbMusic_Medium.LeftTab = sbMusic_Hard.LeftTab = 0;
            mbMusic_Add.RightTab = mbMusic_Remove.RightTab = mbMusic_Play.RightTab = mbMusic_QPlay.RightTab =
                sbMusic_Normal.RightTab = sbMusic_Survivor.RightTab = sbMusic_FiveSong.RightTab =
                sbMusic_Easy.RightTab = sbMusic_Medium.RightTab = sbMusic_Hard.RightTab = 8;
            mbMusic_MoveDown.UpTab = mbMusic_MoveUp.UpTab = 8;
            mbMusic_MoveDown.DownTab = mbMusic_MoveUp.DownTab = 11;
            ltbMusic_Music.RightTab = ltbMusic_Play.LeftTab = 9;

            mpMusic.Add("MusicList", ltbMusic_Music);
            mpMusic.Add("Add", mbMusic_Add);
            mpMusic.Add("Remove", mbMusic_Remove);
            mpMusic.Add("Normal", sbMusic_Normal);
            // Survivor and FiveSong join the Normal group, and Medium and Hard join the Easy
            // group, which gives two independent radio groups.
            mpMusic.Add("Survivor", sbMusic_Survivor,sbMusic_Normal);
            mpMusic.Add("FiveSong", sbMusic_FiveSong,sbMusic_Normal);
            mpMusic.Add("Easy", sbMusic_Easy);
            mpMusic.Add("Medium", sbMusic_Medium,sbMusic_Easy);
            mpMusic.Add("Hard", sbMusic_Hard,sbMusic_Easy);
            mpMusic.Add("Play", mbMusic_Play);
            mpMusic.Add("QPlay", mbMusic_QPlay);
            mpMusic.Add("PlayList", ltbMusic_Play);
            mpMusic.Add("MoveUp", mbMusic_MoveUp);
            mpMusic.Add("MoveDown", mbMusic_MoveDown);
            
            // Both groups start on their first member, Easy and Normal.
            sbMusic_Easy.SetGroupIntValue(0);
            sbMusic_Normal.SetGroupIntValue(0);

            mpMusic.SetBackButton(BackButton);
            // Title images above the mode and difficulty button columns.
            mpMusic.ImageGroup = new ImageGroup();
            mpMusic.ImageGroup.Add(TM.Load("gui/mode_title"), new Vector2(579, 165));
            mpMusic.ImageGroup.Add(TM.Load("gui/difficulty_title"), new Vector2(579, 345));

            //*** Settings menu ***
            mpSettings = new MenuPage();
            mpSettings.AddBackground(TM.Load("menu/settingsback"));

            // Settings checkboxes, 35 px apart. The first one registers the shared on and off
            // textures by key, and the rest fetch them with TM.G.
            cSettings_FullScreen = new MenuCheckbox("Full Screen", SmallFont, SETTINGS_X, 100, TM.Load("cbOff", "GUI/chk_off"), Screen.Dot, TM.Load("cbOn", "GUI/chk_on"));
            cSettings_AutoThrow = new MenuCheckbox("Auto throw", SmallFont, SETTINGS_X, 135, TM.G("cbOff"), Screen.Dot, TM.G("cbOn"));
            cSettings_KeepMouseOnScreen = new MenuCheckbox("Keep mouse on screen", SmallFont, SETTINGS_X, 170, TM.G("cbOff"), Screen.Dot, TM.G("cbOn"));
            cSettings_AutoPause = new MenuCheckbox("Auto pause game when become inactive", SmallFont, SETTINGS_X, 205, TM.G("cbOff"), Screen.Dot, TM.G("cbOn"));
            cSettings_TrashHelp = new MenuCheckbox("Show trash help", SmallFont, SETTINGS_X, 240, TM.G("cbOff"), Screen.Dot, TM.G("cbOn"));
            // Volume bars for music and sound. UpdateMenu copies the live volumes into them before
            // the page update and copies them back out afterwards.
            vbSettings_Music = new Volumebar("Music volume", SmallFont, 453, 405, 100, TM.Load("Volume", "gui/volume"), Screen.Dot);
            vbSettings_Sound = new Volumebar("Sound volume", SmallFont, 453, 435, 100, TM.G("Volume"), Screen.Dot);
            cSettings_AutoDetect = new MenuCheckbox("Allow auto detect controller", SmallFont, SETTINGS_X, 275, TM.G("cbOff"), Screen.Dot, TM.G("cbOn"));
            cSettings_Break = new MenuCheckbox("Take a breather after an update", SmallFont, SETTINGS_X, 310, TM.G("cbOff"), Screen.Dot, TM.G("cbOn"));
            
            // Control scheme radio group, led by cSettings_Mouse. Its group value from 0 to 3
            // becomes Player.ControlType and is stored as the "control" setting.
            cSettings_Mouse = new MenuCheckbox("Mouse - Mouse to aim and A - D to move", SmallFont, 425, 505, TM.Load("cbOff2", "GUI/chk_off2"), Screen.Dot, TM.Load("cbOn2", "GUI/chk_on2"));
            cSettings_Keyboard1 = new MenuCheckbox("Keyboard 1 - arrows to aim and A - D to move\nGamepad 1 - right stick to aim and left stick to move", SmallFont, 425, 545, TM.G("cbOff2"), Screen.Dot, TM.G("cbOn2"));
            cSettings_Keyboard2 = new MenuCheckbox("Keyboard 2 - arrows to choose destination and A - D to move\nGamepad 2 - right stick to choose destination and left stick to move", SmallFont, 425, 585, TM.G("cbOff2"), Screen.Dot, TM.G("cbOn2"));
            cSettings_Keyboard3 = new MenuCheckbox("Keyboard 3 - numpad to choose destination and A - D to move\nGamepad 3 - right stick to choose destination and left stick to move", SmallFont, 425, 625, TM.G("cbOff2"), Screen.Dot, TM.G("cbOn2"));
            
            mpSettings.Add("FullScreen", cSettings_FullScreen);
            mpSettings.Add("AutoThrow", cSettings_AutoThrow);
            mpSettings.Add("KeepMouseOnScreen", cSettings_KeepMouseOnScreen);
            mpSettings.Add("AutoPause", cSettings_AutoPause);
            mpSettings.Add("TrashHelp", cSettings_TrashHelp);
            mpSettings.Add("AutoDetect", cSettings_AutoDetect);
            mpSettings.Add("Break", cSettings_Break);
            mpSettings.Add("Music", vbSettings_Music);
            mpSettings.Add("Sound", vbSettings_Sound);
            mpSettings.Add("Mouse", cSettings_Mouse);
            mpSettings.Add("Keyboard1",cSettings_Keyboard1,cSettings_Mouse);
            mpSettings.Add("Keyboard2",cSettings_Keyboard2,cSettings_Mouse);
            mpSettings.Add("Keyboard3",cSettings_Keyboard3,cSettings_Mouse);
            mpSettings.SetBackButton(BackButton);

            cSettings_AutoDetect.TipText = "Allow game to detect controller";

            //*** Scores menu
            hcScores = new HideControl[SCORECOUNT];
            mpScores = new MenuPage();
            mpScores.AddBackground(TM.Load("ScoresBack", "menu/scoresback"));
            sbScores_Easy = new SelectButton("", null, 50, 10, TM.Load("gui/easy_off1"), TM.G("Button_Select"), TM.Load("gui/easy_on1"), Align.None);
            sbScores_Medium = new SelectButton("", null, 150, 10, TM.Load("gui/medium_off1"), TM.G("Button_Select"), TM.Load("gui/medium_on1"), Align.None);
            sbScores_Hard = new SelectButton("", null, 250, 10, TM.Load("gui/hard_off1"), TM.G("Button_Select"), TM.Load("gui/hard_on1"), Align.None);
            sbScores_Normal = new SelectButton("", null, 360, 10, TM.Load("gui/normal_off1"), TM.G("Button_Select"), TM.Load("gui/normal_on1"), Align.None);
            sbScores_Survivor = new SelectButton("", null, 460, 10, TM.Load("gui/survivor_off1"), TM.G("Button_Select"), TM.Load("gui/survivor_on1"), Align.None);
            sbScores_FiveSong = new SelectButton("", null, 560, 10, TM.Load("gui/fivesong_off1"), TM.G("Button_Select"), TM.Load("gui/fivesong_on1"), Align.None);
            sbScores_Easy.LockLeftRightTab = sbScores_Medium.LockLeftRightTab = 
                sbScores_Hard.LockLeftRightTab = sbScores_Normal.LockLeftRightTab = 
                sbScores_Survivor.LockLeftRightTab = sbScores_FiveSong.LockLeftRightTab = false;
            
            sbScores_FiveSong.SelectColor = sbScores_Survivor.SelectColor = sbScores_Normal.SelectColor =
                sbScores_Hard.SelectColor = sbScores_Medium.SelectColor = sbScores_Easy.SelectColor = Color.White;
            
            sbScores_FiveSong.DrawSelectBehindBack = sbScores_Survivor.DrawSelectBehindBack = sbScores_Normal.DrawSelectBehindBack =
                sbScores_Hard.DrawSelectBehindBack = sbScores_Medium.DrawSelectBehindBack = sbScores_Easy.DrawSelectBehindBack = false;
            
            mpScores.Add("Easy", sbScores_Easy);
            mpScores.Add("Medium", sbScores_Medium, sbScores_Easy);
            mpScores.Add("Hard", sbScores_Hard, sbScores_Easy);
            mpScores.Add("Normal", sbScores_Normal);
            mpScores.Add("Survivor", sbScores_Survivor, sbScores_Normal);
            mpScores.Add("FiveSong", sbScores_FiveSong, sbScores_Normal);

            // Both score filters start on Easy and Normal.
            sbScores_Easy.SetGroupIntValue(0);
            sbScores_Normal.SetGroupIntValue(0);
            // Ten invisible row controls, 50 px apart from y = 101 (101, 151, ... 551), make each
            // score row selectable. DrawMenu makes visible only as many as there are matching
            // scores.
            for (int i = 0; i < SCORECOUNT; i++)
            {
                hcScores[i] = new HideControl(0, 101 + i * 50, ScreenWidth, 48);
                mpScores.Add("Score" + i, hcScores[i]);
            }
            mpScores.SetBackButton(BackButton);

            //*** EndScores menu
            mpEndScores = new MenuPage();
            // The end-of-game score page reuses the scores background through its key.
            mpEndScores.AddBackground(TM.G("ScoresBack"));
            mpEndScores.SetBackButton(BackButton);

            //*** Credits menu
            mpCredits = new MenuPage();
            mpCredits.AddBackground(TM.Load("menu/creditsback"));
            mpCredits.SetBackButton(BackButton);

            //*** Pause menu ***
            mpPause = new MenuPage();
            mpPause.Fade = 1f;
            mbPause_Resume = new MenuButton("", ButtonFont, PAUSEBUTTONS_X, 200, TM.Load("GUI/resume_back"), TM.G("Button_Select"));
            mbPause_Tutorial = new MenuButton("", ButtonFont, PAUSEBUTTONS_X, 250, TM.Load("GUI/tutorial_back"), TM.G("Button_Select"));
            mbPause_Settings = new MenuButton("", ButtonFont, PAUSEBUTTONS_X, 300, TM.Load("GUI/settings_back"), TM.G("Button_Select"));
            mbPause_MainMenu = new MenuButton("", ButtonFont, PAUSEBUTTONS_X, 350, TM.Load("GUI/mainmenu_back"), TM.G("Button_Select"));
            mbPause_Quit = new MenuButton("", ButtonFont, PAUSEBUTTONS_X, 400, TM.Load("GUI/quit_back"), TM.G("Button_Select"));

            // Lists of already-played and still-to-play songs on the pause page. UpdateGame keeps
            // them in step with MM as songs advance.
            ltbPause_Played = new Listbox(SmallFont, PAUSELISTS_X, 70, 320, 10, 20, new int[]{ 270 },
                TM.Load("TitleBack2","GUI/listbox_title2"),TM.Load("ListBack2","GUI/listbox_back2"),
                TM.Load("ItemBack2","GUI/listitem_Back2"),TM.G("ItemHover1"),TM.Load("ItemSelected2","GUI/listitem_selected2"));
            ltbPause_Play = new Listbox(SmallFont, PAUSELISTS_X, 400, 320, 10, 20, new int[] { 270 },
                TM.G("TitleBack2"), TM.G("ListBack2"),
                TM.G("ItemBack2"), TM.G("ItemHover1"), TM.G("ItemSelected2"));
            ltbPause_Played.ColumnTitles[0] = ltbPause_Play.ColumnTitles[0] = "Title";
            ltbPause_Played.ColumnTitles[1] = ltbPause_Play.ColumnTitles[1] = "Time";
            mbPause_MoveUp = new MenuButton("", null, PAUSELISTS_X, 640, TM.Load("gui/moveup_back"), TM.G("Button_Select"));
            mbPause_MoveDown = new MenuButton("", null, 1050, 640, TM.Load("gui/movedown_back"), TM.G("Button_Select"));
            mbPause_MoveUp.LockAllTabs = mbPause_MoveDown.LockAllTabs = true;
            mbPause_MoveUp.UpTab = mbPause_MoveDown.UpTab;

            mpPause.Add("Resume", mbPause_Resume);
            mpPause.Add("Tutorial", mbPause_Tutorial);
            mpPause.Add("Settings", mbPause_Settings);
            mpPause.Add("MainMenu", mbPause_MainMenu);
            mpPause.Add("Quit", mbPause_Quit);
            mpPause.Add("PlayedList", ltbPause_Played);
            mpPause.Add("PlayList", ltbPause_Play);
            mpPause.Add("MoveUp", mbPause_MoveUp);
            mpPause.Add("MoveDown", mbPause_MoveDown);
            
            mpPause.ImageGroup = new ImageGroup();
            
            // Paused banner, centred at (640, 360).
            mpPause.ImageGroup.Add(TM.Load("menu/paused"), new Vector2(Screen.Width / 2, Screen.Height / 2));
            mpPause.ImageGroup.GetImage(0).Align = Align.Center;
            mpPause.ImageGroup.Add(TM.Load("menu/pause_back"), new Vector2(918, 44));

            //** Ask tutorial at first start
            mpAskTutorial = new MenuPage();
            // Yes/No question shown in MENUTOGAMEFADE only while FirstStart is set.
            mpAskTutorial.Fade = 1;
            mbAskTutorial_Yes = new MenuButton("", null, 520, 400, TM.Load("Button_Yes","gui/yes_back"), TM.G("Button_Select"));
            mbAskTutorial_No = new MenuButton("", null, 660, 400, TM.Load("Button_No","gui/no_back"), TM.G("Button_Select"));
            mbAskTutorial_No.LockLeftRightTab = mbAskTutorial_Yes.LockLeftRightTab = false;
            mpAskTutorial.Add("Yes", mbAskTutorial_Yes);
            mpAskTutorial.Add("No", mbAskTutorial_No);
            TM.Load("Msg_Back", "gui/msg_back");

            //** Ask tutorial in game
            mpGame = new MenuPage();
            mpGame.Fade = 1;
            // Yes/No buttons for the in-game auto throw question, at x = 1150 and x = 1210. They
            // sit inside the box that DrawGame paints at the top right.
            mbGame_Yes = new MenuButton("", null, Screen.Width - 130, 35, 50, 20, TM.G("Button_Yes"), TM.G("Button_Select"));
            mbGame_No = new MenuButton("", null, Screen.Width - 70, 35, 50, 20, TM.G("Button_No"), TM.G("Button_Select"));
            mpGame.Add("Yes", mbGame_Yes);
            mpGame.Add("No", mbGame_No);

            //** Name entry
            SKB = new ScreenKeyboard(0, 540, Screen.Dot, SmallFont);
            // Centres the on-screen keyboard horizontally, then shifts it 200 px to the right.
            SKB.PositionSize.X = (Screen.Width / 2 - SKB.PositionSize.Width / 2) + 200;
            mpName = new MenuPage();
            mpName.Fade = 1;
            mbName_Keyboard = new MenuButton("", ButtonFont, 1040, 660, 100, 40, TM.Load("Gui/Keyboard_Back"), TM.G("Button_Select"));
            mbName_Next = new MenuButton("", ButtonFont, 1160, 660, 100, 40, TM.Load("Gui/Next_Back"), TM.G("Button_Select"));
            mpName.Add("Next", mbName_Next);
            mpName.Add("Keyboard", mbName_Keyboard);

            //** Music
            sbMusic_Normal.TipText = "Normal mode";
            // Tips shown for the survivor and five-song mode buttons, describing the rules that
            // SetMode and the music page enforce.
            sbMusic_Survivor.TipText = "Survivor mode\nPlaylist will loop and you can't buy updates.";
            sbMusic_FiveSong.TipText = "Five song mode\nOnly five song playlist is allowed.\nIf you choose less than five songs, game will choose rest for you.";

            // Eleven songs form the library, each with a genre. The genre of the playing song
            // selects the sky, building, road, tree and sun themes in ChangeTheme.
            MM.AddSong("Mr. Ernest Gorchazborg", MenuMusic, Genre.Disco, "dorviNix");
            MM.AddSong("Dr. Jaeger", Content.Load<Song>("Music/dorviNix__Dr. Jaeger"), Genre.Classical, "dorviNix");
            MM.AddSong("IceWander", Content.Load<Song>("Music/dorviNix__IceWander"), Genre.Jazz, "dorviNix");
            MM.AddSong("Mental Mentos (extra fresh)", Content.Load<Song>("Music/dorviNix__Mental Mentos (extra fresh)"), Genre.Metal, "dorviNix");
            MM.AddSong("Point of no return in the abyss", Content.Load<Song>("Music/dorviNix__Point of no return in the abyss"), Genre.Punk, "dorviNix");
            MM.AddSong("Psychrist (downtempo mix)", Content.Load<Song>("Music/dorviNix__Psychrist (downtempo mix)"), Genre.Rock, "dorviNix");
            MM.AddSong("Qixumyzhonamol (kerko edit)", Content.Load<Song>("Music/dorviNix__Qixumyzhonamol (kerko edit)"), Genre.Techno, "dorviNix");
            MM.AddSong("Spacecakes", Content.Load<Song>("Music/dorviNix__Spacecakes"), Genre.Blues, "dorviNix");
            MM.AddSong("Technique overflow", Content.Load<Song>("Music/dorviNix__Technique overflow"), Genre.Jazz, "dorviNix");
            MM.AddSong("Transmorpher", Content.Load<Song>("Music/dorviNix__Transmorpher"), Genre.Metal, "dorviNix");
            MM.AddSong("Volleyjam", Content.Load<Song>("Music/dorviNix__Volleyjam"), Genre.Techno, "dorviNix");

            // The player receives the three particle layers, which DrawGame draws at different
            // depths.
            Player = new Player(SmallMenuFont, FrontParticleControl, ParticleControl, BackParticleControl);
            UC = new UpdateControl(Screen);
            NewUpdate = SoundManager.Load("bidum");
            GlovesFull = SoundManager.Load("dii");
            HappyHour = TM.Load("Player/happy");

            //*** Init static classes
            TrashCollection.Init();
            // Static game systems are set up once here. GameEnd calls their reset methods between
            // runs.
            Compactor.InitAll(ParticleControl, WallCollection);
            // Builds the 3x3 window grid that UpdateThrowing and SetWindows address as (column,
            // row).
            DJ_Trash_Beater.Window.InitWindows(WINDOWSROWS, WINDOWSCOLUMNS);  
            
            // Three layered backgrounds (sky, building and road), all with the same offset. Each
            // holds one entry per theme key.
            BGControl = new BackgroundControl(new Vector2(0, -325));
            BuildingBGControl = new BackgroundControl(new Vector2(0, -325));
            FrontBGControl = new BackgroundControl(new Vector2(0, -325));
            
            // Each layer starts on "NoneSky", the only entry with full alpha. The genre entries
            // start transparent, and ChangeTheme cross-fades to the key made from the filtered
            // genre name plus "Sky", so the keys must follow that pattern.
            BGControl.Current = "NoneSky";
            BGControl.AddBackground("NoneSky", TM.Load("World/m.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 255));
            BGControl.AddBackground("MetalSky", TM.Load("World/musiclayers/metal.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            BGControl.AddBackground("BluesSky", TM.Load("World/musiclayers/blues.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            BGControl.AddBackground("ClassicalSky", TM.Load("World/musiclayers/Classical.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            BGControl.AddBackground("JazzSky", TM.Load("World/musiclayers/Jazz.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            BGControl.AddBackground("PunkSky", TM.Load("World/musiclayers/Punk.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            BGControl.AddBackground("RockSky", TM.Load("World/musiclayers/Rock.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            BGControl.AddBackground("TechnoSky", TM.Load("World/musiclayers/Techno.png"), new Rectangle(0, 0, Camera.Viewport.Width, Camera.Viewport.Height), Vector2.Zero, new Color(255, 255, 255, 0));

            BuildingBGControl.Current = "NoneSky";
            BuildingBGControl.AddBackground("NoneSky", TM.Load("World/Building.png"), new Vector2(0, 20), Vector2.Zero, Color.White);
            BuildingBGControl.AddBackground("MetalSky", TM.Load("World/musicbuildings/metal.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));
            BuildingBGControl.AddBackground("BluesSky", TM.Load("World/musicbuildings/blues.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));
            BuildingBGControl.AddBackground("ClassicalSky", TM.Load("World/musicbuildings/Classical.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));
            BuildingBGControl.AddBackground("JazzSky", TM.Load("World/musicbuildings/Jazz.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));
            BuildingBGControl.AddBackground("PunkSky", TM.Load("World/musicbuildings/Punk.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));
            BuildingBGControl.AddBackground("RockSky", TM.Load("World/musicbuildings/Rock.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));
            BuildingBGControl.AddBackground("TechnoSky", TM.Load("World/musicbuildings/Techno.png"), new Vector2(0, 20), Vector2.Zero, new Color(255, 255, 255, 0));

            Texture2D roadTexture = TM.Load("World/Road.png");
            FrontBGControl.Current = "NoneSky";
            // The road layer is sized to the road texture and moved down: its top sits at
            // -Screen.Height / 2 + roadHeight / 2, so a 200 px tall texture gives -360 + 100 =
            // -260.
            FrontBGControl.AddBackground("NoneSky", roadTexture, new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, Color.White);
            FrontBGControl.AddBackground("MetalSky", TM.Load("World/musicroad/metal.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            FrontBGControl.AddBackground("BluesSky", TM.Load("World/musicroad/blues.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            FrontBGControl.AddBackground("ClassicalSky", TM.Load("World/musicroad/Classical.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            FrontBGControl.AddBackground("JazzSky", TM.Load("World/musicroad/Jazz.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            FrontBGControl.AddBackground("PunkSky", TM.Load("World/musicroad/Punk.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            FrontBGControl.AddBackground("RockSky", TM.Load("World/musicroad/Rock.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));
            FrontBGControl.AddBackground("TechnoSky", TM.Load("World/musicroad/Techno.png"), new Rectangle(0, (-Screen.Height / 2) + (roadTexture.Height / 2), roadTexture.Width, roadTexture.Height), Vector2.Zero, new Color(255, 255, 255, 0));

            // The LED sign's letters are built with the graphics device, so this call follows
            // device creation.
            LedDisplay.LoadLetters(GraphicsDevice);

            BuildingParts = new ImageGroup();
            //** Lights
            Image lightImage = new Image("World/Light/light_", ".png", 1, 0, 5, 0.1f);
            // One looping animated light is set up and then cloned for six positions: x of -155
            // and 130, each at y 290, 140 and -10.
            lightImage.Align = Align.Center;
            lightImage.OffsetScale = 1;
            lightImage.Loop = true;
            lightImage.Play = true;
            
            BuildingParts.Add(lightImage, new Vector2(-155, 290));
            BuildingParts.Add(lightImage.Clone(), new Vector2(-155, 140));
            BuildingParts.Add(lightImage.Clone(), new Vector2(-155, -10));
            BuildingParts.Add(lightImage.Clone(), new Vector2(130, 290));
            BuildingParts.Add(lightImage.Clone(), new Vector2(130, 140));
            BuildingParts.Add(lightImage.Clone(), new Vector2(130, -10));
            
            //** Lasers
            Texture2D laserTexture = TM.Load("World/valopyora1.png");
            Texture2D laserTextureMid = TM.Load("World/valopyora2.png");

            // Six laser wheels become BuildingParts images 6 to 11, following the six lights. The
            // loop below centres them, and UpdateGame turns each one by 0.005 rad per frame.
            BuildingParts.Add(laserTexture, new Vector2(-45, -180));
            BuildingParts.Add(laserTextureMid, new Vector2(-45, -235));
            BuildingParts.Add(laserTexture, new Vector2(-45, -290));
            
            BuildingParts.Add(laserTexture, new Vector2(25, -180));
            BuildingParts.Add(laserTextureMid, new Vector2(25, -235));
            BuildingParts.Add(laserTexture, new Vector2(25, -290));

            for (int i = 0; i < 6; i++)
            {
                BuildingParts.GetImage(6 + i).Align = Align.Center;
                BuildingParts.GetImage(6 + i).OffsetScale = .5f;
            }

            //** Hydrants
            Image hydrant = new Image("World/Water/water_", ".png", 2, 0, 15, 0.1f);
            hydrant.Align = Align.Center;
            hydrant.OffsetScale = 0.5f;

            BuildingParts.Add(hydrant, new Vector2(337, 150));
            BuildingParts.Add(hydrant.Clone(), new Vector2(-337, 150));
            // Mirrors the second hydrant so it faces the other way.
            BuildingParts.GetImage().Flip = SpriteEffects.FlipHorizontally;

            //** Top lights
            BuildingParts.Add(new Image("World/Cyclon_Light/Effects_animaatio_keskivalo", "", 2, 0, 63, 0.1f), new Vector2(0, 63));
            BuildingParts.GetImage().Align = Align.Center;
            // The first frame is held for 6.3 s instead of 0.1 s, so the animation rests there
            // before running through its other frames.
            BuildingParts.GetImage().CurrentAnimation.FrameList[0].FrameTime = 6.3f;
            BuildingParts.Add(BuildingParts.GetImage().Clone(), new Vector2(0, 360));
            BuildingParts.GetImage().Align = Align.Center;
            BuildingParts.GetImage().CurrentAnimation.FrameList[0].FrameTime = 6.3f;
            BuildingParts.Add(new Image("World/Cyclon_Light_red/Effects_animaatio_keskivalo", "", 2, 0, 63, 0.1f), new Vector2(0, 210));
            BuildingParts.GetImage().Align = Align.Center;
            BuildingParts.GetImage().CurrentAnimation.FrameList[0].FrameTime = 6.3f;
            // The red light runs its frames in reverse.
            BuildingParts.GetImage().CurrentAnimation.Reverse();

            //** Light columns
            Image lightColumn = new Image("World/Lightcolumn/light_", ".png", 2, 0, 12, 0.1f);
            lightColumn.OffsetScale = 0.575f;
            lightColumn.Align = Align.BottomRight;
            lightColumn.Flip = SpriteEffects.FlipHorizontally;
            BuildingParts.Add(lightColumn, new Vector2(-380, -325));
            // The second light column is a clone, flipped back to normal and aligned bottom-left,
            // for the right side of the building.
            lightColumn = lightColumn.Clone();
            lightColumn.Flip = SpriteEffects.None;
            lightColumn.Align = Align.BottomLeft;
            BuildingParts.Add(lightColumn, new Vector2(330, -325));

            Texture2D treeTexture = TM.Load("World/Tree/Tree.png");
            // Trees are placed at x = -640 + 150 = -490 and x = 640 - 100 = 540.
            LeftTree = new Tree(treeTexture, new Vector2(-Screen.Width / 2 + 150, -125));
            RightTree = new Tree(treeTexture, new Vector2(Screen.Width / 2 - 100, -125));
            LeftTree.Lights[0] = new Image("World/Tree/bush e/bush_e_", ".png", 2, 1, 24, 0.1f);
            LeftTree.Lights[1] = new Image("World/Tree/bush se/bush_se_", ".png", 2, 1, 24, 0.1f);
            LeftTree.Lights[2] = new Image("World/Tree/bush n/bush_n_", ".png", 2, 1, 24, 0.1f);
            LeftTree.Lights[3] = new Image("World/Tree/bush w/bush_w_", ".png", 2, 1, 24, 0.1f);
            LeftTree.Lights[4] = new Image("World/Tree/bush s/bush_s_", ".png", 2, 1, 24, 0.1f);
            // The right tree gets clones of the left tree's five light animations after they are
            // aligned, so both trees use the same settings.
            for (int i = 0; i < Tree.LightCount; i++)
            {
                LeftTree.Lights[i].Align = Align.Center;
                LeftTree.Lights[i].OffsetScale = 1;
                RightTree.Lights[i] = LeftTree.Lights[i].Clone();
            }

            CloudsControl = new Clouds();
            SparksControl1 = new Sparks(.005f, new Image("world/spark/Effects_Spark", "", 1, 0, 5, 0.1f));
            SparksControl2 = new Sparks(.01f, new Image("world/fly/Effects_Firefly", "", 1, 0, 5, 0.1f));

            Sun = new Sun(new Vector2(Camera.Width / 2 - 100, Camera.Height / 2 - 100));

            // Fog layers sit below the screen centre, at y = -500 and y = -450 for a 720 px
            // height, with alpha 90 and 100.
            FrontSmoke = new Smoke(TM.Load("World/lowfog_bw.png"), TM.Load("World/lowfog_bw.png"), new Vector2(0, -(Screen.Height / 2) - 140));
            MidSmoke = new Smoke(TM.Load("World/middlefog_bw.png"), TM.Load("World/middlefog_bw.png"), new Vector2(0, -(Screen.Height / 2) - 90));
            FrontSmoke.T1C = FrontSmoke.T2C = new Color(255, 255, 255, 90);
            MidSmoke.T1C = MidSmoke.T2C = new Color(255, 255, 255, 100);

            Laser = new Image("World/light_techno/light_techno",".png", 1, 0, 5, 0.1f);
            Laser.Align = Align.Bottom;

            RoadParts = new ImageGroup();
            RoadParts.Add(new Image("world/green_light/Effects_animaatio_VigerValo", "", 2, 0, 8, 0.1f), new Vector2(-528, -322));
            RoadParts.GetImage().CurrentAnimation.FrameList[0].FrameTime = 0.8f;
            // The green light is set to frame 1 before it is cloned for its two other positions.
            RoadParts.GetImage().CurrentAnimation.Frame = 1;
            RoadParts.Add(RoadParts.GetImage().Clone(), new Vector2(100, -322));
            RoadParts.Add(RoadParts.GetImage().Clone(), new Vector2(180, -322));
            RoadParts.Add(new Image("world/red_light/Effects_animaatio_PunaValo", "", 2, 0, 8, 0.1f), new Vector2(465, -322));
            RoadParts.GetImage().CurrentAnimation.FrameList[0].FrameTime = 0.8f;
            RoadParts.Add(RoadParts.GetImage().Clone(), new Vector2(-178, -322));
            RoadParts.Add(RoadParts.GetImage().Clone(), new Vector2(-265, -322));
            RoadParts.Add(new Image("world/Drain/Drain_Smoke", "", 1, 0, 9, 0.1f), new Vector2(330, -360));
            RoadParts.GetImage().Align = Align.Bottom;
            RoadParts.Add(RoadParts.GetImage().Clone(), new Vector2(-370, -360));

            Hud_Back = TM.Load("gui/points_back");
            Hud_End = TM.Load("gui/points_end");
            Scores_HUD = TM.Load("gui/scores_hud");
            Sanity_HUD = TM.Load("gui/sanity_hud");
            UPoints_HUD = TM.Load("gui/updatepoints_hud");

            // The slots are filled out of order. DrawEndScreen reads them with (int)End - 1.
            EndScreens[1] = TM.Load("menu/end_screens/end_broke");
            EndScreens[2] = TM.Load("menu/end_screens/end_drowned");
            EndScreens[4] = TM.Load("menu/end_screens/end_list");
            EndScreens[3] = TM.Load("menu/end_screens/end_sanity");
            EndScreens[0] = TM.Load("menu/end_screens/end_win");

            // Settings are read only after every control they fill, and the Player, have been
            // created.
            LoadSettings();
            // Intro clips are queued and started only outside safe mode. Menu is already set to
            // INTRO by Initialize.
            if (!SafeMode)
            {
                IntroPlayer.AddIntro(Content, "Logo", new Rectangle(200, 0, Screen.Width - 400, Screen.Height));
                IntroPlayer.AddIntro(Content, "Intro",Screen.Full);
                IntroPlayer.PlayFirst();
            }

            // The credits video is loaded only outside safe mode. The credits page plays it.
            if (!SafeMode)
            {
                CreditsVideo = Content.Load<Video>("Credits");
            }
        }
        #endregion

        #region UnloadContent
        /// <summary>
        /// Unload contents
        /// </summary>
        protected override void UnloadContent()
        {
            // Releases the textures loaded through TM.
            TM.Dispose();
        }
        #endregion

        #region Update
        /// <summary>
        /// Update whole game.
        /// </summary>
        /// <param name="gameTime">Time passed from earlier update call.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input is polled and world time is advanced before any branch reads events or frame
            // time. F12 exits from any screen.
            Inputs.Update();
            World.Update(gameTime);
            if (Inputs.OnEvent("Exit")) { EndGame(); }

            // With auto detect on, the latest input device sets the control scheme each frame:
            // gamepad or arrow keys choose 1, mouse use in menus chooses 0, and the numpad corner
            // keys choose 3. If several fire in one frame, the later check wins. The result is
            // copied into Player.ControlType.
            if (cSettings_AutoDetect.Value)
            {
                if (Inputs.ControlGamepad)
                {
                    cSettings_Mouse.SetGroupIntValue(1);
                }
                if (Inputs.MenuControlMouse)
                {
                    cSettings_Mouse.SetGroupIntValue(0);
                }
                if (KeyboardControl.GetState(Keys.Left) == State.Down || KeyboardControl.GetState(Keys.Right) == State.Down ||
                    KeyboardControl.GetState(Keys.Down) == State.Down || KeyboardControl.GetState(Keys.Up) == State.Down)
                {
                    cSettings_Mouse.SetGroupIntValue(1);
                }
                if (KeyboardControl.GetState(Keys.NumPad9) == State.Down || KeyboardControl.GetState(Keys.NumPad3) == State.Down ||
                    KeyboardControl.GetState(Keys.NumPad7) == State.Down || KeyboardControl.GetState(Keys.NumPad1) == State.Down)
                {
                    cSettings_Mouse.SetGroupIntValue(3);
                }
                Player.ControlType = (byte)cSettings_Mouse.GetGroupIntValue();
            }

            // Screen dispatch: the menus run whenever no game has started or a settings or
            // tutorial page is open over a game. Otherwise the pause menu runs while Paused is
            // set, and the game runs in all remaining cases. Draw makes the same test.
            if (!GameStarted || InPausedMenu)
            {
                UpdateMenu(gameTime);
            }
            else if (Paused)
            {
                UpdatePauseMenu(gameTime);
            }
            else if (GameStarted)
            {
                UpdateGame(gameTime);
            }
            base.Update(gameTime);
        }
        #endregion

        #region Update all game components
        private void UpdateGame(GameTime gameTime)
        {
            // Set when the player cancels repair mode, so the update circle is not updated a
            // second time in that frame.
            bool updateCircleReopened = false;
            // While the window is active and the setting is on, moves the system pointer to the
            // point KeepPointInRectangle returns for the full screen with a margin of 10.
            if (IsActive && cSettings_KeepMouseOnScreen.Value)
            {
                Point np = Posi.KeepPointInRectangle(MouseControl.MouseP(), Screen.Full, 10);
                Mouse.SetPosition(np.X, np.Y);
            }
            ShowCursor = false;
            // The game runs until End is set. After that, only name entry runs.
            if (End == End.None)
            {
                // Three phases: fully active when both timers are 0, a post-purchase break while
                // BreakTimer is positive, and otherwise the fade-in and start countdown.
                if (GameStartTimer == 0 && BreakTimer == 0)
                {
                    // The world simulates only outside the update circle and repair mode. Those
                    // two modes handle their own input further down.
                    if (!Paused && !UC.Show && !CompactorRepairMode)
                    {
                        MM.Update(World);
                        // WaitNext marks the moment to advance. The finished song is credited and
                        // moved to the played list, then the next playlist song starts, or in loop
                        // mode the played songs are appended back and the first one starts again.
                        // GameStart sets WaitNext, so the first song also starts here.
                        if (MM.WaitNext)
                        {
                            if (MM.CurrentMusic != null)
                            {
                                // Finishing a song pays 30 update points per minute, rounded away
                                // from zero. A 3:30 song gives 105, and a 2:01 song (60.5) gives
                                // 61.
                                Player.Money += (int)Math.Round(MM.CurrentMusic.Song.Duration.TotalMinutes * 30, MidpointRounding.AwayFromZero);
                                ltbPause_Played.Add(MusicManager.GetShortMusicStrings(MM.CurrentMusic));
                                MM.PlayedList.Add(MM.CurrentMusic);
                                MM.CurrentMusic = null;
                            }
                            if (MM.Count > 0)
                            {
                                MM.Play(0);
                                // The pause playlist drops its first row so it stays in step with
                                // MM after the first playlist song starts.
                                ltbPause_Play.RemoveAt(0);
                                ChangeTheme();
                            }
                            else if (MM.LoopMode)
                            {
                                // Survivor loop: played songs go back onto the end of the
                                // playlist, the pause lists are rebuilt from MM, and play restarts
                                // at index 0.
                                foreach (Music music in MM.PlayedList)
                                {
                                    MM.PlayList.Add(music);
                                }
                                MM.PlayedList.Clear();
                                ClearAndFillPauseLists();
                                MM.Play(0);
                                ltbPause_Play.RemoveAt(0);
                                ChangeTheme();
                            }
                            MM.WaitNext = false;
                        }
                        // Each frame closes a fifth of the gap to the target angle. Going from
                        // PiOver4 to -PiOver4, the first step is -PiOver2 / 5, and later steps get
                        // smaller.
                        if (NormalThrowTimer > 0)
                        {
                            HappyHourAngle += (-MathHelper.PiOver4 - HappyHourAngle) / 5;
                        }
                        else
                        {
                            HappyHourAngle += (MathHelper.PiOver4 - HappyHourAngle) / 5;
                        }
                        UpdateThrowing();
                        UpdateAllWindows();
                        BGControl.Update(World);
                        BuildingBGControl.Update(World);
                        FrontBGControl.Update(World);

                        Laser.Update(World.FrameTime);
                        LaserRotation += .01f;
                        RoadParts.Update(World.FrameTime);
                        BuildingParts.Update(World.FrameTime);
                        // Spectrum-driven frames. The first image follows the maximum of bands 0
                        // to 5, clamped to 0..1. The second follows band 43, scaled so 0.55 maps
                        // to the last frame: 0.275 gives half of Frames - 1, and values above 0.55
                        // are pinned to the last frame. Band 43 above 0.55 is also the beat that
                        // triggers throws in UpdateThrowing.
                        BuildingParts.GetImage(-2).Frame = (int)(Func.Clamp(MM.GetMaxFrequencies(0, 5), 0f, 1f) * BuildingParts.GetImage(-2).Frames);
                        BuildingParts.GetImage(-1).Frame = (int)(Func.Clamp(MM.GetMaxFrequencies(43, 43) / 0.55f, 0f, 1f) * (BuildingParts.GetImage(-1).Frames - 1));
                        if (MM.GetMaxFrequencies(43, 43) > 0.55f)
                        {
                            BuildingParts.GetImage(-1).Frame = BuildingParts.GetImage(-1).Frames - 1;
                        }
                        // Spins the six laser wheels, which are images 6 to 11.
                        for (int i = 0; i < 6; i++)
                        {
                            BuildingParts.GetImage(6 + i).OffsetRotation += 0.005f;
                        }
                        // The player updates before trash and compactors, so they see this frame's
                        // player state.
                        Player.Update(World);
                        TrashCollection.Update(World, Player, WallCollection);
                        Compactor.UpdateAll(World, Player);
                        ParticleControl.Update(World);
                        FrontParticleControl.Update(World);
                        BackParticleControl.Update(World);
                        LeftTree.Update(World, new Vector2(0, -325), Player.Position);
                        RightTree.Update(World, new Vector2(0, -325), Player.Position);
                        Sun.Update(World);
                        CloudsControl.Update(World, Camera);
                        SparksControl1.Update(World, Camera);
                        SparksControl2.Update(World, Camera);
                        MidSmoke.Update(World);
                        FrontSmoke.Update(World);
                        // After AutoThrowTime seconds without a throw, and until the player
                        // answers, the auto throw question is live. B, N or the No button turns
                        // the setting off. A, Y or the Yes button turns it on and saves it at
                        // once.
                        if (ThrowTimer > AutoThrowTime && !AutoThrowSelected)
                        {
                            if (!Inputs.ControlGamepad)
                            {
                                mpGame.Update();
                            }
                            if (GamePadControl.GetState(Buttons.B, PlayerIndex.One) == State.WasUp ||
                                KeyboardControl.GetState(Keys.N) == State.Down || mbGame_No.Hitted)
                            {
                                AutoThrowSelected = true;
                                cSettings_AutoThrow.Value = false;
                            }
                            if (GamePadControl.GetState(Buttons.A, PlayerIndex.One) == State.WasUp ||
                                KeyboardControl.GetState(Keys.Y) == State.Down || mbGame_Yes.Hitted)
                            {
                                AutoThrowSelected = true;
                                cSettings_AutoThrow.Value = true;
                                SettingsC.SetSettingBool("autothrow", true);
                                SettingsC.Save();
                            }
                        }
                        // The level rises when played time passes the next boundary, capped at 3.
                        // With 180 s steps, level 1 comes after 180 s, level 2 after 360 s and
                        // level 3 after 540 s. Survivor uses 60 s steps.
                        if ((Level + 1) * LevelInterval < World.PlayedTime.TotalSeconds && Level < 3)
                        {
                            Level++;
                            SetLevel();
                        }
                        //*** Update sounds ***
                        if (GameMode != 1)
                        {
                            // The most expensive tree is checked first, so only the highest newly
                            // affordable tier plays the sound. Dropping to a lower tier clears the
                            // latches above it, so regaining that tier plays the sound again. This
                            // is skipped in survivor mode, where nothing can be bought.
                            if (UC.CanBuyTree(3, Player.Money))
                            {
                                if (!Update4Sound)
                                {
                                    Update4Sound = true;
                                    NewUpdate.Play(SoundManager.Volume, 0, 0);
                                }
                            }
                            else if (UC.CanBuyTree(2, Player.Money))
                            {
                                if (!Update3Sound)
                                {
                                    Update3Sound = true;
                                    NewUpdate.Play(SoundManager.Volume, 0, 0);
                                }
                                Update4Sound = false;
                            }
                            else if (UC.CanBuyTree(1, Player.Money))
                            {
                                if (!Update2Sound)
                                {
                                    Update2Sound = true;
                                    NewUpdate.Play(SoundManager.Volume, 0, 0);
                                }
                                Update3Sound = false;
                                Update4Sound = false;
                            }
                            else if (UC.CanBuyTree(0, Player.Money))
                            {
                                if (!Update1Sound)
                                {
                                    Update1Sound = true;
                                    NewUpdate.Play(SoundManager.Volume, 0, 0);
                                }
                                Update2Sound = false;
                                Update3Sound = false;
                                Update4Sound = false;
                            }
                            else
                            {
                                Update1Sound = false;
                                Update2Sound = false;
                                Update3Sound = false;
                                Update4Sound = false;
                            }
                        }
                        //*** Gloves sound
                        if (!GlovesFilledSound && Player.TheHandEnergy == Player.TheHandMaxEnergy)
                        {
                            // The latch is set when the gloves fill and cleared once they drop
                            // below maximum, so the full sound plays once per refill.
                            GlovesFilledSound = true;
                            GlovesFull.Play(SoundManager.Volume, 0, 0);
                        }
                        else if (Player.TheHandEnergy < Player.TheHandMaxEnergy)
                        {
                            GlovesFilledSound = false;
                        }
                        if (Inputs.OnEvent("UpdateMenu"))
                        {
                            // The update circle opens only when at least one tree can be shown and
                            // the mode allows buying. Opening it freezes world time and music
                            // without setting Paused.
                            if (UC.CanShowTree(0, Player.Money) || UC.CanShowTree(1, Player.Money) ||
                                UC.CanShowTree(2, Player.Money) || UC.CanShowTree(3, Player.Money))
                            {
                                if (UC.CanBuyAny)
                                {
                                    FreezeGame();
                                    UC.Show = true;
                                }
                            }
                        }
                        //*** Check game overs
                        if (MM.PlaylistPlayed && TrashCollection.ActiveCount == 0 && GameMode != 1)
                        {
                            // A finished playlist with no trash left ends the run, except in
                            // survivor mode, where the playlist loops.
                            End = End.ListEnd;
                            MM.Stop();
                        }
                        // The end checks run in this order, and each one overwrites End. If
                        // several are true in one frame the last one wins: sanity at 0 together
                        // with over 300 trash gives DrownedInTrashes. Only the three losses switch
                        // to the game-over song.
                        if (Player.Sanity <= 0)
                        {
                            End = End.SanityDown;
                            MM.Stop();
                            MediaPlayer.Play(GameOverMusic);
                        }
                        if (Compactor.CountWorkingCompactors() == 0)
                        {
                            End = End.AllCompactorsBroken;
                            MM.Stop();
                            MediaPlayer.Play(GameOverMusic);
                        }
                        if (TrashCollection.Count > 300)
                        {
                            End = End.DrownedInTrashes;
                            MM.Stop();
                            MediaPlayer.Play(GameOverMusic);
                        }
                        // Winning requires update 8 to be bought (case 8 below sets its price at
                        // index 7 to 0) and no trash left.
                        if (UC.PointNeed[7] == 0 && TrashCollection.Count == 0)
                        {
                            End = End.Win;
                        }
                        // Pauses on the pause event, or when the window loses focus while auto
                        // pause is on.
                        if (Inputs.OnEvent("Pause") || (!IsActive && cSettings_AutoPause.Value))
                        {
                            PauseGame();
                        }
                    }
                    else if (UC.Show)
                    {
                        // While the update circle is shown, the same event that opened it closes
                        // it and unfreezes the game.
                        ShowCursor = true;
                        if (Inputs.OnEvent("UpdateMenu"))
                        {
                            UnFreezeGame();
                            UC.Show = false;
                        }
                    }
                    else if (CompactorRepairMode)
                    {
                        // Repair mode turns five vertical screen strips into targets. With a width
                        // of 1280: 0-140 is compactor 0, 150-300 is compactor 1, 980-1130 is
                        // compactor 3, 1140-1280 is compactor 2, and 490-790 cancels. W, A, D and
                        // S pick compactors 0, 1, 2 and 3. Only a damaged compactor (Health < 100)
                        // can be picked.
                        ShowCursor = true;
                        if ((Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(0, 0, 140, Screen.Height)) && MouseControl.GetState(MouseButton.Mouse1) == State.WasUp) || Inputs.OnEvent("UpdateW"))
                        {
                            if (Compactor.CompactorList[0].Health < 100)
                            {
                                Compactor.CompactorList[0].Repair();
                                CompactorRepairMode = false;

                                // Each repair charges the current repair price from PointNeed[0]
                                // and raises it by 10, so a price of 30 now makes the next repair
                                // cost 40. KeepBreak then starts the breather.
                                Player.Money -= UC.PointNeed[0];
                                UC.PointNeed[0] += 10;

                                KeepBreak();
                            }
                        }
                        if ((Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(150, 0, 150, Screen.Height))&& MouseControl.GetState(MouseButton.Mouse1) == State.WasUp) || Inputs.OnEvent("UpdateA"))
                        {
                            if (Compactor.CompactorList[1].Health < 100)
                            {
                                Compactor.CompactorList[1].Repair();
                                CompactorRepairMode = false;

                                Player.Money -= UC.PointNeed[0];
                                UC.PointNeed[0] += 10;

                                KeepBreak();
                            }
                        }
                        if ((Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width - 140, 0, 140, Screen.Height))&& MouseControl.GetState(MouseButton.Mouse1) == State.WasUp) || Inputs.OnEvent("UpdateD"))
                        {
                            if (Compactor.CompactorList[2].Health < 100)
                            {
                                Compactor.CompactorList[2].Repair();
                                CompactorRepairMode = false;

                                Player.Money -= UC.PointNeed[0];
                                UC.PointNeed[0] += 10;

                                KeepBreak();
                            }
                        }
                        if ((Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width - 300, 0, 150, Screen.Height))&& MouseControl.GetState(MouseButton.Mouse1) == State.WasUp) || Inputs.OnEvent("UpdateS"))
                        {
                            if (Compactor.CompactorList[3].Health < 100)
                            {
                                Compactor.CompactorList[3].Repair();
                                CompactorRepairMode = false;

                                Player.Money -= UC.PointNeed[0];
                                UC.PointNeed[0] += 10;

                                KeepBreak();
                            }
                        }
                        // Cancel: the centre strip, N or the gamepad Back button leaves repair
                        // mode and reopens the circle with CircleOpen set to Up.
                        if ((Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width / 2 - 150, 0, 300, Screen.Height)) && MouseControl.GetState(MouseButton.Mouse1) == State.WasUp) || KeyboardControl.GetState(Keys.N) == State.WasUp || GamePadControl.GetState(Buttons.Back, PlayerIndex.One) == State.WasDown)
                        {
                            CompactorRepairMode = false;
                            UC.Show = true;
                            UC.CircleOpen = Direction.Up;
                            updateCircleReopened = true;
                        }
                    }
                    // Skipped in the frame where the circle is reopened, so the circle does not
                    // also handle the cancel input.
                    if (!updateCircleReopened)
                    {
                        UC.Update(World, Player);
                    }

                    // ActiveUpdate is the circle entry the player picked. Each purchase checks
                    // CanBuy and pays NeedPoints. One-time updates also set their price slot
                    // (ActiveUpdate - 1) to 0.
                    switch (UC.ActiveUpdate)
                    {
                        case 0: // Do nothing
                            break;
                        case 1:// Repair compactors
                            if (UC.CanBuy(Player.Money))
                            {
                                if (Compactor.CompactorList[0].Health < 100 ||
                                    Compactor.CompactorList[1].Health < 100 ||
                                    Compactor.CompactorList[2].Health < 100 ||
                                    Compactor.CompactorList[3].Health < 100)
                                {
                                    // Repair is not paid here. This only enters repair mode, and
                                    // the charge happens when a compactor is chosen. If nothing is
                                    // damaged, the choice is dropped and the circle reopens.
                                    CompactorRepairMode = true;
                                }
                                else
                                {
                                    UC.ActiveUpdate = 0;

                                    UC.Show = true;
                                    UC.CircleOpen = Direction.Up;
                                    UC.TakeTimer = 0;
                                }
                            }
                            break;
                        // The plow sets the player's trash friction to 0.
                        case 2: // Buy plow
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                UC.PointNeed[UC.ActiveUpdate - 1] = 0;
                                Player.UpdatePlow = true;
                                Player.TrashFriction = 0;

                                KeepBreak();
                            }
                            break;
                        case 3: // Buy helmet
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                UC.PointNeed[UC.ActiveUpdate - 1] = 0;
                                Player.UpdateHelmet = true;
                                // The helmet doubles both sanity values, so 3/5 becomes 6/10.
                                Player.MaxSanity *= 2;
                                Player.Sanity *= 2;

                                KeepBreak();
                            }
                            break;
                        case 4: // Buy gloves
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                UC.PointNeed[UC.ActiveUpdate - 1] = 0;
                                Player.Weapons.Add(Weapon.TheHand);
                                // The gloves are added to the weapon list and equipped at once.
                                Player.Weapon = Weapon.TheHand;

                                KeepBreak();
                            }
                            break;
                        // Happy hour keeps its price, so it can be bought again. Each purchase
                        // restarts the 60 s timer.
                        case 5: // Buy happy hour
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                NormalThrowTimer = NORMALTHROWTIME;
                                
                                KeepBreak();
                            }
                            break;
                        case 6: // Buy speed
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                UC.PointNeed[UC.ActiveUpdate - 1] = 0;
                                // Speed is multiplied by 1.5. The price is then zeroed, so this
                                // applies once.
                                Player.Speed *= 1.5f;
                                Player.ActivateSpeed();

                                KeepBreak();
                            }
                            break;
                        case 7: // Buy solar power
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                UC.PointNeed[UC.ActiveUpdate - 1] = 0;
                                Player.InfiniteGlovesPower = true;
                                Player.UpdateSolar = true;

                                KeepBreak();
                            }
                            break;
                        // Buying this sets PointNeed[7] to 0, which is half of the win condition.
                        // Unlike the others, it resumes at once through ResumeGame instead of
                        // starting a breather.
                        case 8: // Buy compactors all trash types
                            if (UC.CanBuy(Player.Money))
                            {
                                Player.Money -= UC.NeedPoints;
                                UC.PointNeed[UC.ActiveUpdate - 1] = 0;
                                for (int i = 0; i < Compactor.CompactorCount; i++)
                                {
                                    Compactor.CompactorList[i].TakeAllTrashTypes = true;
                                }
                                ResumeGame();
                            }
                            break;
                    }
                }
                else if (BreakTimer > 0)
                {
                    // Counts down in real time and is clamped at 0. Reaching 0 restarts world time
                    // and music.
                    BreakTimer = Math.Max(BreakTimer - World.RealTime, 0);
                    if (BreakTimer == 0)
                    {
                        UnFreezeGame();
                    }
                }
                else
                {
                    // Fade-in: ToGameFade climbs 0.01 per frame while the music volume falls with
                    // it, so a volume setting of 0.8 at fade 0.5 plays at 0.4. Once the fade is
                    // complete, the countdown runs in real time. At 0 the volume is restored and
                    // GameStart sets up the run.
                    ToGameFade = Math.Min(ToGameFade + TOGAMEFADESPEED, 1);
                    MM.Volume = vbSettings_Music.Value * (1 - ToGameFade);
                    if (ToGameFade == 1f)
                    {
                        GameStartTimer = Math.Max(GameStartTimer - World.RealTime, 0);
                        if (GameStartTimer == 0)
                        {
                            MM.Volume = vbSettings_Music.Value;
                            GameStart();
                        }
                    }
                }
            }
            else
            {
                // Name entry after the run has ended. World time is stopped, and the on-screen
                // keyboard handles typing.
                if (!Inputs.ControlGamepad)
                {
                    mpName.Update();
                }
                World.TimerStop();
                ShowCursor = true;
                SKB.Update();
                // Tab or the Keyboard button hides that button and toggles the on-screen keyboard.
                // With a gamepad the keyboard is always kept open.
                if (KeyboardControl.GetState(Keys.Tab) == State.WasDown || mbName_Keyboard.Hitted)
                {
                    mbName_Keyboard.Visible = false;
                    SKB.Show = Func.Switch(SKB.Show);
                }
                if (Inputs.ControlGamepad)
                {
                    mbName_Keyboard.Visible = false;
                    SKB.Show = true;
                }
                // Confirming stores the score and moves to the end score list. Clearing
                // GameStarted hands the next frames to UpdateMenu.
                if (SKB.Ready || mbName_Next.Hitted)
                {
                    SKB.Ready = false;
                    Menu = GAMEENDSCORES;
                    GameStarted = false;
                    // An empty name is replaced by a default before saving.
                    if (SKB.Text == "")
                    {
                        SKB.Text = "DJ ";
                    }
                    SaveScores(SKB.Text);
                    // LastScores keeps the plain score for the extra row that DrawMenu prints when
                    // the rank falls outside the top ten.
                    Player.LastScores = Player.Scores;
                }
            }
        }

        /// <summary>
        /// Runs whichever page Menu names. Most pages follow the same pattern: update the page with
        /// Menu passed by ref, react to Hitted controls, and on Back change the page to MAINMENU.
        /// </summary>
        private void UpdateMenu(GameTime gameTime)
        {
            // Restarts the menu song whenever nothing is playing, outside the intro, and while no
            // game is running.
            if (Menu != INTRO && MediaPlayer.State != MediaState.Playing && !GameStarted)
            {
                MediaPlayer.Play(MenuMusic);
            }
            ShowCursor = true;
            switch (Menu)
            {
                case INTRO:
                    // Any key or skip event advances the intros. Once they have played, the main
                    // menu opens and the library list is built from MM.
                    IntroPlayer.Update(KeyboardControl.AnyKey() || Inputs.OnEvent("SkipIntro"));
                    if (IntroPlayer.Played)
                    {
                        Menu = MAINMENU;
                        MM.GetMusicFromMediaPlayer();
                        ClearAndFillMusicList();
                    }
                    break;
                case MAINMENU:
                    // The back event moves focus to index 5, which is the Exit button in mpMain's
                    // add order.
                    if (Inputs.OnEvent("Menu_Back"))
                    {
                        mpMain.SelectedIndex = 5;
                    }
                    mpMain.Update(ref Menu);
                    Logo.GetImage(0).OffsetRotation -= .001f;
                    Logo.GetImage(1).OffsetRotation += .01f;
                    Logo.Update(World.FrameTime);
                    MenuTrashes.Update(World, Screen);
                    if (mbMain_Start.Hitted)
                    {
                        mpMain.ChangePage(MUSICMENU);
                    }
                    if (mbMain_Tutorial.Hitted)
                    {
                        mpMain.ChangePage(TUTORIALMENU);
                    }
                    if (mbMain_Settings.Hitted)
                    {
                        mpMain.ChangePage(SETTINGSMENU);
                    }
                    if (mbMain_Scores.Hitted)
                    {
                        mpMain.ChangePage(SCORESMENU);
                    }
                    if (mbMain_Credits.Hitted)
                    {
                        mpMain.ChangePage(CREDITSMENU);
                    }
                    if (mbMain_Exit.Hitted)
                    {
                        EndGame();
                    }
                    break;

                case MUSICMENU:
                    mpMusic.Update(ref Menu);
                    // Choosing a library row moves it to the playlist at once, unless five-song
                    // mode already has five songs. Choosing a playlist row moves it back to the
                    // library.
                    if (ltbMusic_Music.Selection > -1) // Add to playlist
                    {
                        if (GameMode != 2 || ltbMusic_Play.Count < QPLAYRANDOMSONGCOUNT)
                        {
                            AddToPlaylist();
                        }
                    }
                    if (ltbMusic_Play.Selection > -1) // Move from playlist back to library
                    {
                        RemoveFromPlaylist();
                    }
                    if (mbMusic_Add.Hitted)
                    {
                        if (GameMode != 2 || ltbMusic_Play.Count < QPLAYRANDOMSONGCOUNT)
                        {
                            // The selected library index is restored after the move, so repeated
                            // presses add consecutive songs from the same position.
                            int selectedindex = ltbMusic_Music.Value;
                            AddToPlaylist();
                            ltbMusic_Music.Value = selectedindex;
                        }
                    }
                    if (mbMusic_Remove.Hitted)
                    {
                        int selectedindex = ltbMusic_Play.Value;
                        RemoveFromPlaylist();
                        ltbMusic_Play.Value = selectedindex;
                    }
                    if (mbMusic_MoveUp.Hitted)
                    {
                        // MM and the list box are reordered together, so MM's playlist order stays
                        // equal to the displayed order.
                        MM.MoveUp(ltbMusic_Play.Value);
                        ltbMusic_Play.MoveUp();
                    }
                    if (mbMusic_MoveDown.Hitted)
                    {
                        MM.MoveDown(ltbMusic_Play.Value);
                        ltbMusic_Play.MoveDown();
                    }
                    // The group index 0..2 is offset by one, so Easy (index 0) maps to enum value
                    // 1.
                    Difficulty = (Difficulty)(sbMusic_Easy.GetGroupIntValue() + 1);

                    if (mbMusic_Play.Hitted && MM.Count > 0)
                    {
                        if (GameMode == 2)
                        {
                            // Five-song mode: random library songs top the playlist up to five.
                            // Any rows past index 4 are then removed at index 5 until five remain.
                            // For example, three chosen songs get two random ones added.
                            for (int i = ltbMusic_Play.Count; i < 5; i++)
                            {
                                ltbMusic_Music.Value = Func.Clamp((int)(ltbMusic_Music.Count * Rand.NextDouble()), 0, ltbMusic_Music.Count - 1);
                                AddToPlaylist();
                            }
                            // The count is fixed before the loop because each removal lowers it.
                            int c = ltbMusic_Play.Count;
                            for (int i = 0; i < c - 5; i++)
                            {
                                ltbMusic_Play.Value = 5;
                                RemoveFromPlaylist();
                            }
                        }
                        mpMusic.ChangePage(MENUTOGAMEFADE);
                        // Sanity is set from the difficulty now, and again when GameStart calls
                        // SetDifficulty.
                        SetSanity();
                    }
                    if (mbMusic_QPlay.Hitted)
                    {
                        // Quick play rebuilds the library from MM, then moves up to five random
                        // songs, fewer if the library is smaller. Each pick leaves the library, so
                        // no song repeats. The library count is taken before the loop because
                        // every pick shrinks it.
                        ltbMusic_Play.Clear();
                        ClearAndFillMusicList();
                        int c = ltbMusic_Music.Count;
                        for (int i = 0; i < Math.Min(QPLAYRANDOMSONGCOUNT, c); i++)
                        {
                            // NextDouble is below 1, so the index stays below Count: 8 songs and a
                            // value of 0.99 give index 7.
                            ltbMusic_Music.Value = Func.Clamp((int)(ltbMusic_Music.Count * Rand.NextDouble()), 0, ltbMusic_Music.Count - 1);
                            AddToPlaylist();
                        }
                        mpMusic.ChangePage(MENUTOGAMEFADE);
                        SetSanity();
                    }
                    if (mpMusic.Back)
                    {
                        mpMusic.ChangePage(MAINMENU);
                    }
                    break;
                case TUTORIALMENU:
                    // TutorialMenu is pushed into the select group before the page update and read
                    // back afterwards, so the chosen section survives leaving and reopening the
                    // page.
                    sbTutorial_Basic.SetGroupIntValue(TutorialMenu);
                    mpTutorial.Update(ref Menu);
                    TutorialMenu = (byte)sbTutorial_Basic.GetGroupIntValue();
                    if (mpTutorial.Back)
                    {
                        mpTutorial.ChangePage(MAINMENU);
                    }
                    break;
                case SETTINGSMENU:
                    // The page edits copies: live volumes and the full-screen state are loaded
                    // into the controls, the page updates, and the values are written back. Full
                    // screen is applied only when its checkbox is clicked. Settings are saved on
                    // Back.
                    vbSettings_Music.Value = MM.Volume;
                    vbSettings_Sound.Value = SoundManager.Volume;
                    cSettings_FullScreen.Value = graphics.IsFullScreen;
                    mpSettings.Update(ref Menu);
                    MM.Volume = vbSettings_Music.Value;
                    SoundManager.Volume = vbSettings_Sound.Value;
                    if (cSettings_FullScreen.Hitted)
                    {
                        graphics.IsFullScreen = cSettings_FullScreen.Value;
                        graphics.ApplyChanges();
                    }
                    Player.ControlType = (byte)cSettings_Mouse.GetGroupIntValue();
                    if (mpSettings.Back)
                    {
                        mpSettings.ChangePage(MAINMENU);
                        SaveSettings();
                    }
                    break;
                case SCORESMENU:
                    mpScores.Update(ref Menu);
                    if (mpScores.Back)
                    {
                        mpScores.ChangePage(MAINMENU);
                    }
                    break;

                case CREDITSMENU:
                    mpCredits.Update(ref Menu);
                    // Outside safe mode, the credits video starts whenever it is not playing while
                    // this page is open.
                    if (!SafeMode && CreditsPlayer.State != MediaState.Playing)
                    {
                        CreditsPlayer.Play(CreditsVideo);
                    }
                    string link = "http://music.example/artist";
                    // The clickable area is the measured size of the link text at the position
                    // where DrawMenu draws it. A left click hands the link to the Windows URL
                    // handler through rundll32, and any exception is ignored.
                    if (Func.PointInRectangle(Inputs.Pointer, Posi.RectangleFromVectors(
                        new Vector2(Screen.Width / 3 * 2, Screen.Height / 2 - 15), ButtonFont.MeasureString(link))) &&
                        MouseControl.GetState(MouseButton.Mouse1) == State.WasUp)
                    {
                        try
                        {
                            System.Diagnostics.Process process = new System.Diagnostics.Process();
                            process.StartInfo.Arguments = "url.dll,FileProtocolHandler " + link;
                            process.StartInfo.FileName = "rundll32";
                            process.StartInfo.UseShellExecute = false;
                            process.Start();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (mpCredits.Back)
                    {
                        mpCredits.ChangePage(MAINMENU);
                    }
                    break;
                case GAMEENDSCORES:
                    mpEndScores.Update(ref Menu);
                    if (mpEndScores.Back)
                    {
                        mpEndScores.ChangePage(MAINMENU);
                        // GameEnd resets the finished run, rebuilds the library list and restarts
                        // the menu song.
                        GameEnd();
                        Menu = GAMEENDSCORES;
                    }
                    break;
                case MENUTOGAMEFADE:
                    // First run only: ask about the tutorial. Either answer sets GameStarted,
                    // clears FirstStart and saves it. Yes opens the tutorial over the starting
                    // game, and No goes straight in. Later runs start the game at once.
                    if (FirstStart) // Ask if tutorial
                    {
                        if (!Inputs.ControlGamepad)
                        {
                            mpAskTutorial.Update();
                        }
                        if (GamePadControl.GetState(Buttons.A, PlayerIndex.One) == State.WasUp ||
                            mbAskTutorial_Yes.Hitted || KeyboardControl.GetState(Keys.Y) == State.WasUp)
                        {
                            // With GameStarted set and Menu on TUTORIALMENU, InPausedMenu keeps
                            // the tutorial on screen. Leaving it hands the frames to UpdateGame,
                            // which begins the fade.
                            GameStarted = true;
                            Menu = TUTORIALMENU;
                            FirstStart = false;
                            SaveSettings();
                        }
                        else if (GamePadControl.GetState(Buttons.B, PlayerIndex.One) == State.WasUp ||
                            mbAskTutorial_No.Hitted || KeyboardControl.GetState(Keys.N) == State.WasUp)
                        {
                            GameStarted = true;
                            Menu = MAINMENU;
                            FirstStart = false;
                            SaveSettings();
                        }
                    }
                    else
                    {
                        GameStarted = true;
                        Menu = MAINMENU;
                    }
                    break;

                // Any other Menu value falls back to the main menu.
                default:
                    Menu = MAINMENU;
                    break;
            }
        }

        /// <summary>
        /// Pause page: resume, open the tutorial or settings over the game (through InPausedMenu),
        /// end the run, quit, or reorder the upcoming songs. The pause event also resumes.
        /// </summary>
        private void UpdatePauseMenu(GameTime gameTime)
        {
            mpPause.Update();
            ShowCursor = true;
            if(mbPause_Resume.Hitted)
            {
                ResumeGame();
            }
            if (mbPause_Tutorial.Hitted)
            {
                // While Menu is one of these pages, Update runs UpdateMenu. Once Menu moves away,
                // Paused is still set, so this page comes back.
                Menu = TUTORIALMENU;
            }
            if (mbPause_Settings.Hitted)
            {
                Menu = SETTINGSMENU;
            }
            if (mbPause_MainMenu.Hitted)
            {
                // Returning to the main menu from pause ends the run through GameEnd without
                // saving a score.
                GameEnd();
            }
            if (mbPause_Quit.Hitted)
            {
                EndGame();
            }
            if (mbPause_MoveUp.Hitted)
            {
                // Reordering upcoming songs during a game moves MM's playlist and the pause list
                // together.
                MM.MoveUp(ltbPause_Play.Value);
                ltbPause_Play.MoveUp();
            }
            if (mbPause_MoveDown.Hitted)
            {
                MM.MoveDown(ltbPause_Play.Value);
                ltbPause_Play.MoveDown();
            }
            if (Inputs.OnEvent("Pause"))
            {
                ResumeGame();
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Two passes on the shared SpriteBatch: the game world through Camera, then menus, the
        /// pause page and the cursor through Screen. The cursor is drawn last, so it is on top.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            Camera.Begin();

            // The game view is skipped while a settings or tutorial page covers it.
            if (GameStarted && !InPausedMenu)
            {
                DrawGame(gameTime);
            }

            Camera.End();
            Screen.Begin();

            if (!GameStarted || InPausedMenu)
            {
                DrawMenu(gameTime);
            }
            else if (Paused)
            {
                DrawPauseMenu(gameTime);
            }
            if (ShowCursor)
            {
                Screen.Draw(Cursor, Inputs.Pointer, Color.White);
            }
            Screen.End();
            base.Draw(gameTime);
        }
        #endregion

        #region DrawGame
        /// <summary>
        /// Drawn back to front: sky, sun, clouds, sparks, techno lasers, trees, happy-hour signs,
        /// building and windows, LED sign, middle fog, player, trash, compactors, road, front
        /// effects, then the HUD and overlays.
        /// </summary>
        private void DrawGame(GameTime gameTime)
        {
            BGControl.Draw(Camera);
            Sun.Draw(Camera);
            CloudsControl.Draw(Camera);
            SparksControl1.Draw(Camera);
            SparksControl2.Draw(Camera);
            // Four lasers sway only during techno songs. Their angles follow sin or cos of
            // LaserRotation, scaled to ±0.14 rad.
            if (MM.CurrentMusic != null && MM.CurrentMusic.Genre == Genre.Techno)
            {
                Laser.Draw(Screen, new Vector2(200, Screen.Height), (float)Math.Sin(LaserRotation) * .14f, 1);
                Laser.Draw(Screen, new Vector2(100, Screen.Height), (float)Math.Cos(LaserRotation) * .14f, 1);
                Laser.Draw(Screen, new Vector2(1180, Screen.Height), (float)Math.Cos(LaserRotation) * .14f, 1);
                Laser.Draw(Screen, new Vector2(Screen.Width - 200, Screen.Height), (float)Math.Sin(LaserRotation) * .14f, 1);
            }
            LeftTree.Draw(Camera);
            RightTree.Draw(Camera);
            Camera.Draw(HappyHour, new Vector2(-325, -100), Align.Bottom, Color.White, HappyHourAngle, 1);
            Camera.Draw(HappyHour, new Vector2(325, -100), Align.Bottom, Color.White, -HappyHourAngle, 1);
            BuildingBGControl.Draw(Camera);
            DJ_Trash_Beater.Window.DrawAll(Camera);
            BuildingParts.Draw(Camera);
            // While a song plays, the LED sign shows a progress bar of backslashes: SongPosition
            // 0.5 gives (int)(17.5 + 0.5) = 18. After the run it shows the outcome text. The
            // string is padded on the right to 35 characters.
            string drawString = "";
            if (End == End.None)
            {
                if (MM.CurrentSong != null)
                {
                    drawString = new string('\\', (int)(MM.SongPosition * 35 + .5));
                }
            }
            else if (End == End.Win)
            {
                drawString = "You Win!";
            }
            else if (End == End.ListEnd)
            {
                drawString = "Playlist played";
            }
            else
            {
                drawString = "Game Over";
            }

            LedDisplay.DrawString(Camera, drawString + new string(' ', 35 - drawString.Length), new Vector2(-299, -101), Color.Yellow);

            MidSmoke.Draw(Camera);

            Player.Draw(Camera);
            BackParticleControl.Draw(Camera);
            TrashCollection.Draw(Camera, cSettings_TrashHelp.Value);
            ParticleControl.Draw(Camera);
            Compactor.DrawAll(Camera);
            FrontBGControl.Draw(Camera);
            FrontParticleControl.Draw(Camera);
            RoadParts.Draw(Camera);
            FrontSmoke.Draw(Camera);

            // The HUD and the auto throw question are hidden in repair mode.
            if (!CompactorRepairMode)
            {
                DrawScoreHud();
                //*** Autothrow ***
                if (!Paused && End == End.None)
                {
                    if (ThrowTimer > AutoThrowTime && !AutoThrowSelected)
                    {
                        // The question box fades in at 0.01 per frame while the question is live,
                        // and fades out at twice that speed.
                        AutoThrowAlpha = Math.Min(AutoThrowAlpha + TOGAMEFADESPEED, 1);
                    }
                    else
                    {
                        AutoThrowAlpha = Math.Max(AutoThrowAlpha - 2 * TOGAMEFADESPEED, 0);
                    }

                    // Remaining happy-hour seconds, rounded away from zero, so 12.5 shows 13.
                    if (NormalThrowTimer > 0)
                    {
                        Screen.DrawString(SmallMenuFont, "Happy hour ends in", new Vector2(Screen.Width - 145, 75), Align.Bottom, Color.Yellow, new Vector2(3, 3), Color.Black);
                        Screen.DrawString(SmallMenuFont, ((int)Math.Round(NormalThrowTimer, MidpointRounding.AwayFromZero)).ToString(), new Vector2(Screen.Width - 145, 85), Align.Top, Color.Yellow, new Vector2(3, 3), Color.Black);
                    }

                    if (AutoThrowAlpha > 0)
                    {
                        // Alpha is converted to a byte for the box and text colours, so 0.5 gives
                        // 127.
                        Func.Box(Screen, new Rectangle(Screen.Width - 210, 10, 200, 50), 0, new Color(0, 0, 0, (int)(byte)(AutoThrowAlpha * 255)), true);
                        Func.Box(Screen, new Rectangle(Screen.Width - 209, 11, 198, 48), 0, new Color(255, 255, 255, (int)(byte)(AutoThrowAlpha * 255)), true);
                        Screen.DrawString(SmallFont, "Do you want enable auto", new Vector2(Screen.Width - 200, 15F), new Color(0, 0, 0, (int)(byte)(AutoThrowAlpha * 255)));
                        Screen.DrawString(SmallFont, "throw?", new Vector2(Screen.Width - 200, 30), new Color(0, 0, 0, (int)(byte)(AutoThrowAlpha * 255)));
                        // Mouse and keyboard players get clickable Yes and No buttons, and the
                        // cursor shows while the pointer is over the box. Gamepad players see A
                        // and B glyphs instead.
                        if (!Inputs.ControlGamepad)
                        {
                            mpGame.Color = new Color(1, 1, 1, AutoThrowAlpha);
                            mpGame.Draw(Screen);
                            if (Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width - 210, 10, 200, 50)))
                            {
                                ShowCursor = true;
                            }
                        }
                        else
                        {
                            Screen.Draw(UC.GreenA, new Vector2(Screen.Width - 130, 45), Align.Center, Color.White, 0, .3f);
                            Screen.Draw(UC.RedB, new Vector2(Screen.Width - 70, 45), Align.Center, Color.White, 0, .3f);
                            Screen.DrawString(SmallFont, "Yes", new Vector2(Screen.Width - 115, 45), Align.Left, Color.Black);
                            Screen.DrawString(SmallFont, "No", new Vector2(Screen.Width - 55, 45), Align.Left, Color.Black);
                        }
                    }
                }
                if (GameMode != 1)
                {
                    DrawUpdateIcons();
                }
                DrawWeaponIcons();
                // The hit stamina bar fills to Energy / 100. Its fill colour moves from red toward
                // blue as it fills, and the label fades out as stamina rises.
                Func.Bar(Screen, new Rectangle(10, 200, 152, 15), Player.Energy / 100, new Color(1, 1, 1, (1 - Player.Energy / 100) / 2), new Color((int)(byte)(255 * (1 - Player.Energy / 100)), 0, (int)(byte)(255 * (Player.Energy / 100)), (int)(byte)(127 * (1 - Player.Energy / 100))));
                Screen.DrawString(SmallFont, "Hit stamina", new Vector2(13F, 200), new Color(1, 1, 1, 1 - Player.Energy / 100));

                if (Player.Weapon == Weapon.TheHand)
                {
                    // The gloves bar is red when full and blue while charging.
                    Func.Bar(Screen, new Rectangle(10, 230, 152, 15), Player.TheHandEnergy / Player.TheHandMaxEnergy, new Color(255, 255, 255, 127), Player.TheHandEnergy == Player.TheHandMaxEnergy ? new Color(255, 0, 0, 127) : new Color(0, 0, 255, 127));
                    Screen.DrawString(SmallFont, "Gloves power", new Vector2(13F, 230), Color.White);
                }
            }

            // Overlay for the current phase: a black cover while fading in, then the countdown
            // number, then the breather number.
            if (ToGameFade < 1)
            {
                Screen.Draw(Screen.Dot, Screen.Full, new Color(0, 0, 0, 1 - ToGameFade));
            }
            else if (GameStartTimer > 0)
            {
                // Shows 1 plus the whole seconds left: 2.3 s shows 3 and 0.4 s shows 1. The Min
                // caps the number at GAMESTARTTIME.
                Camera.DrawString(BigMenuFont, ((int)Math.Min(1 + (int)(GameStartTimer - float.Epsilon), GAMESTARTTIME)).ToString(), Vector2.Zero, Align.Center, Color.White, new Vector2(2, -2), Color.Black);
            }
            else if (BreakTimer > 0)
            {
                // Same display for the breather: 1.5 s left shows 2.
                Camera.DrawString(BigMenuFont, ((int)(1 + (int)(BreakTimer - float.Epsilon)) ).ToString(), Vector2.Zero, Align.Center, Color.White, new Vector2(2, -2), Color.Black);
            }

            // Repair mode shows a key glyph near each damaged compactor and darkens the strip
            // under the pointer. The strips match the click areas in UpdateGame, including the
            // centre cancel strip.
            if (CompactorRepairMode)
            {
                if (Compactor.CompactorList[0].Health < 100)
                {
                    Camera.Draw(UC.ButtonW, Compactor.CompactorList[0].Position + new Vector2(0, 300), Align.Center, Color.White);
                }
                if (Compactor.CompactorList[1].Health < 100)
                {
                    Camera.Draw(UC.ButtonA, Compactor.CompactorList[1].Position + new Vector2(0, 200), Align.Center, Color.White);
                }
                if (Compactor.CompactorList[2].Health < 100)
                {
                    Camera.Draw(UC.ButtonD, Compactor.CompactorList[2].Position + new Vector2(0, 300), Align.Center, Color.White);
                }
                if (Compactor.CompactorList[3].Health < 100)
                {
                    Camera.Draw(UC.ButtonS, Compactor.CompactorList[3].Position + new Vector2(0, 200), Align.Center, Color.White);
                }
                if (Compactor.CompactorList[0].Health < 100)
                {
                    if (Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(0, 0, 140, Screen.Height)))
                    {
                        Func.Box(Screen, new Rectangle(0, 0, 140, Screen.Height), 0, new Color(0, 0, 0, 0.3f), true);
                    }
                }
                if (Compactor.CompactorList[1].Health < 100)
                {
                    if (Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(150, 0, 150, Screen.Height)))
                    {
                        Func.Box(Screen, new Rectangle(150, 0, 150, Screen.Height), 0, new Color(0, 0, 0, 0.3f), true);
                    }
                }
                if (Compactor.CompactorList[3].Health < 100)
                {
                    if (Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width - 300, 0, 150, Screen.Height)))
                    {
                        Func.Box(Screen, new Rectangle(Screen.Width - 300, 0, 150, Screen.Height), 0, new Color(0, 0, 0, 0.3f), true);
                    }
                }
                if (Compactor.CompactorList[2].Health < 100)
                {
                    if (Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width - 140, 0, 140, Screen.Height)))
                    {
                        Func.Box(Screen, new Rectangle(Screen.Width - 140, 0, 140, Screen.Height), 0, new Color(0, 0, 0, 0.3f), true);
                    }
                }
                if (Func.PointInRectangle(MouseControl.MouseV(), new Rectangle(Screen.Width / 2 - 150, 0, 300, Screen.Height)))
                {
                    Func.Box(Screen, new Rectangle(Screen.Width / 2 - 150, 0, 300, Screen.Height), 0, new Color(0, 0, 0, 0.3f), true);
                }
                Screen.DrawString(BigMenuFont, "Cancel (" + (Inputs.ControlGamepad ? "Back" : "N") + ")", new Vector2(Screen.Width / 2, Screen.Height / 2), Align.Center, Color.White, Vector2.One, Color.Black);
            }

            //***********
            if (End == End.None)
            {
                // The update circle is drawn during play. Once the run ends, the end screen with
                // name entry replaces it.
                UC.Draw(Screen, Player, SmallMenuFont, SmallFont);
            }
            else
            {
                DrawEndScreen();
            }

            //** Hide cursor

            if (!ShowCursor && GameStartTimer == 0 && BreakTimer == 0)
            {
                // The aiming arrow is drawn when the cursor is hidden and no countdown or break is
                // running. With mouse control it sits at the distance of the pointer target,
                // otherwise at the fixed TargetDistance. It is coloured by the trash type of the
                // aimed sector.
                if (Player.ControlType == 0)
                {
                    Camera.Draw(Arrow, Player.TargetCenter + Func.Vector(-Player.Angle, Func.Distance(Player.TargetCenter, Player.Target)),
                        Align.Center, null, TrashTypeColors.ByTrashTypeForTarget(Player.AngleSection), Player.Angle, 1, SpriteEffects.None, 0);
                }
                else
                {
                    Camera.Draw(Arrow, Player.TargetCenter + Func.Vector(-Player.Angle, Player.TargetDistance),
                        Align.Center, null, TrashTypeColors.ByTrashTypeForTarget(Player.AngleSection), Player.Angle, 1, SpriteEffects.None, 0);
                }
            }
        }
        #endregion

        #region DrawMenu
        /// <summary>
        /// Draws whichever page Menu names, with the background first and the page controls last,
        /// so the controls sit on top.
        /// </summary>
        private void DrawMenu(GameTime gameTime)
        {
            int i = 0;
            switch (Menu)
            {
                case INTRO:
                    IntroPlayer.Draw(Screen);
                    break;
                case MAINMENU:
                    mpMain.DrawBack(Screen);
                    // Trash layers 4 to 1 are drawn behind the character, and layer 0 in front of
                    // it.
                    MenuTrashes.Draw(Screen, 4, .1f);
                    MenuTrashes.Draw(Screen, 3, .2f);
                    MenuTrashes.Draw(Screen, 2, .3f);
                    MenuTrashes.Draw(Screen, 1, .4f);
                    Screen.Draw(MainMenuGuy, new Vector2(Screen.Width / 2 - 10, Screen.Height / 2 + 150), Align.Center, Color.White, 0, .9f);
                    MenuTrashes.Draw(Screen, 0, .5f);
                    Logo.Draw(Screen);
                    mpMain.Draw(Screen);
                    break;
                case MUSICMENU:
                    mpMusic.DrawBack(Screen);
                    // Total playlist time as hours:minutes:seconds, each part built to two digits,
                    // placed under the bottom-right corner of the playlist.
                    TimeSpan t = MM.TotalPlayTime();
                    Screen.DrawString(SmallFont, "Total time: " + Func.BuildString(t.Hours, 2) + ":" + Func.BuildString(t.Minutes, 2) + ":" + Func.BuildString(t.Seconds, 2),
                        ltbMusic_Play.Position + new Vector2(ltbMusic_Play.Width, ltbMusic_Play.Height + 3), Align.TopRight, Color.Black);

                    mpMusic.Draw(Screen);
                    break;

                case TUTORIALMENU:
                    mpTutorial.DrawBack(Screen, TutorialMenu);
                    mpTutorial.Draw(Screen);
                    break;

                case SETTINGSMENU:
                    mpSettings.DrawBack(Screen);
                    mpSettings.Draw(Screen);
                    break;

                case SCORESMENU:
                    mpScores.DrawBack(Screen);
                    // Rows are rebuilt each frame: every row control is hidden, then one is shown
                    // per score that matches the selected difficulty and mode, up to ten.
                    for (i = 0; i < SCORECOUNT; i++)
                    {
                        hcScores[i].Visible = false;
                    }
                    i = 0;
                    foreach (Score score in ScoreC.Scores)
                    {
                        if (score.Difficulty == (Difficulty)(sbScores_Easy.GetGroupIntValue() + 1) && score.GameMode == sbScores_Normal.GetGroupIntValue())
                        {
                            // SelectedIndex counts the six filter buttons first, so row i has
                            // focus when SelectedIndex is i + 6. The focused row turns red, and
                            // its details appear on the right.
                            if (mpScores.SelectedIndex - 6 == i)
                            {
                                Screen.DrawString(MenuTitleFont, (i + 1) + ". ", new Vector2(100, SCORES_Y + i * 50), Align.TopRight, Color.Red, new Vector2(2, 2), Color.Black);
                                Screen.DrawString(MenuTitleFont, score.Scores + "  " + score.Name, new Vector2(100, SCORES_Y + i * 50), Align.None, Color.Red, new Vector2(2, 2), Color.Black);
                                // Shows the first eight characters of the play time string, the
                                // hours:minutes:seconds part, for example 00:12:34.
                                Screen.DrawString(MenuTitleFont, "Time: " + score.PlayTime.ToString().Substring(0, 8), new Vector2((Screen.Width / 2), 50), Align.None, Color.White, new Vector2(4, 4), Color.Black);
                                Screen.DrawString(MenuTitleFont, "Max combo: " + score.MaxCombo, new Vector2((Screen.Width / 2), 110), Align.None, Color.White, new Vector2(4, 4), Color.Black);
                                Screen.DrawString(MenuTitleFont, "Songs completed: " + score.SongCount, new Vector2((Screen.Width / 2), 170), Align.None, Color.White, new Vector2(4, 4), Color.Black);
                                for (int j = 0; j < score.SongCount; j++)
                                {
                                    Screen.DrawString(SmallMenuFont, score.Musics[j] ?? "", new Vector2((Screen.Width / 2) + 30, 230 + j * 25), Align.None, Color.White, new Vector2(2, 2), Color.Black);
                                }
                            }
                            else
                            {
                                Screen.DrawString(MenuTitleFont, (i + 1) + ". ", new Vector2(100, SCORES_Y + i * 50), Align.TopRight, Color.White, new Vector2(5, 5), Color.Black);
                                Screen.DrawString(MenuTitleFont, score.Scores + "  " + score.Name, new Vector2(100, SCORES_Y + i * 50), Align.None, Color.White, new Vector2(5, 5), Color.Black);
                            }
                            hcScores[i].Visible = true;
                            i++;
                        }
                        if (i > (SCORECOUNT - 1))
                        {
                            break;
                        }
                    }
                    mpScores.Draw(Screen);
                    break;
                case CREDITSMENU:
                    mpCredits.DrawBack(Screen);
                    Screen.Draw(SHLogo, new Vector2(Screen.Width / 2 - 15, Screen.Height / 2 + 190), Align.Center, Color.White);
                    if (!SafeMode)
                    {
                        if (CreditsPlayer.State == MediaState.Playing)
                        {
                            Screen.Draw(CreditsPlayer.GetTexture(), new Rectangle(Screen.Width / 2 - 15, Screen.Height / 2 - 170, 400, 300), Align.Center, Color.White);
                        }
                    }
                    else
                    {
                        Screen.DrawString(SmallMenuFont, "Programming:", new Vector2(Screen.Width / 3, 20), Align.None, Color.White, new Vector2(3, 3), Color.Black);
                        Screen.DrawString(BigMenuFont, "Kim Example", new Vector2(Screen.Width / 3, 50), Align.None, Color.White, new Vector2(3, 3), Color.Black);
                        Screen.DrawString(SmallMenuFont, "Graphics design:", new Vector2(Screen.Width / 3, 130), Align.None, Color.White, new Vector2(3, 3), Color.Black);
                        Screen.DrawString(BigMenuFont, "Sam Placeholder", new Vector2(Screen.Width / 3, 160), Align.None, Color.White, new Vector2(3, 3), Color.Black);
                        Screen.DrawString(SmallMenuFont, "Design:", new Vector2(Screen.Width / 3, 240), Align.None, Color.White, new Vector2(3, 3), Color.Black);
                        Screen.DrawString(BigMenuFont, "Robin Sample", new Vector2(Screen.Width / 3, 270), Align.None, Color.White, new Vector2(3, 3), Color.Black);
                    }
                    Screen.DrawString(BigMenuFont, "Music by dorviNix", new Vector2(Screen.Width / 3 * 2, Screen.Height / 2 - 40), Align.Left, Color.White, new Vector2(3, 3), Color.Black);
                    Screen.DrawString(ButtonFont, "http://music.example/artist", new Vector2(Screen.Width / 3 * 2, Screen.Height / 2 - 15), Align.None, Color.White, new Vector2(2, 2), Color.Black);
                    mpCredits.Draw(Screen);
                    break;
                case GAMEENDSCORES:
                    mpEndScores.DrawBack(Screen);
                    // LastRank is the 1-based rank of the score just saved. The matching row is
                    // red, or yellow when it is the new best. A rank past ten gets its own row at
                    // y = 600.
                    int index = ScoreC.LastRank;
                    i = 0;
                    foreach (Score score in ScoreC.Scores)
                    {
                        if (score.Difficulty == this.Difficulty && score.GameMode == GameMode)
                        {
                            if (i == 0 && index == 1)
                            {
                                Screen.DrawString(MenuTitleFont, (i + 1) + ". ", new Vector2(100, 50 + i * 50), Align.TopRight, Color.Yellow, new Vector2(5, 5), Color.Black);
                                Screen.DrawString(MenuTitleFont, score.Scores + "  " + score.Name, new Vector2(100, 50 + i * 50), Align.None, Color.Yellow, new Vector2(5, 5), Color.Black);
                            }
                            else
                            {
                                Screen.DrawString(MenuTitleFont, (i + 1) + ". ", new Vector2(100, 50 + i * 50), Align.TopRight, index == i + 1 ? Color.Red : Color.White, new Vector2(5, 5), Color.Black);
                                Screen.DrawString(MenuTitleFont, score.Scores + "  " + score.Name, new Vector2(100, 50 + i * 50), Align.None, index == i + 1 ? Color.Red : Color.White, new Vector2(5, 5), Color.Black);
                            }
                            i++;
                        }
                        if (i > (SCORECOUNT - 1))
                        {
                            break;
                        }
                    }
                    if (index > SCORECOUNT)
                    {
                        Screen.DrawString(MenuTitleFont, index + ". ", new Vector2(100, 600), Align.TopRight, Color.Red, new Vector2(5, 5), Color.Black);
                        Screen.DrawString(MenuTitleFont, Player.LastScores + "  " + SKB.Text, new Vector2(100, 600), Align.None, Color.Red, new Vector2(5, 5), Color.Black);
                    }
                    mpEndScores.Draw(Screen);
                    break;
                case MENUTOGAMEFADE:
                    // The tutorial question box is drawn only on the first start. Gamepad players
                    // see A and B glyphs instead of buttons.
                    if (FirstStart)
                    {
                        Func.Box(Screen, TM.G("Msg_Back"), new Rectangle(Screen.Width / 2 - 300, Screen.Height / 2 - 100, 600, 200), 0, Color.White, true);
                        Screen.DrawString(BigMenuFont, "Since it's your first time -", new Vector2(Screen.Width / 2, Screen.Height / 2 - 60), Align.Center, Color.White, new Vector2(1), Color.Black);
                        Screen.DrawString(BigMenuFont, "would you like to enter", new Vector2(Screen.Width / 2, Screen.Height / 2 - 28), Align.Center, Color.White, new Vector2(1), Color.Black);
                        Screen.DrawString(BigMenuFont, "the tutorial menu?", new Vector2(Screen.Width / 2, Screen.Height / 2 + 4), Align.Center, Color.White, new Vector2(1), Color.Black);
                        if (!Inputs.ControlGamepad)
                        {
                            mpAskTutorial.Draw(Screen);
                        }
                        else
                        {
                            Screen.Draw(UC.GreenA, new Vector2(540, 420), Align.Center, Color.White, 0, .8f);
                            Screen.Draw(UC.RedB, new Vector2(700, 420), Align.Center, Color.White, 0, .8f);
                            Screen.DrawString(SmallMenuFont, "Yes", new Vector2(580, 420), Align.Left, Color.White);
                            Screen.DrawString(SmallMenuFont, "No", new Vector2(750, 420), Align.Left, Color.White);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The pause page plus a now-playing bar. The selected-row texture is cut to SongPosition
        /// of its width, so a 320 px texture at 0.25 shows 80 px, and the elapsed time sits above
        /// the end of the bar.
        /// </summary>
        private void DrawPauseMenu(GameTime gameTime)
        {
            mpPause.Draw(Screen);
            Screen.Draw(TM.G("ItemBack2"), new Vector2(940, 350), Color.White);
            Screen.Draw(TM.G("ItemSelected2"), new Vector2(940, 350), new Rectangle(0, 0, (int)(TM.G("ItemSelected2").Width * MM.SongPosition), TM.G("ItemSelected2").Height), Color.White);
            if (MM.CurrentMusic != null)
            {
                Screen.DrawString(SmallFont, Func.CutStringEnd(MM.CurrentMusic.Name, SmallFont, 270), new Vector2(942, 352), Color.Black);
                Screen.DrawString(SmallFont, Func.TrimTime(MM.CurrentMusic.Song.Duration), new Vector2(1212, 352), Color.Black);
                Screen.DrawString(SmallFont, Func.TrimTime(MediaPlayer.PlayPosition), new Vector2(940 + TM.G("ItemSelected2").Width * MM.SongPosition, 348), Align.Bottom, Color.Black);
            }
        }
        #endregion

        #region Window control
        /// <summary>
        /// Windows update with the world, and the happy-hour timer runs down in world frame time,
        /// stopping at 0.
        /// </summary>
        private void UpdateAllWindows()
        {
            DJ_Trash_Beater.Window.UpdateAll(World, Player);
            NormalThrowTimer = Math.Max(NormalThrowTimer - World.FrameTime, 0);
        }
        #endregion

        #region Fun throwing in
        /// <summary>
        /// Decides when a trash throw happens and from which window. While the gloves are active
        /// nothing changes here, not even ThrowTimer.
        /// </summary>
        private void UpdateThrowing()
        {
            if (!Player.TheHandActivated)
            {
                ThrowTimer += World.RealTime;
                bool Throw = false;
                // A throw needs at least ThrowDelay since the last one and songs still left to
                // play. Band 43 above 0.55 throws on the beat and ends the auto cadence. With auto
                // throw on, the first automatic throw comes after 10 s without a throw, then one
                // every 2 s while no beat throw happens.
                if (ThrowTimer >= ThrowDelay && !MM.PlaylistPlayed)
                {
                    if (MM.Frequencies[43] > 0.55f)
                    {
                        Throw = true;
                        AutoThrow = false;
                    }
                    if (cSettings_AutoThrow.Value)
                    {
                        if (ThrowTimer > AutoThrowTime && AutoThrow == false)
                        {
                            AutoThrow = true;
                            Throw = true;
                        }
                        else if (ThrowTimer > AutoThrowInterval && AutoThrow == true)
                        {
                            Throw = true;
                        }
                    }
                }
                if (Throw)
                {
                    ThrowTimer = 0;
                    // The thrower window walks randomly from the last one. NextThrowArea 1 adds
                    // (int)(r * 3) - 1, a step of -1 to 1, and 2 gives -2 to 2. The result is
                    // clamped to the 0..2 grid, so from (0, 2) with area 1, x becomes 0 or 1 and y
                    // becomes 1 or 2.
                    WindowX = Func.Clamp(WindowX + (int)(Rand.NextDouble() * (NextThrowArea * 2 + 1)) - NextThrowArea, 0, 2);
                    WindowY = Func.Clamp(WindowY + (int)(Rand.NextDouble() * (NextThrowArea * 2 + 1)) - NextThrowArea, 0, 2);
                    // The chosen window's thrower gets a clone of a random trash template, along
                    // with MM, the happy-hour state and the player.
                    DJ_Trash_Beater.Window.GetWindow(WindowX, WindowY).CallThrower(TrashCollection.NewTrashList[(int)(Rand.NextDouble() * TrashCollection.NewTrashList.Count)].Clone(), MM, NormalThrowTimer > 0, Player);
                }
            }
        }
        #endregion

        #region Settings and gameplay
        /// <summary>
        /// Assigns hated genres to every thrower. The first thrower in each window hates the
        /// playlist's genres. The rest hate nothing on Easy, two random genres on Medium and three
        /// on Hard. In the last row every thrower hates nothing unless the difficulty is Hard. Each
        /// window also starts its image at a random frame.
        /// </summary>
        private void SetWindows()
        {
            Genre g = MM.GetPlaylistGenres();
            for (int i = 0; i < WINDOWSROWS; i++)
            {
                for (int j = 0; j < WINDOWSCOLUMNS; j++)
                {
                    for (int k = 0; k < DJ_Trash_Beater.Window.GetWindow(j, i).RoomThrowersList.Count; k++)
                    {
                        if (k == 0)
                        {
                            DJ_Trash_Beater.Window.GetWindow(j, i).RoomThrowersList[k].gHateGenres = g;
                        }
                        else
                        {
                            switch (Difficulty)
                            {
                                case Difficulty.Easy:
                                    DJ_Trash_Beater.Window.GetWindow(j, i).RoomThrowersList[k].gHateGenres = Genre.Empty;
                                    break;
                                case Difficulty.Medium:
                                    DJ_Trash_Beater.Window.GetWindow(j, i).RoomThrowersList[k].gHateGenres = Thrower.GetRandomGenres(2);
                                    break;
                                case Difficulty.Hard:
                                    DJ_Trash_Beater.Window.GetWindow(j, i).RoomThrowersList[k].gHateGenres = Thrower.GetRandomGenres(3);
                                    break;
                            }
                        }
                        if (i == (WINDOWSROWS - 1))
                        {
                            if (Difficulty != Difficulty.Hard)
                            {
                                DJ_Trash_Beater.Window.GetWindow(j, i).RoomThrowersList[k].gHateGenres = Genre.Empty;
                            }
                        }
                    }
                    DJ_Trash_Beater.Window.GetWindow(j, i).Image.Frame = (int)(Rand.NextDouble() * DJ_Trash_Beater.Window.GetWindow(j, i).Image.Frames);
                }
            }
        }

        /// <summary>
        /// Modes 0 (normal) and 2 (five-song) allow purchases and raise the level every 3 minutes.
        /// Mode 1 (survivor) forbids purchases, loops the playlist and raises the level every
        /// minute. Other values change nothing.
        /// </summary>
        private void SetMode()
        {
            switch (GameMode)
            {
                case 0:
                    UC.CanBuyAny = true;
                    LevelInterval = 3 * 60; // 3 minutes
                    MM.LoopMode = false;
                    break;
                case 1:
                    UC.CanBuyAny = false;
                    LevelInterval = 1 * 60; // 1 minute
                    MM.LoopMode = true;
                    break;
                case 2:
                    UC.CanBuyAny = true;
                    LevelInterval = 3 * 60; // 3 minutes
                    MM.LoopMode = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Throw spacing and spread per difficulty and level. The delay falls from 2.5 s to 1.5 s
        /// on Easy, 1 s to 0.8 s on Medium and 0.75 s to 0.45 s on Hard, while NextThrowArea, the
        /// window step range, grows from 1 to 2. Level 0 also forces the trash help setting on for
        /// Easy and off for the other difficulties.
        /// </summary>
        private void SetLevel()
        {
            switch (Difficulty)
            {
                case Difficulty.Easy:
                    switch (Level)
                    {
                        case 0:
                            NextThrowArea = 1;
                            ThrowDelay = 2.5f;
                            cSettings_TrashHelp.Value = true;
                            break;
                        case 1:
                            NextThrowArea = 1;
                            ThrowDelay = 2.2f;
                            break;
                        case 2:
                            NextThrowArea = 1;
                            ThrowDelay = 1.9f;
                            break;
                        case 3:
                            NextThrowArea = 2;
                            ThrowDelay = 1.5f;
                            break;
                    }
                    break;
                case Difficulty.Medium:
                    switch (Level)
                    {
                        case 0:
                            NextThrowArea = 1;
                            ThrowDelay = 1f;
                            cSettings_TrashHelp.Value = false;
                            break;
                        case 1:
                            NextThrowArea = 1;
                            ThrowDelay = 0.9f;
                            break;
                        case 2:
                            NextThrowArea = 2;
                            ThrowDelay = 0.85f;
                            break;
                        case 3:
                            NextThrowArea = 2;
                            ThrowDelay = 0.8f;
                            break;
                    }
                    break;

                case Difficulty.Hard:
                    switch (Level)
                    {
                        case 0:
                            NextThrowArea = 2;
                            ThrowDelay = 0.75f;
                            cSettings_TrashHelp.Value = false;
                            break;
                        case 1:
                            NextThrowArea = 2;
                            ThrowDelay = 0.65f;
                            break;
                        case 2:
                            NextThrowArea = 2;
                            ThrowDelay = 0.5f;
                            break;
                        case 3:
                            NextThrowArea = 2;
                            ThrowDelay = 0.45f;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Level is reset before SetLevel so that the level-0 values apply, then sanity and mode
        /// follow.
        /// </summary>
        private void SetDifficulty()
        {
            Level = 0;
            SetLevel();
            SetSanity();
            SetMode();
        }

        /// <summary>
        /// Easy gives 8 sanity, and Medium and Hard give 5. Both maximum and current sanity are
        /// set.
        /// </summary>
        private void SetSanity()
        {
            switch (Difficulty)
            {
                case Difficulty.Easy:
                    Player.MaxSanity = Player.Sanity = 8;
                    break;
                case Difficulty.Medium:
                    Player.MaxSanity = Player.Sanity = 5;
                    break;
                case Difficulty.Hard:
                    Player.MaxSanity = Player.Sanity = 5;
                    break;
            }
        }

        /// <summary>
        /// Cross-fades the three background layers to the current song's genre key, and sets the
        /// trees and sun to match. Clouds hide for Techno, Metal and Rock, the spark layer shows
        /// for Metal, and the firefly layer shows for Rock. Needs MM.CurrentMusic to be set, which
        /// holds because its callers run it right after MM.Play.
        /// </summary>
        private void ChangeTheme()
        {
            BGControl.Change(MusicManager.FilterGenre(MM.CurrentMusic.Genre) + "Sky", TOGAMEFADESPEED * 0.5f);
            BuildingBGControl.Change(MusicManager.FilterGenre(MM.CurrentMusic.Genre) + "Sky", TOGAMEFADESPEED * 0.5f);
            FrontBGControl.Change(MusicManager.FilterGenre(MM.CurrentMusic.Genre) + "Sky", TOGAMEFADESPEED * 0.5f);

            LeftTree.ChangeTheme(MusicManager.FilterGenre(MM.CurrentMusic.Genre));
            RightTree.ChangeTheme(MusicManager.FilterGenre(MM.CurrentMusic.Genre));
            Sun.ChangeTheme(MusicManager.FilterGenre(MM.CurrentMusic.Genre));

            if (MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Techno ||
                MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Metal ||
                MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Rock)
            {
                CloudsControl.Show = false;
            }
            else
            {
                CloudsControl.Show = true;
            }
            if (MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Metal ||
                MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Metal)
            {
                SparksControl1.Show = true;
            }
            else
            {
                SparksControl1.Show = false;
            }
            if (MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Rock ||
                MusicManager.FilterGenre(MM.CurrentMusic.Genre) == Genre.Rock)
            {
                SparksControl2.Show = true;
            }
            else
            {
                SparksControl2.Show = false;
            }
        }

        /// <summary>
        /// Draws the outcome picture, the score breakdown, the rank and the name entry. The rank
        /// comes from ScoreC.Rank for TotalScores in the current difficulty and mode. Rank 1 with a
        /// positive total shows the new-best message instead of a number.
        /// </summary>
        private void DrawEndScreen()
        {
            Screen.Draw(EndScreens[(int)End - 1], Screen.Full, Color.White);
            if (!Inputs.ControlGamepad)
            {
                mpName.Draw(Screen);
            }
            Screen.DrawString(SmallMenuFont, "Scores: " + Player.Scores, new Vector2(Screen.Width / 2, Screen.Height / 2 - 90), Align.Center, Color.White, new Vector2(2, 2), Color.Black);
            Screen.DrawString(SmallMenuFont, "Update points: " + Player.Money + " x " + UPDATEPOINTMULTIPLIER + " = " + (Player.Money * UPDATEPOINTMULTIPLIER), new Vector2(Screen.Width / 2, Screen.Height / 2 - 65), Align.Center, Color.White, new Vector2(2, 2), Color.Black);
            Screen.DrawString(MenuTitleFont, "Total Scores: " + TotalScores, new Vector2(Screen.Width / 2, Screen.Height / 2 - 20), Align.Center, Color.White, new Vector2(5, 5), Color.Black);
            if (ScoreC.Rank(TotalScores, Difficulty, (byte)GameMode) == 1 && TotalScores > 0)
            {
                Screen.DrawString(MenuTitleFont, "New High Scores", new Vector2(Screen.Width / 4, Screen.Height - 100), Align.Center, Color.Gold, new Vector2(5, 5), Color.Black);
            }
            else
            {
                Screen.DrawString(MenuTitleFont, "Rank: " + ScoreC.Rank(TotalScores, Difficulty, (byte)GameMode), new Vector2(Screen.Width / 4, Screen.Height - 100), Align.Center, Color.White, new Vector2(5, 5), Color.Black);
            }

            Screen.DrawString(SmallMenuFont, "Write your name:", new Vector2(Screen.Width / 2, Screen.Height / 2), 1, 40, Align.Center, Color.White, new Vector2(2, 2), Color.Black);
            SKB.Draw(Screen);
            Screen.DrawString(MenuTitleFont, SKB.Text + "_", new Vector2(Screen.Width / 2, Screen.Height / 2 - 20), 2, 40, Align.Top, Color.White, new Vector2(5, 5), Color.Black);
        }

        /// <summary>
        /// Three HUD rows, 35 px apart: score, sanity and update points. Each value gets a backing
        /// strip at least 100 px wide, stretched to the text width and capped by an end piece. The
        /// sanity row turns yellowish at 2 and reddish below 2.
        /// </summary>
        private void DrawScoreHud()
        {
            Color SanityColor = Player.Sanity > 2 ? Color.White : Player.Sanity == 2 ? new Color(255, 255, 150) : new Color(255, 150, 150);
            Screen.Draw(Scores_HUD, new Vector2(0, 0), Color.White);
            Screen.Draw(Sanity_HUD, new Vector2(0, 35), SanityColor);
            Screen.Draw(UPoints_HUD, new Vector2(0, 70), Color.White);
            int center = Scores_HUD.Width;
            // A score text 140 px wide makes a 140 px strip, while a 60 px text keeps the 100 px
            // minimum.
            int Size1 = (int)Math.Max(ScoreFont.MeasureString(Player.Scores.ToString()).X, 100);
            int Size2 = (int)Math.Max(ScoreFont.MeasureString(Player.Sanity + "/" + Player.MaxSanity).X, 100);
            int Size3 = (int)Math.Max(ScoreFont.MeasureString(Player.Money.ToString()).X, 100);
            Screen.Draw(Hud_Back, new Vector2(center, 0), new Rectangle(0, 0, Size1, Hud_Back.Height), Color.White);
            Screen.Draw(Hud_Back, new Vector2(center, 35), new Rectangle(0, 0, Size2, Hud_Back.Height), SanityColor);
            Screen.Draw(Hud_Back, new Vector2(center, 70), new Rectangle(0, 0, Size3, Hud_Back.Height), Color.White);
            Screen.Draw(Hud_End, new Vector2(center + Size1, 0), Color.White);
            Screen.Draw(Hud_End, new Vector2(center + Size2, 35), SanityColor);
            Screen.Draw(Hud_End, new Vector2(center + Size3, 70), Color.White);
            Screen.DrawString(ScoreFont, Player.Scores.ToString(), new Vector2(center, 2), Align.None, Color.White, new Vector2(1, 1), Color.Black);
            Screen.DrawString(ScoreFont, Player.Sanity + "/" + Player.MaxSanity, new Vector2(center, 37), Align.None, Color.White, new Vector2(1, 1), Color.Black);
            Screen.DrawString(ScoreFont, Player.Money.ToString(), new Vector2(center, 72), Align.None, Color.White, new Vector2(1, 1), Color.Black);
        }

        /// <summary>
        /// Four update-tree icons in world coordinates, at full alpha when that tree is affordable
        /// and at 90/255 otherwise.
        /// </summary>
        private void DrawUpdateIcons()
        {
            Camera.Draw(UC.Logo1, new Vector2(-620, 235), Align.Center, UC.CanBuyTree(0, Player.Money) ? new Color(255, 255, 255, 255) : new Color(255, 255, 255, 90), 0, .15f);
            Camera.Draw(UC.Logo2, new Vector2(-590, 235), Align.Center, UC.CanBuyTree(1, Player.Money) ? new Color(255, 255, 255, 255) : new Color(255, 255, 255, 90), 0, .15f);
            Camera.Draw(UC.Logo3, new Vector2(-560, 235), Align.Center, UC.CanBuyTree(2, Player.Money) ? new Color(255, 255, 255, 255) : new Color(255, 255, 255, 90), 0, .15f);
            Camera.Draw(UC.Logo4, new Vector2(-530, 235), Align.Center, UC.CanBuyTree(3, Player.Money) ? new Color(255, 255, 255, 255) : new Color(255, 255, 255, 90), 0, .15f);
        }

        /// <summary>
        /// The active weapon icon is drawn opaque at full size, and the other one half transparent
        /// at 0.8 scale. The gloves icon appears only once the gloves are owned.
        /// </summary>
        private void DrawWeaponIcons()
        {
            if (Player.Weapon == Weapon.Bat)
            {
                Screen.Draw(Player.BatWeaponIcon, new Vector2(30, 170), Align.Center, new Color(255, 255, 255), 0, 1);
            }
            else
            {
                Screen.Draw(Player.BatWeaponIcon, new Vector2(30, 170), Align.Center, new Color(255, 255, 255, 127), 0, .8f);
            }
            if (Player.Weapons.Contains(Weapon.TheHand))
            {
                if (Player.Weapon == Weapon.TheHand)
                {
                    Screen.Draw(Player.GlovesWeaponIcon, new Vector2(80, 170), Align.Center, new Color(255, 255, 255), 0, 1);
                }
                else
                {
                    Screen.Draw(Player.GlovesWeaponIcon, new Vector2(80, 170), Align.Center, new Color(255, 255, 255, 127), 0, .8f);
                }
            }
        }
        #endregion

        #region playlist control
        /// <summary>
        /// With the breather off, the short 0.1 s value still sends the next frames through the
        /// break branch of UpdateGame, which is where UnFreezeGame runs when the timer reaches 0.
        /// </summary>
        private void KeepBreak()
        {
            BreakTimer = cSettings_Break.Value ? BREAKTIME : 0.1f;
        }
        /// <summary>
        /// Resets MM first, then refills the library box from MM.MusicList and empties the playlist
        /// box, so both boxes match MM.
        /// </summary>
        private void ClearAndFillMusicList()
        {
            ltbMusic_Music.Clear();
            ltbMusic_Play.Clear();
            MM.Reset();
            foreach (Music music in MM.MusicList)
            {
                ltbMusic_Music.Add(MusicManager.GetMusicStrings(music));
            }
        }

        /// <summary>
        /// Rebuilds both pause lists from MM's playlist and played list.
        /// </summary>
        private void ClearAndFillPauseLists()
        {
            ltbPause_Played.Clear();
            ltbPause_Play.Clear();
            foreach (Music music in MM.PlayList)
            {
                ltbPause_Play.Add(MusicManager.GetShortMusicStrings(music));
            }
            foreach (Music music in MM.PlayedList)
            {
                ltbPause_Played.Add(MusicManager.GetShortMusicStrings(music));
            }
        }

        /// <summary>
        /// Moves the selected library row: MM is told by the row's first column, the title, then
        /// the row is copied to the playlist box and removed from the library. With no selection
        /// (-1) nothing happens.
        /// </summary>
        private void AddToPlaylist()
        {
            if (ltbMusic_Music.Value > -1)
            {
                MM.MoveToPlayList(ltbMusic_Music.SelectedItem[0]);
                ltbMusic_Play.Add(ltbMusic_Music.SelectedItem);
                ltbMusic_Music.Remove();
            }
        }

        /// <summary>
        /// The reverse of AddToPlaylist: the selected playlist row goes back to MM's library and
        /// the library box.
        /// </summary>
        private void RemoveFromPlaylist()
        {
            if (ltbMusic_Play.Value > -1)
            {
                MM.DeleteFromPlayList(ltbMusic_Play.SelectedItem[0]);
                ltbMusic_Music.Add(ltbMusic_Play.SelectedItem);
                ltbMusic_Play.Remove();
            }
        }
        #endregion

        #region various controls
        /// <summary>
        /// Pausing is the Paused flag plus a freeze, and ResumeGame undoes both. FreezeGame alone
        /// is used for the update circle and leaves Paused unset.
        /// </summary>
        private void PauseGame()
        {
            Paused = true;
            FreezeGame();
        }
        private void ResumeGame()
        {
            Paused = false;
            UnFreezeGame();
        }

        /// <summary>
        /// Stops world time and pauses the music. UnFreezeGame resumes both.
        /// </summary>
        private void FreezeGame()
        {
            World.TimerStop();
            MM.Pause();
        }

        private void UnFreezeGame()
        {
            World.TimerStart();
            MM.Resume();
        }

        /// <summary>
        /// Runs once when the countdown reaches 0. It applies level, sanity and mode, stops the
        /// music and sets WaitNext so UpdateGame starts the first playlist song on its next active
        /// frame. It then refills the pause lists, assigns thrower genres and restarts world time.
        /// </summary>
        private void GameStart()
        {
            SetDifficulty();
            MM.Volume = vbSettings_Music.Value;
            MM.Stop();
            MM.WaitNext = true;
            ClearAndFillPauseLists();
            SetWindows();
            World.TimerResetAndStart();
        }

        /// <summary>
        /// Ends the current run and returns to the main menu. All game systems are reset, the menu
        /// song restarts, per-run values return to their defaults and the library list is rebuilt.
        /// </summary>
        private void GameEnd()
        {
            Menu = MAINMENU;
            Player.Reset();
            DJ_Trash_Beater.Window.ResetAll();
            ParticleControl.Clear();
            TrashCollection.Reset();
            FrontParticleControl.Clear();
            BackParticleControl.Clear();
            Compactor.ResetAll();
            UC.Reset();
            BGControl.Reset();
            BuildingBGControl.Reset();
            FrontBGControl.Reset();
            LeftTree.Reset();
            RightTree.Reset();
            Sun.Reset();
            MM.Reset();
            MediaPlayer.Play(MenuMusic);
            SKB.Ready = false;
            ResetValues();
            ClearAndFillMusicList();
        }

        /// <summary>
        /// Per-run defaults: not started, not paused, no end state, level 0, a 3 s countdown, no
        /// break or happy hour, and auto throw after 10 s then every 2 s. AutoThrowSelected is left
        /// unchanged.
        /// </summary>
        private void ResetValues()
        {
            GameStarted = false;
            Paused = false;
            CompactorRepairMode = false;
            End = End.None;
            Level = 0;
            ToGameFade = 0;
            GameStartTimer = GAMESTARTTIME;
            BreakTimer = 0;
            NormalThrowTimer = 0;
            ThrowTimer = 0;
            HappyHourAngle = MathHelper.PiOver4;
            AutoThrowInterval = 2;
            AutoThrowTime = 10;
        }

        /// <summary>
        /// Exits the game loop.
        /// </summary>
        private void EndGame()
        {
            Exit();
        }
        #endregion
        
        #region Serialized controls
        /// <summary>
        /// Semicolons in the name are replaced with colons before saving. The entry stores the
        /// total score, difficulty, mode, end state, maximum combo, play time and the played song
        /// list, then the file is written.
        /// </summary>
        private void SaveScores(string name)
        {
            name = name.Replace(';', ':');
            string[] playedList = MM.GetPlayedList();
            ScoreC.AddScores(name,TotalScores, Difficulty, (byte)GameMode, End, Player.MaxCombo, World.PlayedTime, ref playedList);
            ScoreC.SaveScores();
        }
        
        /// <summary>
        /// Reads each setting with its default: everything off except first start and the breather,
        /// control scheme 0, and both volumes at 1. Full screen is applied at once if it is stored
        /// as on.
        /// </summary>
        private void LoadSettings()
        {
            cSettings_FullScreen.Value = SettingsC.GetSettingBool("fullscreen",false);
            if(cSettings_FullScreen.Value) Screen.FullScreen(graphics,true);
            cSettings_AutoThrow.Value = SettingsC.GetSettingBool("autothrow", false);
            cSettings_AutoPause.Value = SettingsC.GetSettingBool("autopause", false);
            cSettings_KeepMouseOnScreen.Value = SettingsC.GetSettingBool("keepmouseonscreen", false);
            FirstStart = SettingsC.GetSettingBool("firststart",true);
            cSettings_AutoDetect.Value = SettingsC.GetSettingBool("autodetect", false);
            cSettings_Break.Value = SettingsC.GetSettingBool("break", true);
            
            // The control scheme is read into the radio group and copied to the player.
            cSettings_Mouse.SetGroupIntValue(SettingsC.GetSettingInt("control",0));
            Player.ControlType = (byte)cSettings_Mouse.GetGroupIntValue();

            // Each volume is written to both its bar and the live manager in one step, so they
            // start equal.
            MM.Volume = vbSettings_Music.Value = SettingsC.GetSettingFloat("musicvolume", 1);
            SoundManager.Volume = vbSettings_Sound.Value = SettingsC.GetSettingFloat("soundvolume",1);
        }

        /// <summary>
        /// Writes every setting back from the controls and the live volumes, then saves the file.
        /// It is called when leaving settings and after the first-start question.
        /// </summary>
        private void SaveSettings()
        {
            SettingsC.SetSettingBool("fullscreen",cSettings_FullScreen.Value);
            SettingsC.SetSettingBool("autothrow", cSettings_AutoThrow.Value);
            SettingsC.SetSettingBool("autopause", cSettings_AutoPause.Value);
            SettingsC.SetSettingBool("keepmouseonscreen", cSettings_KeepMouseOnScreen.Value);
            SettingsC.SetSettingBool("firststart",FirstStart);
            SettingsC.SetSettingBool("autodetect", cSettings_AutoDetect.Value);
            SettingsC.SetSettingBool("break", cSettings_Break.Value);
            
            SettingsC.SetSettingInt("control", cSettings_Mouse.GetGroupIntValue());
            
            SettingsC.SetSettingFloat("musicvolume",MM.Volume);
            SettingsC.SetSettingFloat("soundvolume",SoundManager.Volume);
            SettingsC.Save();
        }
        #endregion
    }
}
