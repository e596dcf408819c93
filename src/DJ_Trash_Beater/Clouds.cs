/*
 * Spawns, moves, fades and draws the drifting cloud sprites. Each Update may add one cloud just
 * past the right edge of the camera, then moves every cloud left by its own speed times the frame
 * time, steps its alpha toward 255 or 0 depending on Show, and drops clouds once they are fully
 * past the left edge. Draw tints each cloud with OverAllColor and scales it by its own Scales
 * times Scale.
 */
namespace DJ_Trash_Beater
{
    using WELREVEL;
    using WELREVEL.Graphics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// A class, not a struct, so the alpha and position changes Update makes on list items persist
    /// between frames.
    /// </summary>
    internal class Cloud
    {
        public Vector2 Position;
        public Vector2 Scales;
        public Color Color;
        public float Speed;

        public Cloud(Vector2 position, Vector2 scales, Color color, float speed)
        {
            this.Position = position;
            this.Scales = scales;
            this.Color = color;
            this.Speed = speed;
        }
    }

    /// <summary>
    /// Draws the clouds.
    /// </summary>
    internal class Clouds
    {
        /// <summary>
        /// Drawing scale.
        /// </summary>
        public const float Scale = 0.5f;
        /// <summary>
        /// Alpha step per Update call, not per second, so a full fade from 255 to 0 takes 128
        /// calls.
        /// </summary>
        private const byte ShowSpeed = 2;

        /// <summary>
        /// Cloud texture.
        /// </summary>
        public Texture2D tCloud;

        /// <summary>
        /// The clouds.
        /// </summary>
        public System.Collections.Generic.List<Cloud> CloudList = new System.Collections.Generic.List<Cloud>();

        /// <summary>
        /// Random generator.
        /// </summary>
        public System.Random Rand = new System.Random();

        /// <summary>
        /// Overall color.
        /// </summary>
        public Color OverAllColor = Color.White;

        /// <summary>
        /// Whether they are shown.
        /// </summary>
        public bool Show = true;

        /// <summary>
        /// Creates the clouds.
        /// </summary>
        public Clouds()
        {
            this.tCloud = TM.Load(@"World/cloud.png");
        }

        /// <summary>
        /// Resets.
        /// </summary>
        public void Reset()
        {
            this.CloudList.Clear();
        }

        /// <summary>
        /// Updates.
        /// </summary>
        /// <param name="world">The game world.</param>
        /// <param name="camera">The camera to draw with.</param>
        public void Update(World world, Camera camera)
        {
            // About a 0.5% chance per call, so one new cloud every 200 updates on average.
            if (this.Rand.NextDouble() < 0.005)
            {
                // The x margin is 0.375 texture widths, which is half the widest drawn cloud
                // (scale 1.5 × 0.5), so it starts just off-screen. With a camera 600 high, y falls
                // between -50 and 250. Speed is -15 to -30 units per second. Full white means a
                // new cloud starts fully opaque.
                this.CloudList.Add(new Cloud(new Vector2((camera.Width / 2) + ((this.tCloud.Width / 2) * 1.5f * Clouds.Scale), (float)(((camera.Height / 2) - (camera.Height / 2 * this.Rand.NextDouble())) - 50)), new Vector2((float)(0.5 + this.Rand.NextDouble()), (float)(0.5 + this.Rand.NextDouble())), new Color(255, 255, 255), -(float)(1 + this.Rand.NextDouble()) * 15));
            }

            // Each removal shifts later items down one place, so reading at i - removeCount still
            // reaches the next unvisited cloud.
            var removeCount = 0;
            for (int i = 0; i - removeCount < this.CloudList.Count; i++)
            {
                var cloud = this.CloudList[i - removeCount];
                if (this.Show)
                {
                    // Clamped as an int before the byte cast, so 254 + 2 gives 255 instead of
                    // wrapping to 0.
                    cloud.Color.A = (byte)System.Math.Min(cloud.Color.A + ShowSpeed, byte.MaxValue);
                }
                else
                {
                    // Clamped the same way: 1 - 2 becomes 0, not 255.
                    cloud.Color.A = (byte)System.Math.Max(cloud.Color.A - ShowSpeed, byte.MinValue);
                }

                cloud.Position.X += cloud.Speed * world.FrameTime;
                // Uses the same margin as the spawn point, so a cloud is removed only once its
                // widest possible size has left the view.
                if (cloud.Position.X < -camera.Width / 2 - ((this.tCloud.Width / 2) * 1.5f * Clouds.Scale))
                {
                    this.CloudList.Remove(cloud);
                    removeCount++;
                }
            }
        }

        /// <summary>
        /// Draws the clouds.
        /// </summary>
        /// <param name="camera">The camera to draw with.</param>
        public void Draw(Camera camera)
        {
            foreach (var cloud in this.CloudList)
            {
                // The origin at the texture centre makes Position the middle of the cloud.
                camera.Draw(this.tCloud, cloud.Position, null, Func.MixColors(cloud.Color, this.OverAllColor), 0f, new Vector2(this.tCloud.Width / 2, this.tCloud.Height / 2), cloud.Scales * Clouds.Scale, SpriteEffects.None, 0);
            }
        }
    }
}
