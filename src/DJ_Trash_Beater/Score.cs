namespace DJ_Trash_Beater
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 玩家紀錄(?)。
    /// </summary>
    internal class Score
    {
        /// <summary>
        /// 玩家玩家名稱。
        /// </summary>
        public string Name;

        /// <summary>
        /// 玩家遊玩時間。
        /// </summary>
        public DateTime Date;

        /// <summary>
        /// 玩家玩家分數。
        /// </summary>
        public int Scores;

        /// <summary>
        /// 曲目清單。
        /// </summary>
        public List<string> Musics = new List<string>();

        /// <summary>
        /// 曲目總數。
        /// </summary>
        public int SongCount;

        /// <summary>
        /// 遊戲難度。
        /// </summary>
        public Difficulty Difficulty;

        /// <summary>
        /// 遊戲模式。
        /// </summary>
        public byte GameMode;

        /// <summary>
        /// 遊戲結束原因。
        /// </summary>
        public End EndReason;

        /// <summary>
        /// 最大連擊數。
        /// </summary>
        public int MaxCombo;

        /// <summary>
        /// 遊玩時間。
        /// </summary>
        public TimeSpan PlayTime;

        /// <summary>
        /// 使用指定的玩家資料產生一個玩家紀錄。
        /// </summary>
        /// <param name="name">玩家名稱。</param>
        /// <param name="date">遊戲日期。</param>
        /// <param name="scores">玩家分數。</param>
        /// <param name="difficulty">遊戲難度。</param>
        /// <param name="gameMode">遊戲模式。</param>
        /// <param name="endReason">結束原因。</param>
        /// <param name="maxCombo">最大連擊數。</param>
        /// <param name="playTime">遊玩時間。</param>
        /// <param name="songs">曲目清單。</param>
        public Score(string name, DateTime date, int scores, Difficulty difficulty, byte gameMode, End endReason, int maxCombo, TimeSpan playTime, ref string[] songs)
        {
            this.Name = name;
            this.Date = date;
            this.Scores = scores;
            this.SongCount = songs.GetLength(0);
            this.Difficulty = difficulty;
            this.GameMode = gameMode;
            this.EndReason = endReason;
            this.MaxCombo = maxCombo;
            this.PlayTime = playTime;
            for (int i = 0; i < this.SongCount; i++)
            {
                this.Musics.Add(songs[i]);
            }
        }
    }
}
