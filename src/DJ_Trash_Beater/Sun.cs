namespace DJ_Trash_Beater
{
    using System.Collections.Generic;
    using WELREVEL;
    using Microsoft.Xna.Framework;
    using WELREVEL.Graphics;

    /// <summary>
    /// A sun of 4 layered images whose color can change.
    /// </summary>
    internal class Sun
    {
        /// <summary>
        /// All three layer arrays are sized by this. The constructor fills indices 0 to 3.
        /// </summary>
        private const int LayerCount = 4;

        /// <summary>
        /// Drawing scale.
        /// </summary>
        public const float Scale = 0.5f;

        /// <summary>
        /// Position.
        /// </summary>
        private Vector2 Position;

        /// <summary>
        /// Color shown now
        /// </summary>
        private Color Color = new Color(255, 255, 255);

        /// <summary>
        /// Color of each theme.
        /// </summary>
        public Dictionary<Genre, Color> ColorThemes = new Dictionary<Genre, Color>();

        /// <summary>
        /// The theme in use now.
        /// </summary>
        public Genre CurrentTheme = Genre.None;

        private ColorAnimation Layer2ColorAnimation;

        /// <summary>
        /// The layers.
        /// </summary>
        private Image[] layers = new Image[LayerCount];

        /// <summary>
        /// Rotation of each layer.
        /// </summary>
        private float[] layerR = new float[LayerCount];

        /// <summary>
        /// Spin speed of each layer.
        /// </summary>
        private float[] layerS = new float[LayerCount];

        /// <summary>
        /// Creates a sun that changes color.
        /// </summary>
        /// <param name="position">Position.</param>
        public Sun(Vector2 position)
        {
            this.Position = position;
            this.layers[0] = new Image(TM.Load(@"World/sun/sun_center_layer1.png"), 1, 0.0f);
            this.layers[1] = new Image(@"World/sun/sun_animated_", "_layer2.png", 2, 1, 5, 0.5f);
            this.layers[2] = new Image(TM.Load(@"World/sun/sun_fading_revolving_layer3.png"), 1, 0.1f);
            this.layers[3] = new Image(TM.Load(@"World/sun/sun_background_layer4.png"), 1, 0.1f);
            // Only layers 1 and 2 spin, in opposite directions. Layers 0 and 3 keep rotation 0.
            this.layerS[1] = 0.2f;
            this.layerS[2] = -0.2f;
            this.Layer2ColorAnimation = new ColorAnimation(
                new Color(1f, 1f, 1f, 0.5f),
                new Vector4(0, 0, 0, 126),
                new Vector4(0, 0, 0, 1f));
            for (int i = 0; i < LayerCount; i++)
            {
                this.layers[i].Align = Align.Center;
            }

            // Update and Reset index this dictionary by CurrentTheme. Any Genre passed to
            // ChangeTheme needs an entry here, or the lookup throws KeyNotFoundException. Techno
            // and Metal fade towards alpha 0.
            this.ColorThemes.Add(Genre.None, Color.White);
            this.ColorThemes.Add(Genre.Techno, new Color(255, 255, 255, 0));
            this.ColorThemes.Add(Genre.Classical, new Color(255, 255, 255));
            this.ColorThemes.Add(Genre.Jazz, new Color(255, 255, 255));
            this.ColorThemes.Add(Genre.Blues, new Color(255, 255, 255));
            this.ColorThemes.Add(Genre.Metal, new Color(255, 255, 255, 0));
            this.ColorThemes.Add(Genre.Punk, new Color(255, 255, 255));
            this.ColorThemes.Add(Genre.Rock, new Color(255, 255, 255));
        }

        /// <summary>
        /// Changes the theme.
        /// </summary>
        /// <param name="genre">The theme.</param>
        public void ChangeTheme(Genre genre)
        {
            // Only sets the target. Update then fades the shown color towards it over time.
            this.CurrentTheme = genre;
        }

        /// <summary>
        /// Resets.
        /// </summary>
        public void Reset()
        {
            // Layer colors jump to the None color, but this.Color is left alone. The next Update
            // overwrites the layers, so the fade carries on from the previous shown color.
            this.CurrentTheme = Genre.None;
            for (int i = 0; i < LayerCount; i++)
            {
                this.layers[i].Color = this.ColorThemes[this.CurrentTheme];
            }
        }

        /// <summary>
        /// Updates.
        /// </summary>
        /// <param name="world">The game world.</param>
        public void Update(World world)
        {
            // Closes 1% of the gap per update, not scaled by FrameTime. After 100 updates about
            // 63% of the gap is closed (1 - 0.99^100).
            this.Color = Color.Lerp(this.Color, this.ColorThemes[this.CurrentTheme], 0.01f);
            for (int i = 0; i < LayerCount; i++)
            {
                this.layers[i].Update(world.FrameTime);
                this.layerR[i] += this.layerS[i] * world.FrameTime;
                // Layer 2 gets the plain color here and is then overwritten below. The mixed color
                // must be applied after this loop.
                this.layers[i].Color = this.Color;
            }

            this.Layer2ColorAnimation.Color = new Color(this.Color.R, this.Color.G, this.Color.B, 0.5f);
            this.Layer2ColorAnimation.Update(world.FrameTime);
            this.layers[2].Color = Func.MixColors(this.Layer2ColorAnimation.GetColor(), this.Color);
        }

        /// <summary>
        /// Draws the sun.
        /// </summary>
        /// <param name="camera">The camera to draw with.</param>
        public void Draw(Camera camera)
        {
            // Goes from layer 3 down to 0, so layer 0 (the center) is drawn last.
            for (int i = LayerCount - 1; i >= 0; i--)
            {
                this.layers[i].Draw(camera, this.Position, this.layerR[i], Sun.Scale);
            }
        }
    }
}
