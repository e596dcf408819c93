using System;
using Microsoft.Xna.Framework;

namespace WELREVEL {
    class World {

        /// <summary>
        /// Constant for Downforce
        /// </summary>
        public const float Gravity = -500;
        /// <summary>
        /// Constant Groundlevel
        /// </summary>
        public const int GroundLevel = -325;
        /// <summary>
        /// Constant WorldWidth
        /// </summary>
        public const int Width = 1300;
        /// <summary>
        /// Game Clock
        /// </summary>
        public GameTime GT;
        /// <summary>
        /// Timer Checker
        /// </summary>
        bool TimerOn;
        /// <summary>
        /// Time Played (Clock)
        /// </summary>
        public TimeSpan PlayedTime = new TimeSpan();
        /// <summary>
        /// Frame Time handle
        /// </summary>
        public float TimeScale = 1;
        /// <summary>
        /// Get Current World Frametime
        /// </summary>
        public float FrameTime { get { return (float)GT.ElapsedGameTime.TotalSeconds * TimeScale; } }
        /// <summary>
        /// Unscaled elapsed seconds, for things that must ignore TimeScale.
        /// </summary>
        public float RealTime { get { return (float)GT.ElapsedGameTime.TotalSeconds; } }

        public float Wind;

        /// <summary>
        /// Call each frame before reading FrameTime or RealTime; GT is null until the first call.
        /// </summary>
        public void Update(GameTime gt) {
            GT = gt;
            // Adds unscaled time, so TimeScale never speeds or slows PlayedTime.
            if (TimerOn) PlayedTime += GT.ElapsedGameTime;
        }

        public void TimerStart() {
            TimerOn = true;
        }

        public void TimerStop() {
            TimerOn = false;
        }

        /// <summary>
        /// Leaves TimerOn unchanged; a running timer keeps counting from zero.
        /// </summary>
        public void TimerReset() {
            PlayedTime = new TimeSpan();
        }

        public void TimerResetAndStart() {
            TimerReset();
            TimerStart();
        }

    }
}
