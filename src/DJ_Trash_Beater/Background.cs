namespace DJ_Trash_Beater
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using WELREVEL;
    using WELREVEL.Graphics;

    /// <summary>
    /// One parallax layer. Draw shifts the stored rectangle by the distance between the two points
    /// it is given, scaled per axis by Z, so a Z of (0, 0) keeps the layer fixed.
    /// </summary>
    internal class Background
    {
        private Texture2D tBackground;
        public Vector2 Z;
        private Rectangle rRect;
        /// <summary>
        /// This must stay a field, not a property. BackgroundControl writes Color.A through the
        /// dictionary, and that write would not compile against a property that returns the Color
        /// struct. Draw skips the layer while A is 0.
        /// </summary>
        public Color Color;

        public Background(Texture2D texture, Rectangle rectangle, Vector2 z, Color color)
        {
            this.tBackground = texture;
            this.Z = z;
            this.rRect = rectangle;
            this.Color = color;
        }

        public void Draw(Camera camera, Vector2 point1, Vector2 point2)
        {
            // X moves with the difference and Y moves against it. Example: rRect at (100, 50),
            // point1 (20, 10), point2 (0, 0) and Z (0.5, 0.5) give (110, 45). Results are
            // truncated to int.
            var pos = new Rectangle((int)(this.rRect.X + ((point1.X - point2.X) * this.Z.X)), (int)(this.rRect.Y - ((point1.Y - point2.Y) * this.Z.Y)), this.rRect.Width, this.rRect.Height);
            camera.Draw(this.tBackground, pos, Align.Center, this.Color);
        }
    }

    /// <summary>
    /// Manages the game's backgrounds.
    /// </summary>
    internal class BackgroundControl
    {
        /// <summary>
        /// Target position.
        /// </summary>
        public Vector2 Point1;

        /// <summary>
        /// How far the change to the next background has come, from 0 to 1.
        /// </summary>
        public float Alpha;

        /// <summary>
        /// Speed of the color change.
        /// </summary>
        public float ChangeSpeed;

        /// <summary>
        /// Unknown names give null instead of throwing, so callers must check the result.
        /// </summary>
        public Background this[string s]
        {
            get
            {
                if (this.BackgroundList.ContainsKey(s))
                {
                    return this.BackgroundList[s];
                }

                return null;
            }
        }

        /// <summary>
        /// The backgrounds.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, Background> BackgroundList = new System.Collections.Generic.Dictionary<string, Background>();

        /// <summary>
        /// Source position.
        /// </summary>
        public Vector2 Point2 = default(Vector2);

        /// <summary>
        /// The kind in use now.
        /// </summary>
        public string Current = "";

        /// <summary>
        /// The kind to use next.
        /// </summary>
        public string Next = "";

        /// <summary>
        /// Creates a background manager with the given target position.
        /// </summary>
        /// <param name="point1">Target position.</param>
        public BackgroundControl(Vector2 point1)
        {
            this.Point1 = point1;
        }

        /// <summary>
        /// Adds a background.
        /// </summary>
        /// <param name="name">Name of the background.</param>
        /// <param name="texture">Texture.</param>
        /// <param name="rectangle">Rectangle.</param>
        /// <param name="z">Parallax ratio to the camera.</param>
        public void AddBackground(string name, Texture2D texture, Rectangle rectangle, Vector2 z)
        {
            this.BackgroundList.Add(name, new Background(texture, rectangle, z, Color.White));
        }

        /// <summary>
        /// Adds a background.
        /// </summary>
        /// <param name="name">Name of the background.</param>
        /// <param name="texture">Texture.</param>
        /// <param name="position">Position.</param>
        /// <param name="z">Parallax ratio to the camera.</param>
        public void AddBackground(string name, Texture2D texture, Vector2 position, Vector2 z)
        {
            this.BackgroundList.Add(name, new Background(texture, new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), z, Color.White));
        }

        /// <summary>
        /// Adds a background.
        /// </summary>
        /// <param name="name">Name of the background.</param>
        /// <param name="texture">Texture.</param>
        /// <param name="rectangle">Rectangle.</param>
        /// <param name="z">Parallax ratio to the camera.</param>
        /// <param name="color">The color.</param>
        public void AddBackground(string name, Texture2D texture, Rectangle rectangle, Vector2 z, Color color)
        {
            this.BackgroundList.Add(name, new Background(texture, rectangle, z, color));
        }

        /// <summary>
        /// Adds a background.
        /// </summary>
        /// <param name="name">Name of the background.</param>
        /// <param name="texture">Texture.</param>
        /// <param name="position">Position.</param>
        /// <param name="z">Parallax ratio to the camera.</param>
        /// <param name="color">The color.</param>
        public void AddBackground(string name, Texture2D texture, Vector2 position, Vector2 z, Color color)
        {
            this.BackgroundList.Add(name, new Background(texture, new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), z, color));
        }

        /// <summary>
        /// Changes the background kind.
        /// </summary>
        /// <param name="next">The kind to use next.</param>
        /// <param name="changeSpeed">Speed of the color change.</param>
        public void Change(string next, float changeSpeed)
        {
            // This restarts the crossfade from zero even if one is already running. Current keeps
            // its old name until Alpha reaches 1 in Update.
            this.Alpha = 0f;
            this.Next = next;
            this.ChangeSpeed = changeSpeed;
        }

        /// <summary>
        /// Resets.
        /// </summary>
        public void Reset()
        {
            this.Alpha = 1f;
            this.ChangeSpeed = 0f;
            if (this.BackgroundList.ContainsKey(this.Current))
            {
                this.BackgroundList[this.Current].Color.A = 0;
            }

            if (this.BackgroundList.ContainsKey(this.Next))
            {
                this.BackgroundList[this.Next].Color.A = 0;
            }

            // Reset needs a layer named "NoneSky". Without one, the dictionary lookup below throws
            // KeyNotFoundException.
            this.Current = this.Next = "NoneSky";
            this.BackgroundList[this.Current].Color.A = byte.MaxValue;
        }

        /// <summary>
        /// Updates the current background over time.
        /// </summary>
        /// <param name="world">The game world.</param>
        public void Update(World world)
        {
            // With no change pending, Alpha is pinned at 1 and the fade is stopped. If Change was
            // called with a speed of zero, Alpha stays at 0 and Current never switches.
            if (this.Current == this.Next)
            {
                this.ChangeSpeed = 0f;
                this.Alpha = 1f;
            }

            // Min returns exactly 1f at the cap, so the equality test below is reliable.
            this.Alpha = System.Math.Min(this.Alpha + this.ChangeSpeed, 1f);
            if (this.Alpha == 1f)
            {
                this.Current = this.Next;
            }

            // "NoneSky" is never faded out, so it stays visible as the base under whatever theme
            // fades in over it.
            if (this.BackgroundList.ContainsKey(this.Current) && this.Current != "NoneSky")
            {
                // Example: at Alpha 0.25 the outgoing layer gets A = 191 and the incoming layer
                // gets 63.
                this.BackgroundList[this.Current].Color.A = (byte)((1f - this.Alpha) * byte.MaxValue);
            }

            // This is written after the outgoing layer on purpose. Once Current equals Next, both
            // writes hit the same layer, and this one must leave it at 255.
            if (this.BackgroundList.ContainsKey(this.Next))
            {
                this.BackgroundList[this.Next].Color.A = (byte)(this.Alpha * byte.MaxValue);
            }
        }

        /// <summary>
        /// Draws the backgrounds.
        /// </summary>
        /// <param name="camera">The camera to draw with.</param>
        public void Draw(Camera camera)
        {
            // Draw order follows dictionary enumeration. Layers with zero alpha are not drawn at
            // all.
            foreach (var x in this.BackgroundList)
            {
                if (x.Value.Color.A > 0)
                {
                    x.Value.Draw(camera, this.Point1, this.Point2);
                }
            }
        }
    }
}
