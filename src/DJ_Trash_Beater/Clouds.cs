namespace DJ_Trash_Beater
{
    using WELREVEL;
    using WELREVEL.Graphics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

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
    /// 提供一個可以繪製雲朵的工具。
    /// </summary>
    internal class Clouds
    {
        /// <summary>
        /// 繪圖比例。
        /// </summary>
        public const float Scale = 0.5f;
        private const byte ShowSpeed = 2;

        /// <summary>
        /// 雲材質。
        /// </summary>
        public Texture2D tCloud;

        /// <summary>
        /// 雲清單。
        /// </summary>
        public System.Collections.Generic.List<Cloud> CloudList = new System.Collections.Generic.List<Cloud>();

        /// <summary>
        /// 隨機類別。
        /// </summary>
        public System.Random Rand = new System.Random();

        /// <summary>
        /// 整體顏色。
        /// </summary>
        public Color OverAllColor = Color.White;

        /// <summary>
        /// 判斷是否顯示。
        /// </summary>
        public bool Show = true;

        /// <summary>
        /// 建構一個顯示雲的工具。
        /// </summary>
        public Clouds()
        {
            this.tCloud = TM.Load(@"World/cloud.png");
        }

        /// <summary>
        /// 重設。
        /// </summary>
        public void Reset()
        {
            this.CloudList.Clear();
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="world">遊戲世界。</param>
        /// <param name="camera">要繪製的攝影機。</param>
        public void Update(World world, Camera camera)
        {
            if (this.Rand.NextDouble() < 0.005)
            {
                this.CloudList.Add(new Cloud(new Vector2((camera.Width / 2) + ((this.tCloud.Width / 2) * 1.5f * Clouds.Scale), (float)(((camera.Height / 2) - (camera.Height / 2 * this.Rand.NextDouble())) - 50)), new Vector2((float)(0.5 + this.Rand.NextDouble()), (float)(0.5 + this.Rand.NextDouble())), new Color(255, 255, 255), -(float)(1 + this.Rand.NextDouble()) * 15));
            }

            var removeCount = 0;
            for (int i = 0; i < this.CloudList.Count; i++)
            {
                var cloud = this.CloudList[i - removeCount];
                if (this.Show)
                {
                    cloud.Color.A = (byte)System.Math.Min(cloud.Color.A + ShowSpeed, byte.MaxValue);
                }
                else
                {
                    cloud.Color.A = (byte)System.Math.Max(cloud.Color.A - ShowSpeed, byte.MinValue);
                }

                cloud.Position.X += cloud.Speed * world.FrameTime;
                if (cloud.Position.X < -camera.Width / 2 - ((this.tCloud.Width / 2) * 1.5f * Clouds.Scale))
                {
                    this.CloudList.Remove(cloud);
                    removeCount++;
                }
            }
        }

        /// <summary>
        /// 繪製雲朵。
        /// </summary>
        /// <param name="camera">要繪製的攝影機。</param>
        public void Draw(Camera camera)
        {
            foreach (var cloud in this.CloudList)
            {
                camera.Draw(this.tCloud, cloud.Position, null, Func.MixColors(cloud.Color, this.OverAllColor), 0f, new Vector2(this.tCloud.Width / 2, this.tCloud.Height / 2), cloud.Scales * Clouds.Scale, SpriteEffects.None, 0);
            }
        }
    }
}
