namespace DJ_Trash_Beater
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A player's score entry.
    /// </summary>
    internal class Score
    {
        /// <summary>
        /// Player name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Date played.
        /// </summary>
        public DateTime Date;

        /// <summary>
        /// Player scores.
        /// </summary>
        public int Scores;

        /// <summary>
        /// The songs.
        /// </summary>
        public List<string> Musics = new List<string>();

        /// <summary>
        /// Number of songs.
        /// </summary>
        public int SongCount;

        /// <summary>
        /// Difficulty.
        /// </summary>
        public Difficulty Difficulty;

        /// <summary>
        /// Game mode.
        /// </summary>
        public byte GameMode;

        /// <summary>
        /// Why the game ended.
        /// </summary>
        public End EndReason;

        /// <summary>
        /// Maximum combo.
        /// </summary>
        public int MaxCombo;

        /// <summary>
        /// Play time.
        /// </summary>
        public TimeSpan PlayTime;

        /// <summary>
        /// Creates a score entry from the given player data.
        /// </summary>
        /// <param name="name">Player name.</param>
        /// <param name="date">Date played.</param>
        /// <param name="scores">Player scores.</param>
        /// <param name="difficulty">Difficulty.</param>
        /// <param name="gameMode">Game mode.</param>
        /// <param name="endReason">Why the game ended.</param>
        /// <param name="maxCombo">Maximum combo.</param>
        /// <param name="playTime">Play time.</param>
        /// <param name="songs">The songs.</param>
        public Score(string name, DateTime date, int scores, Difficulty difficulty, byte gameMode, End endReason, int maxCombo, TimeSpan playTime, ref string[] songs)
        {
            this.Name = name;
            this.Date = date;
            this.Scores = scores;
            // SongCount comes from the array length, so SongCount and Musics.Count always match
            // once the constructor returns.
            this.SongCount = songs.GetLength(0);
            this.Difficulty = difficulty;
            this.GameMode = gameMode;
            this.EndReason = endReason;
            this.MaxCombo = maxCombo;
            this.PlayTime = playTime;
            // Each name is copied into this entry's own list. Later changes to the caller's array
            // do not reach it, and the ref parameter is only read.
            for (int i = 0; i < this.SongCount; i++)
            {
                this.Musics.Add(songs[i]);
            }
        }
    }
}
