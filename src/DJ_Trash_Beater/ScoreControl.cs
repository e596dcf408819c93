/*
 * Keeps score entries sorted from highest to lowest score and stores them in a semicolon-separated
 * text file. The constructor loads the file at once, parsing each line field by field with a
 * default on any bad field, and feeds every entry through AddScores so it is placed in sorted
 * order. SaveScores writes the list back in the same field order. Rank finds the place a score
 * would take among entries of the same difficulty and mode and keeps it in LastRank.
 */
namespace DJ_Trash_Beater
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Keeps the score entries.
    /// </summary>
    internal class ScoreControl
    {
        /// <summary>
        /// Used by both loading and saving. Saving overwrites this file.
        /// </summary>
        private string FileName;

        /// <summary>
        /// Last rank.
        /// </summary>
        public int LastRank;

        /// <summary>
        /// The score entries.
        /// </summary>
        public List<Score> Scores = new List<Score>();

        /// <summary>
        /// Creates a score keeper for the given file.
        /// </summary>
        /// <param name="file">The file.</param>
        public ScoreControl(string file)
        {
            this.FileName = file;
            // Loading here means Scores already holds the stored entries before any new score is
            // added or ranked.
            this.LoadScores();
        }

        /// <summary>
        /// Loads the scores.
        /// </summary>
        public void LoadScores()
        {
            // With no file, Scores stays empty.
            if (File.Exists(this.FileName))
            {
                var sr = new StreamReader(this.FileName);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // Positions 1 to 9 match the order SaveScores writes: name, date, score,
                    // difficulty, mode, end reason, max combo, play time and song count. After
                    // these come that many song names.
                    string tempname = WELREVEL.Func.GetWord(line, 1, ";");
                    string tempdatetext = WELREVEL.Func.GetWord(line, 2, ";");
                    var tempdate = DateTime.Now;
                    // A date that won't parse becomes the default DateTime rather than failing the
                    // whole line.
                    if (!DateTime.TryParse(tempdatetext, out tempdate))
                    {
                        tempdate = new DateTime();
                    }

                    var tempscore = 0;
                    // Each numeric field falls back to 0 when it can't be parsed, so a short or
                    // broken line still yields an entry.
                    if (!int.TryParse(WELREVEL.Func.GetWord(line, 3, ";"), out tempscore))
                    {
                        tempscore = 0;
                    }

                    int tempdifficulty;
                    // The number is cast to the enum without checking that it names a defined
                    // value.
                    if (!int.TryParse(WELREVEL.Func.GetWord(line, 4, ";"), out tempdifficulty))
                    {
                        tempdifficulty = 0;
                    }

                    byte tempmode;
                    if (!byte.TryParse(WELREVEL.Func.GetWord(line, 5, ";"), out tempmode))
                    {
                        tempmode = 0;
                    }

                    int tempend;
                    if (!int.TryParse(WELREVEL.Func.GetWord(line, 6, ";"), out tempend))
                    {
                        tempend = 0;
                    }

                    int tempcombo;
                    if (!int.TryParse(WELREVEL.Func.GetWord(line, 7, ";"), out tempcombo))
                    {
                        tempcombo = 0;
                    }

                    var temptime = TimeSpan.Zero;
                    if (!TimeSpan.TryParse(WELREVEL.Func.GetWord(line, 8, ";"), out temptime))
                    {
                        temptime = new TimeSpan();
                    }

                    int templength;
                    if (!int.TryParse(WELREVEL.Func.GetWord(line, 9, ";"), out templength))
                    {
                        templength = 0;
                    }

                    // A count of 0 gives an empty song array.
                    var tempmusics = new string[templength];
                    for (int i = 0; i < templength; i++)
                    {
                        // Song names start at position 10, right after the count.
                        tempmusics[i] = WELREVEL.Func.GetWord(line, 10 + i, ";");
                    }

                    // Going through AddScores rather than appending restores the sorted order even
                    // if the file is not sorted. It also recomputes LastRank for each line.
                    this.AddScores(tempname, tempdate, tempscore, (Difficulty)tempdifficulty, tempmode, (End)tempend, tempcombo, temptime, ref tempmusics);
                }

                sr.Close();
            }
        }

        /// <summary>
        /// Saves the scores to the file.
        /// </summary>
        public void SaveScores()
        {
            // Creates the file or replaces its contents.
            var sw = new StreamWriter(this.FileName);
            foreach (Score scr in this.Scores)
            {
                // Entries with a score of 0 are not written, so they are gone after the next load.
                if (scr.Scores > 0)
                {
                    // Date and PlayTime are written as default strings and read back with
                    // TryParse, so the text format has to round-trip between the two.
                    string line = scr.Name + ";" + scr.Date + ";" + scr.Scores + ";" + (int)scr.Difficulty + ";" + scr.GameMode + ";" + (int)scr.EndReason + ";" + scr.MaxCombo + ";" + scr.PlayTime + ";" + scr.SongCount;
                    for (int i = 0; i < scr.SongCount; i++)
                    {
                        line += ";" + scr.Musics[i];
                    }

                    sw.WriteLine(line);
                }
            }

            sw.Close();
        }

        /// <summary>
        /// Adds a score entry.
        /// </summary>
        /// <param name="name">Player name.</param>
        /// <param name="scores">Player scores.</param>
        /// <param name="difficulty">Difficulty.</param>
        /// <param name="gameMode">Game mode.</param>
        /// <param name="endReason">Why the game ended.</param>
        /// <param name="maxCombo">Maximum combo.</param>
        /// <param name="playTime">Play time.</param>
        /// <param name="songs">The songs.</param>
        public void AddScores(string name,
                              int scores,
                              Difficulty difficulty,
                              byte gameMode,
                              End endReason,
                              int maxCombo,
                              TimeSpan playTime,
                              ref string[] songs)
        {
            // Stamps the entry with the current time.
            this.AddScores(name, DateTime.Now, scores, difficulty, gameMode, endReason, maxCombo, playTime, ref songs);
        }

        /// <summary>
        /// Adds a score entry.
        /// </summary>
        /// <param name="name">Player name.</param>
        /// <param name="dateTime">Date played.</param>
        /// <param name="scores">Player scores.</param>
        /// <param name="difficulty">Difficulty.</param>
        /// <param name="gameMode">Game mode.</param>
        /// <param name="endReason">Why the game ended.</param>
        /// <param name="maxCombo">Maximum combo.</param>
        /// <param name="playTime">Play time.</param>
        /// <param name="songs">The songs.</param>
        public void AddScores(string name,
                              DateTime dateTime,
                              int scores,
                              Difficulty difficulty,
                              byte gameMode,
                              End endReason,
                              int maxCombo,
                              TimeSpan playTime,
                              ref string[] songs)
        {
            // Called before the insert, so LastRank gives the place the new score takes among the
            // existing entries. The return value is not used here.
            this.Rank(scores, difficulty, gameMode);
            // A negative score is still ranked but never stored.
            if (scores >= 0)
            {
                bool inserted = false;
                // Scans from the end for the last entry scoring at least as much and inserts after
                // it, so equal scores keep their arrival order. For [900, 500, 500, 100], a new
                // 500 goes in at index 3.
                for (int i = this.Scores.Count - 1; i >= 0; i--)
                {
                    if (this.Scores[i].Scores >= scores)
                    {
                        this.Scores.Insert(i + 1, new Score(name, dateTime, scores, difficulty, gameMode, endReason, maxCombo, playTime, ref songs));
                        inserted = true;
                        break;
                    }
                }

                // No entry scores as high, or the list is empty, so the new score goes first.
                if (!inserted)
                {
                    this.Scores.Insert(0, new Score(name, dateTime, scores, difficulty, gameMode, endReason, maxCombo, playTime, ref songs));
                }
            }
        }

        /// <summary>
        /// Gets the rank of the given scores for the difficulty and game mode.
        /// </summary>
        /// <param name="scores">Player scores.</param>
        /// <param name="difficulty">Difficulty.</param>
        /// <param name="gameMode">Game mode.</param>
        /// <returns>The rank.</returns>
        public int Rank(int scores, Difficulty difficulty, byte gameMode)
        {
            // Counts only entries with the same difficulty and mode. Because the list is sorted in
            // descending order, the first lower score marks the place. For matching scores 900,
            // 700 and 300, a new 700 gets rank 3, below the equal score.
            int rank = 0;
            foreach (Score scr in this.Scores)
            {
                if (scr.Difficulty == difficulty && scr.GameMode == gameMode)
                {
                    if (scr.Scores < scores)
                    {
                        this.LastRank = rank + 1;
                        return this.LastRank;
                    }

                    rank++;
                }
            }

            // No lower score was found, so the score ranks last. With no matching entries it ranks
            // 1.
            this.LastRank = rank + 1;
            return this.LastRank;
        }
    }
}
