/*
 * Drives the real game through GameDriver, one scenario per test. Most tests press keys and wait
 * on private fields of Main until the game reaches a state, then assert on those fields, on
 * MediaPlayer, and on the settings and scores files. Each Play call starts a new Main from the
 * settings text, scores text and safeMode it is given, and the Game collection runs these tests
 * one at a time. Until fails after 600 frames (10 s of game time) unless a larger limit is passed,
 * and each Press spends three frames, so every key press also advances the game.
 */
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WELREVEL;
using WELREVEL.Input;
using Xunit;

namespace DJ_Trash_Beater.Tests
{
    /// <summary>
    /// One test for each job the game offers (../shared/JOBS.md), played through Main with the keyboard.
    /// </summary>
    [Collection("Game")]
    public class JobTests
    {
        /// <summary>
        /// The driver never enters Game.Run's loop, so a request to quit shows only as MonoGame's
        /// private _shouldExit flag, read here by reflection.
        /// </summary>
        private static bool ExitRequested(GameDriver game)
        {
            return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.Game);
        }

        /// <summary>
        /// CreditsPlayer is fetched as object, so State is read by reflection whatever type the
        /// field is declared with.
        /// </summary>
        private static MediaState StateOf(object videoPlayer)
        {
            return (MediaState)videoPlayer.GetType().GetProperty("State").GetValue(videoPlayer);
        }

        [Fact]
        public void StartPlaysTheIntrosWhichAKeySkipsThenTheMenuAndF12Quits()
        {
            // Both tests that check a video playing pass safeMode: false rather than the default
            // true.
            GameDriver.Play(game =>
            {
                Assert.Equal(new Point(1280, 720), new Point(game.Game.GraphicsDevice.Viewport.Width, game.Game.GraphicsDevice.Viewport.Height));
                // Menu 0 matches none of GameDriver's menu constants; it holds while the intros
                // run.
                Assert.Equal(0, game.Menu);
                // The stub VideoPlayer reports Playing until the video's Duration has passed on
                // its Stopwatch, so this is checked right after the game's first frame.
                Assert.Equal(MediaState.Playing, IntroPlayer.VideoPlayer.State);
                game.Press(Keys.X);
                Assert.Equal(1, IntroPlayer.CurrentIntro);
                Assert.Equal(0, game.Menu);
                // Stop makes the stub report Stopped, just as when a video's Duration runs out.
                // The next key press must still leave intro 1 current and the menu closed.
                IntroPlayer.PlayFirst();
                IntroPlayer.VideoPlayer.Stop();
                game.Press(Keys.X);
                Assert.Equal(1, IntroPlayer.CurrentIntro);
                Assert.Equal(0, game.Menu);
                // A key press on the last intro opens the main menu.
                game.Press(Keys.X);
                Assert.Equal(GameDriver.MAINMENU, game.Menu);
                game.Press(Keys.F12);
                Assert.True(ExitRequested(game));
            }, safeMode: false);
        }

        [Fact]
        public void MainMenuOpensItsPagesByArrowsAndEnterAndEscSelectsExit()
        {
            GameDriver.Play(game =>
            {
                MenuPage page = game.Get<MenuPage>("mpMain");
                game.Until(() => page.Fade == 1);
                // Escape does not leave the main menu; it only moves the selection to index 5,
                // which the test name calls Exit.
                game.Press(Keys.Escape);
                Assert.Equal(5, page.SelectedIndex);
                // Down is pressed until index 2 is selected, at most seven times; Enter there
                // opens the settings menu.
                for (int i = 0; page.SelectedIndex != 2; i++)
                {
                    Assert.True(i < 7);
                    game.Press(Keys.Down);
                }
                game.Press(Keys.Enter);
                game.Until(() => game.Menu == GameDriver.SETTINGSMENU);
            });
        }

