namespace WELREVEL.Graphics
{
    using System;

    /// <summary>
    /// 一種顏色動畫，主要用於組合物件之間的顏色。
    /// </summary>
    internal class ColorAnimation
    {
        /// <summary>
        /// 主顏色。
        /// </summary>
        public Microsoft.Xna.Framework.Color Color;

        /// <summary>
        /// 主顏色改變量。
        /// </summary>
        public Microsoft.Xna.Framework.Vector4 Change;

        /// <summary>
        /// 主顏色改變速度。
        /// </summary>
        public Microsoft.Xna.Framework.Vector4 Speed;

        private Microsoft.Xna.Framework.Vector4 Angle;

        /// <summary>
        /// 閃動顏色。
        /// </summary>
        public Microsoft.Xna.Framework.Color BlinkColor;

        /// <summary>
        /// 閃動顏色改變速度。
        /// </summary>
        public Microsoft.Xna.Framework.Vector4 BlinkSpeed;

        /// <summary>
        /// 主顏色作用值。
        /// </summary>
        public float ColorArea;

        /// <summary>
        /// 閃動顏色作用值。
        /// </summary>
        public float BlinkArea;

        private Microsoft.Xna.Framework.Vector4 BlinkAngle;

        /// <summary>
        /// 建構可以改變顏色的顏色動畫。
        /// </summary>
        /// <param name="color">主顏色。</param>
        /// <param name="change">主顏色改變量。</param>
        /// <param name="speed">主顏色改變速度。</param>
        public ColorAnimation(Microsoft.Xna.Framework.Color color,
                              Microsoft.Xna.Framework.Vector4 change,
                              Microsoft.Xna.Framework.Vector4 speed)
        {
            this.Color = color;
            this.Change = change;
            this.Speed = speed;
            this.BlinkColor = Microsoft.Xna.Framework.Color.White;
        }

        /// <summary>
        /// 建構可以又改變又閃動的顏色動畫。
        /// </summary>
        /// <param name="color">主顏色。</param>
        /// <param name="change">主顏色改變量。</param>
        /// <param name="speed">主顏色改變速度。</param>
        /// <param name="blinkcolor">閃動顏色。</param>
        /// <param name="blinkspeed">閃動顏色改變速度。</param>
        /// <param name="colorarea">主顏色作用值。</param>
        /// <param name="blinkarea">閃動顏色作用值。</param>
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
        /// 依據時間更新顏色。
        /// </summary>
        /// <param name="time">時間。</param>
        public void Update(float time)
        {
            this.Angle += this.Speed * time;
            this.BlinkAngle += this.BlinkSpeed * time;
        }

        /// <summary>
        /// 取得顏色。
        /// </summary>
        /// <returns>顏色。</returns>
        public Microsoft.Xna.Framework.Color GetColor()
        {
            return new Microsoft.Xna.Framework.Color(
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.X)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.X)) < this.BlinkArea ? (byte)(this.Color.R + (float)Math.Cos(Angle.X) * this.Change.X) : this.BlinkColor.R),
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.Y)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.Y)) < this.BlinkArea ? (byte)(this.Color.G + (float)Math.Cos(Angle.Y) * this.Change.Y) : this.BlinkColor.G),
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.Z)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.Z)) < this.BlinkArea ? (byte)(this.Color.B + (float)Math.Cos(Angle.Z) * this.Change.Z) : this.BlinkColor.B),
                (int)(Math.Abs(Math.Sin(this.BlinkAngle.W)) >= this.ColorArea || Math.Abs(Math.Sin(this.BlinkAngle.W)) < this.BlinkArea ? (byte)(this.Color.A + (float)Math.Cos(Angle.W) * this.Change.W) : this.BlinkColor.A));
        }
    }
}
