namespace DJ_Trash_Beater
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using WELREVEL;
    using WELREVEL.Graphics;

    /// <summary>
    /// 提供一個可以顯示雲霧的工具。
    /// </summary>
    internal class Smoke
    {
        public const float Scale = 1f;

        /// <summary>
        /// 第一張霧。
        /// </summary>
        public Texture2D T1;

        /// <summary>
        /// 第二張霧。
        /// </summary>
        public Texture2D T2;

        /// <summary>
        /// 要繪製的座標。
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// 第一張霧的位置。
        /// </summary>
        public float T1X;

        /// <summary>
        /// 第二張霧的位置。
        /// </summary>
        public float T2X;

        /// <summary>
        /// 第一張霧的顏色。
        /// </summary>
        public Color T1C = new Color(255, 255, 255, 200);

        /// <summary>
        /// 第二張霧的顏色。
        /// </summary>
        public Color T2C = new Color(255, 255, 255, 127);

        /// <summary>
        /// 第一張霧的移動速度。
        /// </summary>
        public float Speed1 = 20;

        /// <summary>
        /// 第二張霧的移動速度。
        /// </summary>
        public float Speed2 = -30;

        /// <summary>
        /// 長度差距。
        /// </summary>
        public float Space = 200;

        /// <summary>
        /// 建構一個顯示雲霧的工具。
        /// </summary>
        /// <param name="t1">第一張霧。</param>
        /// <param name="t2">第二張霧。</param>
        /// <param name="position">要繪製的座標。</param>
        public Smoke(Texture2D t1, Texture2D t2, Vector2 position)
        {
            this.T1 = t1;
            this.T2 = t2;
            this.Position = position;
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="world">遊戲世界。</param>
        public void Update(World world)
        {
            this.T1X += world.FrameTime * this.Speed1;
            this.T2X += world.FrameTime * this.Speed2;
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
        /// 繪製雲霧。
        /// </summary>
        /// <param name="camera">要繪製的攝影機。</param>
        public void Draw(Camera camera)
        {
            camera.Draw(this.T1, this.Position + new Vector2(this.T1X + this.Space, 0), WELREVEL.Align.BottomRight, this.T1C, 0f, 1f);
            camera.Draw(this.T1, this.Position + new Vector2(this.T1X - this.Space, 0), WELREVEL.Align.BottomLeft, this.T1C, 0f, 1f);
            camera.Draw(this.T2, this.Position + new Vector2(this.T2X + this.Space, 0), WELREVEL.Align.BottomRight, this.T2C, 0f, 1f);
            camera.Draw(this.T2, this.Position + new Vector2(this.T2X - this.Space, 0), WELREVEL.Align.BottomLeft, this.T2C, 0f, 1f);
        }
    }
}
