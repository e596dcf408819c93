using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using WELREVEL.Input;
using Xunit;

namespace DJ_Trash_Beater.Tests
{
    /// <summary>
    /// Games share static state, namely MonoGame's keyboard, the content lists and the settings and
    /// scores files, so tests in this collection never run in parallel.
    /// </summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection { }

    /// <summary>
    /// Runs the game's Main in this process, a frame at a time, on one thread (its GL context's),
    /// with keys pressed through MonoGame's keyboard state.
    /// </summary>
    sealed class GameDriver : IDisposable
    {
        public const string SettingsFile = "Content/Settings.ini", ScoresFile = "Content/Scores.txt";
        public const byte MAINMENU = 1, MUSICMENU = 2, SETTINGSMENU = 3, TUTORIALMENU = 4, SCORESMENU = 5, CREDITSMENU = 6, GAMEENDSCORES = 7, MENUTOGAMEFADE = 8;

        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        /// <summary>
        /// Update and Draw are protected in Game, so they are reached through reflection.
        /// </summary>
        private static readonly MethodInfo update = typeof(Game).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo draw = typeof(Game).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>
        /// Replacing this list is how the driver presses and releases keys.
        /// </summary>
        private static readonly FieldInfo keys = typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic);

        static GameDriver()
        {
            // One background thread runs every game, so each GL context is made and used on the
            // same thread. Being a background thread, it does not keep the test process alive.
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs the body on the game thread with a new game, started from the given settings and scores.
        /// </summary>
        public static void Play(Action<GameDriver> body, string settings = "firststart = false", string scores = null, bool safeMode = true)
        {
            // A failure on the game thread is kept here and thrown again on the test thread. It is
            // wrapped so its game-thread stack stays as the inner exception.
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        Write(SettingsFile, settings);
                        Write(ScoresFile, scores);
                        using (GameDriver driver = new GameDriver(safeMode))
                            body(driver);
                    }
                    catch (Exception e) { failure = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        private static void Write(string file, string text)
        {
            // Null deletes the file, so the game starts as if it never had one.
            if (text == null) File.Delete(file);
            else File.WriteAllText(file, text);
        }

        public readonly Main Game;
        private const int DrawEvery = 5;
        private long frame;

        private GameDriver(bool safeMode)
        {
            // The program loads its content once; here each game does, so the static lists it fills are emptied first.
            foreach (Type type in new[] { typeof(MenuTrashes), typeof(TrashCollection), typeof(IntroPlayer) })
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(null) is System.Collections.IList list)
                        list.Clear();
            // Keys still held from an earlier game would otherwise reach this one.
            SetKeys();
            Game = new Main(safeMode);
            // RunOneFrame initializes the game and loads its content before any driven frame.
            Game.RunOneFrame();
        }

        public byte Menu { get { return Get<byte>("Menu"); } }

        public T Get<T>(string field)
        {
            // A name that is not a private instance field of Main gives null from GetField, so
            // this throws.
            return (T)typeof(Main).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
        }

        public void Set(string field, object value)
        {
            typeof(Main).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Game, value);
        }

        /// <summary>
        /// Runs frames of 1/60 s; as MonoGame does when drawing runs late, it draws one frame in DrawEvery.
        /// </summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                // The first driven frame is at 1/60 s of total time, and each frame lasts 1/60 s.
                GameTime time = new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                update.Invoke(Game, new object[] { time });
                // Only frames 5, 10, 15 and so on are drawn and presented.
                if (frame % DrawEvery == 0)
                {
                    draw.Invoke(Game, new object[] { time });
                    Game.GraphicsDevice.Present();
                }
            }
        }

        /// <summary>
        /// Runs frames until the condition holds, or fails after the given number of frames.
        /// </summary>
        public void Until(Func<bool> condition, int maxFrames = 600)
        {
            // The condition is checked before every frame, so a condition that already holds runs
            // none. At most maxFrames frames run; 600 is ten seconds of game time.
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < maxFrames, "the game did not get there in " + maxFrames + " frames");
                Frames(1);
            }
        }

        public void SetKeys(params Keys[] down)
        {
            keys.SetValue(null, new List<Keys>(down));
        }

        /// <summary>
        /// Holds the keys down for two frames and releases them for a frame, as a player's key press.
        /// </summary>
        public void Press(params Keys[] down)
        {
            SetKeys(down);
            Frames(2);
            SetKeys();
            Frames(1);
        }

        /// <summary>
        /// Selects the control of that name on the page, as the arrows do, and hits it with Enter.
        /// </summary>
        public void Choose(string page, string control)
        {
            MenuPage menuPage = Get<MenuPage>(page);
            Until(() => menuPage.Fade == 1);
            // Selection follows the order of MenuControls.Keys; an unknown name gives index -1.
            menuPage.SelectedIndex = new List<string>(menuPage.MenuControls.Keys).IndexOf(control);
            Press(Keys.Enter);
        }

        /// <summary>
        /// Adds the song to the playlist as a keyboard player does: the arrows to its row, Enter twice.
        /// </summary>
        public void AddSong(string name)
        {
            Listbox library = Get<Listbox>("ltbMusic_Music");
            int row = 0;
            while (library[row][0] != name)
                row++;
            MenuPage page = Get<MenuPage>("mpMusic");
            Until(() => page.Fade == 1);
            page.SelectedIndex = 0;
            for (int i = 0; library.HoverIndex != row; i++)
            {
                // Allows up to Count + 1 presses before giving up.
                Assert.True(i <= library.Count, name + " is not reached by the arrows");
                Press(Keys.Down);
            }
            Press(Keys.Enter);
            Press(Keys.Enter);
        }

        /// <summary>
        /// Goes from the main menu to the playlist page.
        /// </summary>
        public void OpenPlaylist()
        {
            Until(() => Menu == MAINMENU);
            Choose("mpMain", "Start");
            Until(() => Menu == MUSICMENU);
        }

        /// <summary>
        /// Goes from the main menu to a round that plays these songs, and waits for the count-down to end.
        /// </summary>
        public void StartRound(params string[] songs)
        {
            OpenPlaylist();
            foreach (string song in songs)
                AddSong(song);
            Choose("mpMusic", "Play");
            // Once the count-down reaches 0, one more frame starts the round.
            Until(() => Get<float>("GameStartTimer") == 0);
            Frames(1);
        }

        public void Dispose()
        {
            // Keys are released first, so the next game starts with none held.
            SetKeys();
            Game.Dispose();
        }
    }
}
