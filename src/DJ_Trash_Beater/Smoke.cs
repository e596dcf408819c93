namespace DJ_Trash_Beater
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using WELREVEL;
    using WELREVEL.Graphics;

    /// <summary>
    /// Draws the fog.
    /// </summary>
    internal class Smoke
    {
        public const float Scale = 1f;

        /// <summary>
        /// First fog.
        /// </summary>
        public Texture2D T1;

        /// <summary>
        /// Second fog.
        /// </summary>
        public Texture2D T2;

        /// <summary>
        /// Position to draw at.
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// Position of the first fog.
        /// </summary>
        public float T1X;

        /// <summary>
        /// Position of the second fog.
        /// </summary>
        public float T2X;

        /// <summary>
        /// Color of the first fog.
        /// </summary>
        public Color T1C = new Color(255, 255, 255, 200);

        /// <summary>
        /// Color of the second fog.
        /// </summary>
        public Color T2C = new Color(255, 255, 255, 127);

        /// <summary>
        /// Speed of the first fog.
        /// </summary>
        public float Speed1 = 20;

        /// <summary>
        /// Speed of the second fog.
        /// </summary>
        public float Speed2 = -30;

        /// <summary>
        /// Overlap of the two copies of each fog.
        /// </summary>
        public float Space = 200;

        /// <summary>
        /// Creates the fog.
        /// </summary>
        /// <param name="t1">First fog.</param>
        /// <param name="t2">Second fog.</param>
        /// <param name="position">Position to draw at.</param>
        public Smoke(Texture2D t1, Texture2D t2, Vector2 position)
        {
            this.T1 = t1;
            this.T2 = t2;
            this.Position = position;
        }

        /// <summary>
        /// Updates.
        /// </summary>
        /// <param name="world">The game world.</param>
        public void Update(World world)
        {
            // Speeds are in units per second. Speed2 is negative, so the second fog drifts the
            // other way.
            this.T1X += world.FrameTime * this.Speed1;
            this.T2X += world.FrameTime * this.Speed2;
            // Each fog is drawn as two copies that overlap by 2*Space around TnX, so the picture
            // repeats every Width - 2*Space. Jumping back by one period keeps the seam hidden.
            // Example: Width 1024 and Space 200 keep T1X within about -312 to 312, and a jump
            // moves it by 624.
            if (this.T1X > (this.T1.Width / 2) - this.Space)
            {
                this.T1X -= this.T1.Width - (this.Space * 2);
            }

            if (this.T1X < -(this.T1.Width / 2) + this.Space)
            {
                this.T1X += this.T1.Width - (this.Space * 2);
            }

            if (this.T2X > (this.T2.Width / 2) - this.Space)
            {
                this.T2X -= this.T2.Width - (this.Space * 2);
            }

            if (this.T2X < -(this.T2.Width / 2) + this.Space)
            {
                this.T2X += this.T2.Width - (this.Space * 2);
            }
        }

        /// <summary>
        /// Draws the fog.
        /// </summary>
        /// <param name="camera">The camera to draw with.</param>
        public void Draw(Camera camera)
        {
            // The copy anchored at its bottom-right corner ends at TnX + Space. The copy anchored
            // at its bottom-left corner starts at TnX - Space. Together they span 2*Width -
            // 2*Space.
            camera.Draw(this.T1, this.Position + new Vector2(this.T1X + this.Space, 0), WELREVEL.Align.BottomRight, this.T1C, 0f, 1f);
            camera.Draw(this.T1, this.Position + new Vector2(this.T1X - this.Space, 0), WELREVEL.Align.BottomLeft, this.T1C, 0f, 1f);
            camera.Draw(this.T2, this.Position + new Vector2(this.T2X + this.Space, 0), WELREVEL.Align.BottomRight, this.T2C, 0f, 1f);
            camera.Draw(this.T2, this.Position + new Vector2(this.T2X - this.Space, 0), WELREVEL.Align.BottomLeft, this.T2C, 0f, 1f);
        }
    }
}