        [Fact]
        public void PlaylistAddsSongsShowsTheTotalTimeAndPlayStartsTheRound()
        {
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                game.AddSong("IceWander");
                game.AddSong("Spacecakes");
                MusicManager music = game.Get<MusicManager>("MM");
                Assert.Equal(new[] { "IceWander", "Spacecakes" }, music.PlayList.ConvertAll(m => m.Name));
                Listbox playlist = game.Get<Listbox>("ltbMusic_Play");
                Assert.Equal("Spacecakes", playlist[1][0]);
                // The library test expects 11 songs, and the two just added leave 9 in the library
                // list.
                Assert.Equal(9, game.Get<Listbox>("ltbMusic_Music").Count);
                // The total play time is the sum of the two songs' durations.
                Assert.Equal(music.PlayList[0].Song.Duration + music.PlayList[1].Song.Duration, music.TotalPlayTime());
                game.Choose("mpMusic", "Play");
                game.Until(() => game.Get<bool>("GameStarted"));
                // The round starts only after the count-down timer reaches 0; one more frame lets
                // the first song become current.
                game.Until(() => game.Get<float>("GameStartTimer") == 0);
                game.Frames(1);
                Assert.Equal("IceWander", music.CurrentMusic.Name);
            });
        }

        [Fact]
        public void FirstStartAsksForTheTutorialAndRemembersTheAnswer()
        {
            // settings: null deletes the settings file, so firststart is missing rather than
            // false.
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                game.AddSong("Volleyjam");
                game.Choose("mpMusic", "Play");
                game.Until(() => game.Menu == GameDriver.MENUTOGAMEFADE);
                game.Frames(5);
                // The game waits on the tutorial question at MENUTOGAMEFADE and does not start
                // until it is answered.
                Assert.False(game.Get<bool>("GameStarted"));
                game.Press(Keys.Y);
                Assert.Equal(GameDriver.TUTORIALMENU, game.Menu);
                Assert.True(game.Get<bool>("GameStarted"));
                // Answering writes firststart back to the file straight away, as a bool's "False".
                Assert.Contains("firststart = False", File.ReadAllText(GameDriver.SettingsFile));
            }, settings: null);
        }

        [Fact]
        public void ARoundPlaysTheSongChangesTheThemeAndThrowsTrashOnTheBeat()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("Point of no return in the abyss");
                MusicManager music = game.Get<MusicManager>("MM");
                Assert.Equal("Point of no return in the abyss", music.CurrentMusic.Name);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // This song's theme sets the background's next sky to "PunkSky".
                Assert.Equal("PunkSky", game.Get<BackgroundControl>("BGControl").Next);
                // Trash may take a while to come, so the wait allows 2400 frames, 40 s at 60
                // frames a second.
                game.Until(() => TrashCollection.Count > 0, 2400);
                Assert.Equal(End.None, game.Get<End>("End"));
            });
        }

        [Fact]
        public void UpdatesOpenWithTabAndBuyThePlowWithWThenD()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("Transmorpher");
                Player player = game.Get<Player>("Player");
                UpdateControl updates = game.Get<UpdateControl>("UC");
                // 150 money covers the plow, which leaves 50, so it costs 100.
                player.Money = 150;
                game.Press(Keys.Tab);
                Assert.True(updates.Show);
                // W opens the Up circle of the update wheel and D buys from it.
                game.Press(Keys.W);
                Assert.Equal(Direction.Up, updates.CircleOpen);
                game.Press(Keys.D);
                Assert.True(player.UpdatePlow);
                Assert.Equal(50, player.Money);
                Assert.Equal(0, updates.PointNeed[1]);
                // A purchase sets BreakTimer to 2 s, and the wait checks that it counts down to 0
                // within the default 600 frames.
                Assert.Equal(2f, game.Get<float>("BreakTimer"));
                game.Until(() => game.Get<float>("BreakTimer") == 0);
            });
        }

        [Fact]
        public void AutoThrowIsAskedAfterTenSecondsWithoutAThrowAndTheAnswerIsSaved()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("Technique overflow");
                // Pausing the music stops throws, so ten seconds without one (600 frames) pass
                // inside the limit of 700.
                game.Get<MusicManager>("MM").Pause();
                game.Until(() => game.Get<float>("AutoThrowAlpha") > 0, 700);
                // Y accepts auto throw, which both ticks the settings checkbox and saves the file
                // at once.
                game.Press(Keys.Y);
                Assert.True(game.Get<MenuCheckbox>("cSettings_AutoThrow").Value);
                Assert.Contains("autothrow = True", File.ReadAllText(GameDriver.SettingsFile));
            });
        }

        [Fact]
        public void PauseListsTheSongsAndResumes()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("IceWander", "Volleyjam", "Spacecakes");
                game.Press(Keys.Escape);
                Assert.True(game.Get<bool>("Paused"));
                // Pausing the game also pauses MediaPlayer, and P resumes both.
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                Listbox coming = game.Get<Listbox>("ltbPause_Play");
                // The pause list shows only the songs after the current IceWander.
                Assert.Equal(new[] { "Volleyjam", "Spacecakes" }, new[] { coming[0][0], coming[1][0] });
                game.Press(Keys.P);
                Assert.False(game.Get<bool>("Paused"));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            });
        }

        [Fact]
        public void EndOfARoundTakesTheNameAndSavesTheRankedScore()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("Spacecakes");
                Player player = game.Get<Player>("Player");
                player.Scores = 700;
                player.Money = 3;
                // Sanity 0 ends the round on the next frame with End.SanityDown; the letters then
                // typed spell the name.
                player.Sanity = 0;
                game.Frames(1);
                Assert.Equal(End.SanityDown, game.Get<End>("End"));
                game.Press(Keys.K);
                game.Press(Keys.I);
                game.Press(Keys.M);
                game.Press(Keys.Enter);
                Assert.Equal(GameDriver.GAMEENDSCORES, game.Menu);
                string[] saved = File.ReadAllLines(GameDriver.ScoresFile);
                // The stored 900 stays first, kim is written second, and LastRank is 2.
                Assert.StartsWith("best;", saved[0]);
                Assert.StartsWith("kim;", saved[1]);
                // The saved points read 730, 30 more than the 700 set, with 3 money left.
                Assert.Contains(";730;1;0;4;", saved[1]);
                Assert.Equal(2, game.Get<ScoreControl>("ScoreC").LastRank);
                game.Press(Keys.Escape);
                game.Until(() => game.Menu == GameDriver.MAINMENU && !game.Get<bool>("GameStarted"));
                // Back at the main menu with no game running, the front sky heads to "NoneSky".
                Assert.Equal("NoneSky", game.Get<BackgroundControl>("FrontBGControl").Next);
            }, scores: "best;1/1/2026 12:00:00;900;1;0;5;3;00:05:00;0\n");
        }

        [Fact]
        public void TutorialShowsThePageOfItsButtonAndBackReturns()
        {
            GameDriver.Play(game =>
            {
                game.Until(() => game.Menu == GameDriver.MAINMENU);
                game.Choose("mpMain", "Tutorial");
                game.Until(() => game.Menu == GameDriver.TUTORIALMENU);
                game.Choose("mpTutorial", "Advanced2");
                // The Advanced2 button opens tutorial page 3.
                Assert.Equal(3, game.Get<byte>("TutorialMenu"));
                game.Press(Keys.Escape);
                game.Until(() => game.Menu == GameDriver.MAINMENU);
            });
        }

        [Fact]
        public void SettingsAreSavedOnBackAndLoadedAtTheNextStart()
        {
            // The first game writes the settings file, and the second starts from that saved text,
            // so the test shows values survive a restart.
            string saved = null;
            GameDriver.Play(game =>
            {
                game.Until(() => game.Menu == GameDriver.MAINMENU);
                game.Choose("mpMain", "Settings");
                game.Until(() => game.Menu == GameDriver.SETTINGSMENU);
                game.Choose("mpSettings", "AutoPause");
                game.Choose("mpSettings", "AutoThrow");
                // Keyboard2 and Keyboard3 are one group, so the last one chosen, 3, is the value
                // saved and the player's ControlType.
                game.Choose("mpSettings", "Keyboard2");
                game.Choose("mpSettings", "Keyboard3");
                game.Press(Keys.Escape);
                game.Until(() => game.Menu == GameDriver.MAINMENU);
                saved = File.ReadAllText(GameDriver.SettingsFile);
            });
            GameDriver.Play(game =>
            {
                Assert.True(game.Get<MenuCheckbox>("cSettings_AutoPause").Value);
                Assert.True(game.Get<MenuCheckbox>("cSettings_AutoThrow").Value);
                Assert.Equal(3, game.Get<MenuCheckbox>("cSettings_Mouse").GetGroupIntValue());
                Assert.Equal(3, game.Get<Player>("Player").ControlType);
            }, settings: saved);
        }

        [Fact]
        public void ScoresShowTheBestOfTheChosenDifficultyAndMode()
        {
            // a and b share their fourth field and c differs from them; only c shows under Hard.
            string scores = "a;1/1/2026 12:00:00;300;1;0;5;3;00:05:00;0\n" +
                "b;1/1/2026 12:00:00;200;1;0;5;3;00:05:00;0\n" +
                "c;1/1/2026 12:00:00;100;3;0;5;3;00:05:00;0\n";
            GameDriver.Play(game =>
            {
                game.Until(() => game.Menu == GameDriver.MAINMENU);
                game.Choose("mpMain", "Scores");
                game.Until(() => game.Menu == GameDriver.SCORESMENU);
                game.Frames(5);
                HideControl[] rows = game.Get<HideControl[]>("hcScores");
                // Three rows exist; the default view shows a and b and hides the third row, which
                // has no score to show.
                Assert.Equal(new[] { true, true, false }, new[] { rows[0].Visible, rows[1].Visible, rows[2].Visible });
                game.Choose("mpScores", "Hard");
                game.Frames(5);
                Assert.Equal(new[] { true, false }, new[] { rows[0].Visible, rows[1].Visible });
            }, scores: scores);
        }

        [Fact]
        public void CreditsPlayTheCreditsVideoAndBackReturns()
        {
            GameDriver.Play(game =>
            {
                // Two key presses skip both intros, as in the first test, before the main menu is
                // used.
                game.Press(Keys.X);
                game.Press(Keys.X);
                game.Choose("mpMain", "Credits");
                game.Until(() => game.Menu == GameDriver.CREDITSMENU);
                game.Frames(1);
                Assert.Equal(MediaState.Playing, StateOf(game.Get<object>("CreditsPlayer")));
                game.Press(Keys.Escape);
                game.Until(() => game.Menu == GameDriver.MAINMENU);
            }, safeMode: false);
        }

        [Fact]
        public void SurvivorModeLoopsThePlaylistAndOffersNoUpdates()
        {
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                game.Choose("mpMusic", "Survivor");
                game.AddSong("Volleyjam");
                game.Choose("mpMusic", "Play");
                game.Until(() => game.Get<float>("GameStartTimer") == 0);
                game.Frames(2);
                // Survivor mode leaves nothing that can be bought.
                Assert.False(game.Get<UpdateControl>("UC").CanBuyAny);
                // Stopping MediaPlayer acts as the song ending. The one-song playlist starts
                // Volleyjam again, and the round goes on with End.None.
                MediaPlayer.Stop();
                game.Frames(2);
                MusicManager music = game.Get<MusicManager>("MM");
                Assert.Equal("Volleyjam", music.CurrentMusic.Name);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal(End.None, game.Get<End>("End"));
            });
        }

        [Fact]
        public void FiveSongModeFillsThePlaylistToFive()
        {
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                game.Choose("mpMusic", "FiveSong");
                game.AddSong("Volleyjam");
                game.Choose("mpMusic", "Play");
                // One song was added, and Play fills both the playlist and its list box to five at
                // once.
                Assert.Equal(5, game.Get<MusicManager>("MM").Count);
                Assert.Equal(5, game.Get<Listbox>("ltbMusic_Play").Count);
            });
        }

        [Fact]
        public void TheLibraryListsTheGamesSongsAndTheEmptyMediaLibrary()
        {
            GameDriver.Play(game =>
            {
                game.Frames(1);
                // The stub MediaLibrary returns an empty song collection, so all 11 songs are the
                // game's own.
                Assert.Equal(11, game.Get<MusicManager>("MM").MusicCount);
                Assert.Equal(11, game.Get<Listbox>("ltbMusic_Music").Count);
            });
        }
    }
}
