/*
 * Checks ScoreControl, SettingsControl, MusicManager, Func and Animation directly, without
 * starting the game, so each test builds its own objects and files. Each test that touches a file
 * writes to a new temp path named by a fresh GUID, so no test reads another's file or the game's
 * Content files. The expected values pin down the rules these classes keep: score order and rank,
 * setting defaults and parsing, playlist moves, genre themes, value wrapping and range mapping,
 * and how an animation ends.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using WELREVEL;
using WELREVEL.Graphics;
using Xunit;

namespace DJ_Trash_Beater.Tests
{
    /// <summary>
    /// Scores, settings, the playlist and animations: the rules that need no running game.
    /// </summary>
    public class DataRuleTests
    {
        /// <summary>
        /// A new GUID each call makes the path unique, so a ScoreControl or SettingsControl made on
        /// it starts with no file.
        /// </summary>
        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        }

        [Fact]
        public void ScoresStayOrderedAndRankWithinTheirDifficultyAndMode()
        {
            ScoreControl scores = new ScoreControl(TempFile());
            string[] songs = new string[0];
            scores.AddScores("a", 200, Difficulty.Easy, 0, End.Win, 1, TimeSpan.Zero, ref songs);
            scores.AddScores("b", 500, Difficulty.Easy, 0, End.Win, 1, TimeSpan.Zero, ref songs);
            scores.AddScores("c", 300, Difficulty.Hard, 0, End.Win, 1, TimeSpan.Zero, ref songs);
            scores.AddScores("d", 400, Difficulty.Easy, 1, End.Win, 1, TimeSpan.Zero, ref songs);
            // The full list is ordered by points alone, across difficulties and modes: b 500, d
            // 400, c 300, a 200.
            Assert.Equal(new[] { "b", "d", "c", "a" }, scores.Scores.ConvertAll(s => s.Name));
            // Rank counts only scores of the same difficulty and mode, which for Easy mode 0 are b
            // 500 and a 200. So 600 ranks 1, 300 ranks 2 behind b, and 200 ranks 3, after the
            // equal stored score.
            Assert.Equal(1, scores.Rank(600, Difficulty.Easy, 0));
            Assert.Equal(2, scores.Rank(300, Difficulty.Easy, 0));
            Assert.Equal(3, scores.Rank(200, Difficulty.Easy, 0));
            // Hard holds only c 300, so 100 ranks 2; Medium holds none, so any score ranks 1.
            Assert.Equal(2, scores.Rank(100, Difficulty.Hard, 0));
            Assert.Equal(1, scores.Rank(100, Difficulty.Medium, 0));
        }

        [Fact]
        public void SavedScoresLoadBackWithTheirSongsButNotWhenZero()
        {
            string file = TempFile();
            ScoreControl scores = new ScoreControl(file);
            string[] songs = new[] { "IceWander - dorviNix", "Volleyjam - dorviNix" };
            string[] none = new string[0];
            scores.AddScores("kim", 750, Difficulty.Medium, 2, End.ListEnd, 7, TimeSpan.FromSeconds(95), ref songs);
            // A score of 0 is added like any other, but the reload below expects it to be gone.
            scores.AddScores("zero", 0, Difficulty.Medium, 2, End.SanityDown, 0, TimeSpan.Zero, ref none);
            scores.SaveScores();

            Score loaded = Assert.Single(new ScoreControl(file).Scores);
            Assert.Equal("kim", loaded.Name);
            Assert.Equal(750, loaded.Scores);
            Assert.Equal(Difficulty.Medium, loaded.Difficulty);
            Assert.Equal(2, loaded.GameMode);
            Assert.Equal(End.ListEnd, loaded.EndReason);
            Assert.Equal(7, loaded.MaxCombo);
            Assert.Equal(TimeSpan.FromSeconds(95), loaded.PlayTime);
            // songs is compared as it stands after AddScores, which took it by ref.
            Assert.Equal(songs, loaded.Musics);
        }

        [Fact]
        public void MissingSettingsTakeTheirDefaultsAndAreSavedWithThem()
        {
            string file = TempFile();
            SettingsControl settings = new SettingsControl(file);
            // No file exists yet, so each Get returns the default it is given. The reload below
            // shows those defaults were stored, since it passes different ones and still gets true
            // and 0.5.
            Assert.True(settings.GetSettingBool("break", true));
            Assert.Equal(0.5f, settings.GetSettingFloat("musicvolume", 0.5f));
            settings.SetSettingInt("Control", 2);
            settings.Save();

            SettingsControl loaded = new SettingsControl(file);
            Assert.True(loaded.GetSettingBool("break", false));
            Assert.Equal(0.5f, loaded.GetSettingFloat("musicvolume", 1));
            // The key was set as "Control" and is read as "control", so keys match whatever their
            // case.
            Assert.Equal(2, loaded.GetSettingInt("control", 0));
        }

        [Fact]
        public void SettingsSkipCommentsIgnoreCaseAndReadBadValuesAsTheirDefaults()
        {
            string file = TempFile();
            // The first line starts with #, so it is not a setting. The words mouse, yes and loud
            // cannot be read as an int, a bool or a float.
            File.WriteAllText(file, "# a comment = true\nAutoPause = TRUE\n\ncontrol = mouse\nfullscreen = yes\nmusicvolume = loud\n");
            SettingsControl settings = new SettingsControl(file);
            Assert.False(settings.Settings.ContainsKey("# a comment"));
            Assert.True(settings.GetSettingBool("autopause", false));
            // Each unreadable value gives back the default passed to the Get, not a stored value:
            // 1, true and 0.8.
            Assert.Equal(1, settings.GetSettingInt("control", 1));
            Assert.True(settings.GetSettingBool("fullscreen", true));
            Assert.Equal(0.8f, settings.GetSettingFloat("musicvolume", 0.8f));
        }

        private static MusicManager Library(params (string Name, Genre Genre)[] songs)
        {
            MusicManager music = new MusicManager();
            // The songs carry no Song object (null) and all share one artist, which GetPlayedList
            // joins to the name as "B - dorviNix".
            foreach (var song in songs)
                music.AddSong(song.Name, null, song.Genre, "dorviNix");
            return music;
        }

        [Fact]
        public void ThePlaylistTakesRemovesAndReordersSongs()
        {
            MusicManager music = Library(("A", Genre.Jazz), ("B", Genre.Metal), ("C", Genre.Techno));
            music.MoveToPlayList("C");
            music.MoveToPlayList("A");
            music.MoveToPlayList("B");
            // The playlist is C, A, B. MoveUp(2) lifts B to give C, B, A, and MoveUp(0) on the
            // first row changes nothing.
            music.MoveUp(2);
            music.MoveUp(0);
            Assert.Equal(new[] { "C", "B", "A" }, music.PlayList.ConvertAll(m => m.Name));
            // MoveDown(0) drops C below B to give B, C, A, and MoveDown(2) on the last row changes
            // nothing.
            music.MoveDown(0);
            music.MoveDown(2);
            Assert.Equal(new[] { "B", "C", "A" }, music.PlayList.ConvertAll(m => m.Name));
            music.DeleteFromPlayList("C");
            Assert.Equal(new[] { "B", "A" }, music.PlayList.ConvertAll(m => m.Name));
            // Deleting from the playlist leaves the library at all three songs.
            Assert.Equal(3, music.MusicCount);
            // The genres of the remaining B (Metal) and A (Jazz) are joined as flags.
            Assert.Equal(Genre.Jazz | Genre.Metal, music.GetPlaylistGenres());
            Assert.False(music.PlaylistPlayed);

            music.PlayedList.Add(music.PlayList[0]);
            music.PlayList.Clear();
            // PlaylistPlayed turns true only once the playlist is empty; here B has been moved by
            // hand into PlayedList.
            Assert.True(music.PlaylistPlayed);
            Assert.Equal(new[] { "B - dorviNix" }, music.GetPlayedList());
        }

        [Fact]
        public void GenresFallIntoTheSevenThemes()
        {
            Assert.Equal(Genre.Techno, MusicManager.FilterGenre(Genre.Dance));
            Assert.Equal(Genre.Blues, MusicManager.FilterGenre(Genre.Disco));
            Assert.Equal(Genre.Blues, MusicManager.FilterGenre(Genre.Reggae));
            Assert.Equal(Genre.Rock, MusicManager.FilterGenre(Genre.Pop));
            Assert.Equal(Genre.Classical, MusicManager.FilterGenre(Genre.Classical));
            // Opera maps to no theme, and the string overload maps a name such as "Death Metal" by
            // the genre in it, while an unknown one like "Polka" gives None.
            Assert.Equal(Genre.None, MusicManager.FilterGenre(Genre.Opera));
            Assert.Equal(Genre.Metal, MusicManager.FilterGenre("Death Metal"));
            Assert.Equal(Genre.None, MusicManager.FilterGenre("Polka"));
        }

        [Fact]
        public void ValuesWrapAndStretchIntoTheirRangesAndVectorsKeepTheirSide()
        {
            int loops;
            // The range 0 to 9 includes both ends: -1 wraps to 9 and reports one loop down (-1),
            // while 9 itself stays, with 0 loops.
            Assert.Equal(9, Func.WrapValue(-1, 0, 9, out loops));
            Assert.Equal(-1, loops);
            Assert.Equal(9, Func.WrapValue(9, 0, 9, out loops));
            Assert.Equal(0, loops);
            // For floats, -0.5 in 0 to 1 wraps to 0.5, again with one loop down.
            Assert.Equal(0.5f, Func.WrapValue(-0.5f, 0, 1), 3);
            Assert.Equal(0.5f, Func.WrapValue(-0.5f, 0, 1, out loops), 3);
            Assert.Equal(-1, loops);

            // Mapping 5 from 0..10 onto 10..20 gives the halfway value, 15.
            Assert.Equal(15, Func.Clamp2(5, 10, 20, 0, 10), 3);
            Assert.Equal(15, Func.Clamp2(5, 10, 20, 12, 0, 10, 20), 3);
            // The expected values fit inputs 0, 10 and 20 mapping piecewise linearly to 10, 20 and
            // 12. So 5 gives 15, and 11, a tenth past 10, gives 20 - 0.8 = 19.2.
            Assert.Equal(19.2f, Func.Clamp2(11, 10, 20, 12, 0, 10, 20), 3);

            Vector2 same = Func.RotateVector(new Vector2(3, 4), 0);
            Assert.Equal(3, same.X, 3);
            Assert.Equal(4, same.Y, 3);
        }

        [Fact]
        public void AnimationsLoopStopOrGoOnToTheirNext()
        {
            string name = "A";
            bool play = true;
            // Three frames of 0.1 s. After 0.25 s the frame is 2; 0.1 s more passes the third
            // frame, and since the next name equals the current "A", it starts over at 0 and keeps
            // playing.
            Animation loop = new Animation(null, 3, 1, 0, 0, 10, 10, 0.1f, "A", "A");
            loop.Update(0.25f, ref name, ref play);
            Assert.Equal(2, loop.Frame);
            loop.Update(0.1f, ref name, ref play);
            Assert.Equal(0, loop.Frame);
            Assert.True(play);

            // With null as the next animation, running past the last frame clears play.
            Animation once = new Animation(null, 3, 1, 0, 0, 10, 10, 0.1f, null, "A");
            once.Update(0.35f, ref name, ref play);
            Assert.False(play);

            play = true;
            // A different next name is written into name, and play stays true, so the caller
            // switches to "B".
            Animation next = new Animation(null, 3, 1, 0, 0, 10, 10, 0.1f, "B", "A");
            next.Update(0.35f, ref name, ref play);
            Assert.Equal("B", name);
            Assert.True(play);
        }
    }
}
