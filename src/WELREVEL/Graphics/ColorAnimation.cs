namespace WELREVEL.Graphics
{
    using System;

    /// <summary>
    /// A color animation, mainly for the colors of layered images.
    /// </summary>
    internal class ColorAnimation
    {
        /// <summary>
        /// Main color.
        /// </summary>
        public Microsoft.Xna.Framework.Color Color;

        /// <summary>
        /// How much the main color changes.
        /// </summary>
        public Microsoft.Xna.Framework.Vector4 Change;

        /// <summary>
        /// Speed of the main color's change.
        /// </summary>
        public Microsoft.Xna.Framework.Vector4 Speed;

        /// <summary>
        /// Per-channel phase of the main color's cosine wave. It starts at zero and grows by Speed
        /// * time in Update without wrapping.
        /// </summary>
        private Microsoft.Xna.Framework.Vector4 Angle;

        /// <summary>
        /// Blink color.
        /// </summary>
        public Microsoft.Xna.Framework.Color BlinkColor;

        /// <summary>
        /// Speed of the blink color's change.
        /// </summary>
        public Microsoft.Xna.Framework.Vector4 BlinkSpeed;

        /// <summary>
        /// Threshold of the main color.
        /// </summary>
        public float ColorArea;

        /// <summary>
        /// Threshold of the blink color.
        /// </summary>
        public float BlinkArea;

        /// <summary>
        /// Per-channel phase of the blink test. It starts at zero, so |sin| stays 0 until
        /// BlinkSpeed moves it.
        /// </summary>
        private Microsoft.Xna.Framework.Vector4 BlinkAngle;

        /// <summary>
        /// Creates a color animation that changes color.
        /// </summary>
        /// <param name="color">Main color.</param>
        /// <param name="change">How much the main color changes.</param>
        /// <param name="speed">Speed of the main color's change.</param>
        public ColorAnimation(Microsoft.Xna.Framework.Color color,
                              Microsoft.Xna.Framework.Vector4 change,
                              Microsoft.Xna.Framework.Vector4 speed)
        {
            this.Color = color;
            this.Change = change;
            this.Speed = speed;
            // ColorArea and BlinkArea stay zero here, so |sin| >= ColorArea always holds and
            // GetColor never shows this blink color.
            this.BlinkColor = Microsoft.Xna.Framework.Color.White;
        }

        /// <summary>
        /// Creates a color animation that changes and blinks.
        /// </summary>
        /// <param name="color">Main color.</param>
        /// <param name="change">How much the main color changes.</param>
        /// <param name="speed">Speed of the main color's change.</param>
        /// <param name="blinkcolor">Blink color.</param>
        /// <param name="blinkspeed">Speed of the blink color's change.</param>
        /// <param name="colorarea">Threshold of the main color.</param>
        /// <param name="blinkarea">Threshold of the blink color.</param>
        public ColorAnimation(Microsoft.Xna.Framework.Color color,
                              Microsoft.Xna.Framework.Vector4 change,
                              Microsoft.Xna.Framework.Vector4 speed,
                              Microsoft.Xna.Framework.Color blinkcolor,
                              Microsoft.Xna.Framework.Vector4 blinkspeed,
                              float colorarea,
                              float blinkarea)
        {
            this.Color = color;
            this.Change = change;
            this.Speed = speed;
            this.BlinkColor = blinkcolor;
            this.BlinkSpeed = blinkspeed;
            this.ColorArea = colorarea;
            this.BlinkArea = blinkarea;
        }

        /// <summary>
        /// Updates the color over time.
        /// </summary>
        /// <param name="time">Time.</param>
        public void Update(float time)
        {
            // Phases grow without bound and Sin and Cos read them as radians, so a speed of 2 * pi
            // gives one full cycle per unit of time.
            this.Angle += this.Speed * time;
            this.BlinkAngle += this.BlinkSpeed * time;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>The color.</returns>
        public Microsoft.Xna.Framework.Color GetColor()
        {
            // Per channel, the main color wins when |sin(blink phase)| is at or above ColorArea or
            // below BlinkArea. Only between the two does the blink color show. The main value
            // swings by cos(phase) * Change: R = 100 with Change.X = 50 gives 150 at phase 0 and
            // 50 at phase pi.
            return new Microsoft.Xna.Framework.Color(
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.X)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.X)) < this.BlinkArea ? (byte)(this.Color.R + (float)Math.Cos(Angle.X) * this.Change.X) : this.BlinkColor.R),
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.Y)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.Y)) < this.BlinkArea ? (byte)(this.Color.G + (float)Math.Cos(Angle.Y) * this.Change.Y) : this.BlinkColor.G),
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.Z)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.Z)) < this.BlinkArea ? (byte)(this.Color.B + (float)Math.Cos(Angle.Z) * this.Change.Z) : this.BlinkColor.B),
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.W)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.W)) < this.BlinkArea ? (byte)(this.Color.A + (float)Math.Cos(Angle.W) * this.Change.W) : this.BlinkColor.A));
        }
    }
}
