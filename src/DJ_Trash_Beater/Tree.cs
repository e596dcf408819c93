namespace DJ_Trash_Beater
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using WELREVEL;
    using WELREVEL.Graphics;

    /// <summary>
    /// Draws a tree with its lights.
    /// </summary>
    internal class Tree
    {
        public const float Scale = 1f;
        /// <summary>
        /// LightCount sizes both arrays and bounds every loop. The constructor fills exactly five
        /// light positions.
        /// </summary>
        public const int LightCount = 5;

        /// <summary>
        /// Tree texture.
        /// </summary>
        public Texture2D tree;

        /// <summary>
        /// Position.
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// Offset that moves with the player.
        /// </summary>
        public Vector2 Position2;

        /// <summary>
        /// Parallax ratio.
        /// </summary>
        public Vector2 Z;

        /// <summary>
        /// The lights.
        /// </summary>
        public Image[] Lights = new Image[LightCount];

        /// <summary>
        /// Positions of the lights relative to the tree.
        /// </summary>
        public Vector2[] LightPositions = new Vector2[LightCount];

        /// <summary>
        /// Color of each theme.
        /// </summary>
        public Dictionary<Genre, Color> ColorThemes = new Dictionary<Genre, Color>();

        /// <summary>
        /// The theme in use now.
        /// </summary>
        public Genre CurrentTheme = Genre.None;

        /// <summary>
        /// Creates a tree.
        /// </summary>
        /// <param name="tTree">Tree texture.</param>
        /// <param name="position">Position.</param>
        public Tree(Texture2D tTree, Vector2 position)
        {
            // Lights entries start null and are not set here. They must be assigned before Reset,
            // Update or Draw runs.
            this.Position = position;
            this.tree = tTree;
            this.LightPositions[0] = new Vector2(70f, 120f);
            this.LightPositions[1] = new Vector2(30f, 220f);
            this.LightPositions[2] = new Vector2(-30f, 220f);
            this.LightPositions[3] = new Vector2(-70f, 120f);
            this.LightPositions[4] = new Vector2(0, 70f);
            // Only X has parallax. With v2 - v1 = (200, 50), Position2 becomes (-10, 0), so the
            // tree drifts 5% against the motion.
            this.Z = new Vector2(-0.05f, 0);

            // The color of each theme.
            this.ColorThemes.Add(Genre.None, new Color(255, 255, 255));
            this.ColorThemes.Add(Genre.Techno, new Color(85, 40, 155));
            this.ColorThemes.Add(Genre.Classical, new Color(165, 230, 90));
            this.ColorThemes.Add(Genre.Rock, new Color(255, 165, 115));
            this.ColorThemes.Add(Genre.Blues, new Color(125, 190, 255));
            this.ColorThemes.Add(Genre.Metal, new Color(255, 110, 255));
            this.ColorThemes.Add(Genre.Punk, new Color(255, 50, 255));
            this.ColorThemes.Add(Genre.Jazz, new Color(110, 100, 255));
        }

        /// <summary>
        /// Changes the theme.
        /// </summary>
        /// <param name="genre">The theme.</param>
        public void ChangeTheme(Genre genre)
        {
            // Only sets the target color; Update eases the lights toward it.
            this.CurrentTheme = genre;
        }

        /// <summary>
        /// Resets.
        /// </summary>
        public void Reset()
        {
            // Unlike ChangeTheme, this makes the colors jump to the None color at once.
            this.CurrentTheme = Genre.None;
            for (int i = 0; i < LightCount; i++)
            {
                this.Lights[i].Color = this.ColorThemes[this.CurrentTheme];
            }
        }

        /// <summary>
        /// Updates.
        /// </summary>
        /// <param name="world">The game world.</param>
        /// <param name="v1">Start position.</param>
        /// <param name="v2">Target position.</param>
        public void Update(World world, Vector2 v1, Vector2 v2)
        {
            this.Position2 = (v2 - v1) * this.Z;
            for (int i = 0; i < LightCount; i++)
            {
                this.Lights[i].Update(world.FrameTime);
                // Eases 1% per frame, not per second, so the speed depends on the frame rate.
                // After 100 frames about 63% of the gap is closed.
                this.Lights[i].Color = Color.Lerp(this.Lights[i].Color, this.ColorThemes[this.CurrentTheme], 0.01f);
            }
        }

        /// <summary>
        /// Draws the tree.
        /// </summary>
        /// <param name="camera">The camera to draw with.</param>
        public void Draw(Camera camera)
        {
            camera.Draw(this.tree, this.Position + this.Position2, Align.Center, Color.White, 0f, Scale);
            for (int i = 0; i < LightCount; i++)
            {
                this.Lights[i].Draw(camera, this.Position + this.LightPositions[i] + this.Position2);
            }
        }
    }
}
