/*
 * Plays intro videos one after another, each drawn into its own screen rectangle. AddIntro loads a
 * video and creates the shared VideoPlayer on first use, so it must run before PlayFirst, Update
 * or Draw. Update is polled each frame and advances when the current video stops or when the skip
 * input is newly pressed. Played becomes true once the list is exhausted or empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using WELREVEL.Graphics;
using System.Collections.Generic;

namespace DJ_Trash_Beater
{
    class Intro
    {
        public Video Video;
        public Rectangle PositionSize;

        public Intro(Video video, Rectangle positionSize)
        {
            Video = video;
            PositionSize = positionSize;
        }
    }

    static class IntroPlayer
    {
        public static VideoPlayer VideoPlayer;

        public static List<Intro> IntroList = new List<Intro>();
        /// <summary>
        /// Index of the intro now playing; Next leaves it equal to IntroList.Count after the last
        /// one.
        /// </summary>
        public static int CurrentIntro = 0;
        public static bool Played = false;
        /// <summary>
        /// Skip input seen on the previous Update, used to detect a fresh press.
        /// </summary>
        public static bool Skipping = false;

        public static void AddIntro(ContentManager cM, string name, Rectangle positionSize)
        {
            if (VideoPlayer == null) VideoPlayer = new VideoPlayer();
            IntroList.Add(new Intro(cM.Load<Video>(name), positionSize));
        }

        /// <summary>
        /// Restarts from the first intro, so at least one intro must have been added.
        /// </summary>
        public static void PlayFirst()
        {
            VideoPlayer.Stop();
            Played = false;
            CurrentIntro = 0;
            VideoPlayer.Play(IntroList[CurrentIntro].Video);
        }

        public static void Next()
        {
            CurrentIntro++;
            VideoPlayer.Stop();

            if (CurrentIntro < IntroList.Count)
            {
                VideoPlayer.Play(IntroList[CurrentIntro].Video);
            }
            else Played = true;

        }

        /// <summary>
        /// Holding skip across frames advances only once, because a skip counts only when the
        /// previous frame's input was up.
        /// </summary>
        public static void Update(bool skipping)
        {
            if (IntroList.Count > 0)
            {
                if (VideoPlayer.State != MediaState.Playing)
                {
                    Next();
                }
                else if (!Skipping)
                {
                    if (skipping)
                    {
                        Next();
                    }
                }
                Skipping = skipping;
            }
            else Played = true;
        }

        public static void Draw(Screen screen)
        {
            // Draws the current video frame stretched into the current intro's rectangle.
            screen.Draw(VideoPlayer.GetTexture(), IntroList[CurrentIntro].PositionSize, Color.White);
        }
    }
}
