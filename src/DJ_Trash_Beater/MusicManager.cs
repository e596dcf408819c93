/*
 * Wraps the XNA MediaPlayer in a song queue. Songs are gathered into MusicList, either by AddSong
 * or from the device media library, and copied by name into PlayList. Play(int) then moves one
 * song from PlayList into CurrentMusic and starts it. Paused and Stopped flags are kept beside
 * MediaPlayer.State so that a song that ran out can be told apart from one the user halted. Update
 * is meant to run once per frame: it pulls visualization data, derives the average, peak and
 * smoothed spectra, and sets WaitNext when a track has ended with songs remaining, for the caller
 * to act on.
 */
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DJ_Trash_Beater
{
    class MusicManager
    {
        /// <summary>
        /// True only when nothing is queued and nothing is current, so a song still held in
        /// CurrentMusic counts as unfinished.
        /// </summary>
        public bool PlaylistPlayed { get { return PlayList.Count == 0 && CurrentMusic == null; } }
        public bool IsPlaying { get { return (MediaPlayer.State == MediaState.Playing); } }
        public bool IsPaused { get { return Paused; } }
        /// <summary>
        /// A song that ran out leaves MediaPlayer not Playing while neither flag is set; Pause and
        /// Stop set their flags so those states don't read as ended. Before any Play call Stopped
        /// is false, so a fresh manager also reads as ended.
        /// </summary>
        public bool IsEnded { get { return !IsPlaying && !IsPaused && !IsStopped; } }
        public bool IsStopped { get { return Stopped; } }

        public int MusicCount { get { return MusicList.Count; } }
        public int Count { get { return PlayList.Count; } }
        public int PlayedCount { get { return PlayedList.Count; } }
        public Song CurrentSong { get { if (CurrentMusic != null) return CurrentMusic.Song; else return null; } }

        /// <summary>
        /// MusicList is the library of known songs and PlayList the queue still to play, which no
        /// longer holds CurrentMusic; PlayedList is only read and cleared here.
        /// </summary>
        public List<Music> MusicList = new List<Music>(),
                           PlayList = new List<Music>(),
                           PlayedList = new List<Music>();

        public float Volume
        {
            get { return MediaPlayer.Volume; }
            set { MediaPlayer.Volume = value; }
        }

        public float SongPosition
        {
            // Fraction of the current song already played, e.g. 30 s into a 120 s song gives 0.25;
            // 0 when no song is current.
            get { if (CurrentMusic != null) return (float)(MediaPlayer.PlayPosition.TotalMilliseconds / CurrentSong.Duration.TotalMilliseconds); else return 0; }
        }

        public ReadOnlyCollection<float> Samples { get { return vsData.Samples; } }
        public ReadOnlyCollection<float> Frequencies { get { return vsData.Frequencies; } }
        private VisualizationData vsData = new VisualizationData();
        /// <summary>
        /// OldFrequencies trails the spectrum slowly because Update nudges it a small step per
        /// call; PrevFrequencies holds the spectrum from the previous Update call.
        /// </summary>
        public float[] OldFrequencies = new float[256];
        private float[] PrevFrequencies = new float[256];


        public Music CurrentMusic;
        private bool Paused, Stopped;
        public float AvgFrequency, MaxFrequency;
        /// <summary>
        /// WaitNext is raised by Update when a track ends with songs left and is cleared here only
        /// by Reset; LoopMode isn't read in this class.
        /// </summary>
        public bool
            WaitNext, 
            LoopMode;

        public MusicManager()
        {
        }

        public static string[] GetShortMusicStrings(Music M)
        {
            return new string[2]
            {
                M.Name, WELREVEL.Func.TrimTime(M.Song.Duration)
            };
        }

        public static string[] GetMusicStrings(Music M)
        {
            return new string[4]
            {
                M.Name,
                M.Artist,
                M.Genre.ToString(),
                WELREVEL.Func.TrimTime(M.Song.Duration)
            };
        }

        public static Genre FilterGenre(string genre)
        {
            return FilterGenre(GetGenreByString(genre));
        }

        /// <summary>
        /// Collapses detailed genres into a coarse set: Dance and Techno become Techno,
        /// Blues/Disco/Funk/Gospel/Soul/Rap/Reggae become Blues, and Grunge/Pop/RockNRoll/Rock
        /// become Rock; anything not listed, such as NewAge, Opera or None, becomes None.
        /// </summary>
        public static Genre FilterGenre(Genre genre)
        {
            switch (genre)
            {
                case Genre.Dance:
                case Genre.Techno: return Genre.Techno;

                case Genre.Blues:
                case Genre.Disco:
                case Genre.Funk:
                case Genre.Gospel:
                case Genre.Soul:
                case Genre.Rap:
                case Genre.Reggae: return Genre.Blues;

                case Genre.Classical: return Genre.Classical;

                case Genre.Metal: return Genre.Metal;

                case Genre.Jazz: return Genre.Jazz;

                case Genre.Punk: return Genre.Punk;

                case Genre.Grunge:
                case Genre.Pop:
                case Genre.RockNRoll:
                case Genre.Rock: return Genre.Rock;

            }
            return Genre.None;
        }

        /// <summary>
        /// Exact, case-sensitive match; both metal subgenres map to Metal, and unknown text gives
        /// None.
        /// </summary>
        public static Genre GetGenreByString(string name)
        {
            switch (name)
            {
                case "Dance": return Genre.Dance;
                case "Speed Metal": return Genre.Metal;
                case "Classical": return Genre.Classical;
                case "Rock": return Genre.Rock;
                case "Techno": return Genre.Techno;
                case "Death Metal": return Genre.Metal;
                case "Metal": return Genre.Metal;
                case "Jazz": return Genre.Jazz;
                case "Blues": return Genre.Blues;
                case "Disco": return Genre.Disco;
                case "Funk": return Genre.Funk;
                case "Gospel": return Genre.Gospel;
                case "Grunge": return Genre.Grunge;
                case "NewAge": return Genre.NewAge;
                case "Opera": return Genre.Opera;
                case "Punk": return Genre.Punk;
                case "Reggae": return Genre.Reggae;
                case "RockNRoll": return Genre.RockNRoll;
                case "Soul": return Genre.Soul;
                case "Pop": return Genre.Pop;
                case "Rap": return Genre.Rap;
                default: return Genre.None;
            }
        }

        public Genre GetPlaylistGenres()
        {
            // ORs the genres of every queued song onto Empty, so the result shows which genres
            // appear in the queue; the current song isn't included.
            Genre result = Genre.Empty;
            foreach (Music entry in PlayList)
            {
                result |= entry.Genre;
            }

            return result;
        }

        /// <summary>
        /// Sums durations of queued songs only, not the current one.
        /// </summary>
        public TimeSpan TotalPlayTime()
        {
            TimeSpan result = TimeSpan.Zero;
            foreach (Music entry in PlayList)
            {
                result = result.Add(entry.Song.Duration);
            }
            return result;
        }

        public string[] GetPlayedList()
        {
            string[] strings = new string[PlayedList.Count];
            for (int i = 0; i < PlayedList.Count; i++)
            {
                strings[i] = PlayedList[i].Name + " - " + PlayedList[i].Artist;
            }
            return strings;
        }

        /// <summary>
        /// Swaps the entry with the one above it. Inserting a copy at id-1 shifts the original to
        /// id+1, which is then removed; e.g. id 2 in [A,B,C] gives [A,C,B,C], then [A,C,B]. Index 0
        /// or an out-of-range index is ignored.
        /// </summary>
        public void MoveUp(int id)
        {
            if (id > 0 && id < Count)
            {
                PlayList.Insert(id - 1, PlayList[id]);
                PlayList.RemoveAt(id + 1);     
            }
        }

        /// <summary>
        /// Swaps the entry with the one below it. A copy goes in after the next entry, then the
        /// original, still at id, is removed; e.g. id 0 in [A,B,C] gives [A,B,A,C], then [B,A,C].
        /// The last entry is ignored.
        /// </summary>
        public void MoveDown(int id)
        {
            if (id > -1 && id < Count - 1)
            {
                PlayList.Insert(id + 2, PlayList[id]);
                PlayList.RemoveAt(id);
            }
        }

        /// <summary>
        /// Starts CurrentSong from its beginning and clears both flags; does nothing when no song
        /// is current.
        /// </summary>
        public void Play()
        {
            if (CurrentMusic != null)
            {
                Paused = false;
                Stopped = false;
                MediaPlayer.Play(CurrentSong);
            }
        }

        /// <summary>
        /// index refers to PlayList as it was before the call. A current song is put back at the
        /// front of the queue, which shifts every entry by one, hence index + 1; e.g. index 0 with
        /// current X and queue [A,B] plays A and leaves queue [X,B].
        /// </summary>
        public void Play(int index)
        {
            if (index >= 0 && index < Count && Count > 0)
            {
                if (CurrentMusic != null)
                {
                    PlayList.Insert(0, CurrentMusic);

                    CurrentMusic = PlayList[index + 1];
                    PlayList.Remove(CurrentMusic);

                    Play();
                }
                else
                {
                    CurrentMusic = PlayList[index];
                    PlayList.Remove(CurrentMusic);

                    Play();
                }
            }
        }
        public void Pause()
        {
            Paused = true;
            MediaPlayer.Pause();
        }
        public void Resume()
        {
            Paused = false;
            Stopped = false;
            MediaPlayer.Resume();
        }
        public void Stop()
        {
            Stopped = true;
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Adds to the library only; unlike GetMusicFromMediaPlayer, it doesn't check for an
        /// existing name.
        /// </summary>
        public void AddSong(string name, Song song, Genre genre, string artist)
        {
            Music M = new Music();
            M.Name = name;
            M.Song = song;
            M.Genre = genre;
            M.Artist = artist;

            MusicList.Add(M);
        }
        /// <summary>
        /// Queues every library entry with exactly that name, so calling it twice queues the song
        /// twice.
        /// </summary>
        public void MoveToPlayList(string name)
        {
            for (int i = 0; i < MusicCount; i++)
            {
                if (MusicList[i].Name == name)
                {
                    PlayList.Add(MusicList[i]);
                }
            }
        }
        /// <summary>
        /// Removes only the first queued entry with that name; the break ends the loop once indices
        /// have shifted.
        /// </summary>
        public void DeleteFromPlayList(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (PlayList[i].Name == name)
                {
                    PlayList.Remove(PlayList[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Imports each media-library song whose name isn't already in MusicList. The comparison is
        /// by name only, so of two songs sharing a title only the first is kept; notListed is reset
        /// for each song.
        /// </summary>
        public void GetMusicFromMediaPlayer()
        {
            MediaLibrary library = new MediaLibrary();
            bool notListed = true;
            for (int i = 0; i < library.Songs.Count; i++)
            {
                for (int u = 0; u < MusicList.Count; u++)
                {
                    if (MusicList[u].Name == library.Songs[i].Name)
                    {
                        notListed = false;
                        break;
                    }
                }

                if (notListed)
                {
                    Music M = new Music();
                    M.Name = library.Songs[i].Name;
                    M.Song = library.Songs[i];
                    // Genre text goes through GetGenreByString, so names outside its list become
                    // None.
                    M.Genre = GetGenreByString(library.Songs[i].Genre.ToString());
                    M.Artist = library.Songs[i].Artist.ToString();
                    MusicList.Add(M);
                }
                notListed = true;
            }
        }

        public void ClearPlaylist()
        {
            PlayList.Clear();
        }

        /// <summary>
        /// Averages bins min..max inclusive, e.g. min 10 and max 13 average four bins; byte
        /// arguments keep indices within the 256 frequency bins.
        /// </summary>
        public float GetAvgFrequencies(byte min, byte max)
        {
            float result = 0;
            for (int i = min; i <= max; i++)
            {
                result += Frequencies[i];
            }
            return result / (max - min + 1);
        }

        public float GetMaxFrequencies(byte min, byte max)
        {
            float result = 0;
            for (int i = min; i <= max; i++)
            {
                result = Math.Max(Frequencies[i], result);
            }
            return result;
        }

        public float GetMinFrequencies(byte min, byte max)
        {
            // Seeded with the first bin in range rather than 0, so the result is a real bin value;
            // an empty range (min > max) returns 0.
            float result = min <= max ? Frequencies[min] : 0;
            for (int i = min; i <= max; i++)
            {
                result = Math.Min(Frequencies[i], result);
            }
            return result;
        }

        public void Update(WELREVEL.World World)
        {
                // Keeps the previous spectrum before vsData is overwritten below.
                for (int i = 0; i < 256; i++)
                {
                    PrevFrequencies[i] = Frequencies[i];
                }

            MediaPlayer.GetVisualizationData(vsData);

            AvgFrequency = 0; MaxFrequency = 0;
            for (int i = 0; i < 256; i++)
            {
                // Each trailing value moves a fixed 0.002 toward the new value per call, whatever
                // the distance, so a jump from 0 to 0.2 takes 100 calls to follow.
                OldFrequencies[i] += Math.Sign(vsData.Frequencies[i] - OldFrequencies[i]) * 0.002f;
                AvgFrequency += Frequencies[i];
                MaxFrequency = Math.Max(MaxFrequency, Frequencies[i]);
            }
            AvgFrequency /= 256;

            // With a queue or a current song, an ended track raises WaitNext; with nothing left,
            // any playback still going is paused.
            if (Count > 0 || CurrentMusic != null)
            {
                if (IsEnded)
                {
                    WaitNext = true;
                }
            }
            else if (IsPlaying)
            {
                Pause();
            }
        }

        public void Reset()
        {
            // Stop sets Stopped, so the manager won't read as ended afterwards; MusicList is kept.
            Stop();
            ClearPlaylist();
            PlayedList.Clear();
            WaitNext = false;
            CurrentMusic = null;
        }
    }
}
