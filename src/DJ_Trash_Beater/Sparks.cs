namespace DJ_Trash_Beater
{
    using WELREVEL;
    using WELREVEL.Graphics;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// One spark. It carries its own image so that its alpha and animation change independently of
    /// the others.
    /// </summary>
    internal class Spark
    {
        public Vector2 Position;
        public float Speed;
        public Image Image;
        public float PosRotation;

        public Spark(Image image, Vector2 position, float speed, float posRotation)
        {
            // Cloned so that fading one spark's alpha touches neither the shared template nor the
            // other sparks.
            this.Image = image.Clone();
            this.Position = position;
            this.Speed = speed;
            this.PosRotation = posRotation;
        }

        public void Update(World world)
        {
            this.Image.Update(world.FrameTime);
            // A fixed step per update, not scaled by FrameTime. It drives the vertical sine bob in
            // Draw.
            this.PosRotation += 0.01f;
        }
    }

    /// <summary>
    /// Draws the sparks.
    /// </summary>
    internal class Sparks
    {
        /// <summary>
        /// Drawing scale.
        /// </summary>
        public const float Scale = 0.5f;
        /// <summary>
        /// Alpha step per update. Going from fully transparent to opaque takes about 128 updates.
        /// </summary>
        private const byte ShowSpeed = 2;

        /// <summary>
        /// Spark image.
        /// </summary>
        public Image iSpark;

        /// <summary>
        /// Whether they are shown.
        /// </summary>
        public bool Show;

        /// <summary>
        /// The sparks.
        /// </summary>
        public System.Collections.Generic.List<Spark> SparkList = new System.Collections.Generic.List<Spark>();

        /// <summary>
        /// Random generator.
        /// </summary>
        public System.Random Rand = new System.Random();

        /// <summary>
        /// Overall color.
        /// </summary>
        public Color OverAllColor = Color.White;

        /// <summary>
        /// Chance of a spark appearing each frame.
        /// </summary>
        public float Interval = 0.005f;

        /// <summary>
        /// Creates the sparks.
        /// </summary>
        /// <param name="interval">Chance of a spark appearing each frame.</param>
        /// <param name="image">Spark image.</param>
        public Sparks(float interval, Image image)
        {
            this.iSpark = image;
            this.Interval = interval;
        }

        /// <summary>
        /// Resets.
        /// </summary>
        public void Reset()
        {
            this.SparkList.Clear();
        }

        /// <summary>
        /// Updates.
        /// </summary>
        /// <param name="world">The game world.</param>
        /// <param name="camera">The camera to draw with.</param>
        public void Update(World world, Camera camera)
        {
            // Interval is a chance per update, not per second. At 0.005 that is roughly one spark
            // per 200 updates.
            if (this.Rand.NextDouble() < this.Interval)
            {
                // Spawns just past the right edge, offset by 0.375 of the image width at Scale
                // 0.5. Y falls between -50 and Height/2 - 50, speed is -15 to -30 (leftward), and
                // the bob phase is 0 to 2π.
                this.SparkList.Add(new Spark(this.iSpark, new Vector2((camera.Width / 2) + ((this.iSpark.Width / 2) * 1.5f * Sparks.Scale), (float)(((camera.Height / 2) - (camera.Height / 2 * this.Rand.NextDouble())) - 50)), -(float)(1 + this.Rand.NextDouble()) * 15, (float)(this.Rand.NextDouble() * 2 * System.Math.PI)));
            }

            // Each removal shifts later sparks down by one. i - removeCount is therefore the live
            // index, and no spark is skipped.
            var removeCount = 0;
            for (int i = 0; i - removeCount < this.SparkList.Count; i++)
            {
                var spark = this.SparkList[i - removeCount];
                spark.Update(world);
                if (this.Show)
                {
                    // Adding in int and clamping before the byte cast keeps alpha in 0..255
                    // without wrapping.
                    spark.Image.Color.A = (byte)System.Math.Min(spark.Image.Color.A + ShowSpeed, byte.MaxValue);
                }
                else
                {
                    spark.Image.Color.A = (byte)System.Math.Max(spark.Image.Color.A - ShowSpeed, byte.MinValue);
                }

                spark.Position.X += spark.Speed * world.FrameTime;
                // A spark is dropped once it is 100 units past the left edge.
                if (spark.Position.X < (-camera.Width / 2) - 100)
                {
                    this.SparkList.Remove(spark);
                    removeCount++;
                }
            }
        }

        /// <summary>
        /// Draws the sparks.
        /// </summary>
        /// <param name="camera">The camera to draw with.</param>
        public void Draw(Camera camera)
        {
            foreach (var spark in this.SparkList)
            {
                // The spark bobs up to 100 units above and below its stored Position.
                spark.Image.Draw(camera, spark.Position + new Vector2(0, (float)(System.Math.Sin(spark.PosRotation) * 100)), this.OverAllColor, 0f, 1f);
            }
        }
    }
}
