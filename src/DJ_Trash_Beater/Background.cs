namespace DJ_Trash_Beater
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using WELREVEL;
    using WELREVEL.Graphics;

    internal class Background
    {
        private Texture2D tBackground;
        public Vector2 Z;
        private Rectangle rRect;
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
            var pos = new Rectangle((int)(this.rRect.X + ((point1.X - point2.X) * this.Z.X)), (int)(this.rRect.Y - ((point1.Y - point2.Y) * this.Z.Y)), this.rRect.Width, this.rRect.Height);
            camera.Draw(this.tBackground, pos, Align.Center, this.Color);
        }
    }

    /// <summary>
    /// 提供對遊戲背景進行管理。
    /// </summary>
    internal class BackgroundControl
    {
        /// <summary>
        /// 目標座標。
        /// </summary>
        public Vector2 Point1;

        /// <summary>
        /// 百分比。
        /// </summary>
        public float Alpha;

        /// <summary>
        /// 顏色改變的速度。
        /// </summary>
        public float ChangeSpeed;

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
        /// 背景清單。
        /// </summary>
        public System.Collections.Generic.Dictionary<string, Background> BackgroundList = new System.Collections.Generic.Dictionary<string, Background>();

        /// <summary>
        /// 來源座標。
        /// </summary>
        public Vector2 Point2 = default(Vector2);

        /// <summary>
        /// 目前正在使用的種類。
        /// </summary>
        public string Current = "";

        /// <summary>
        /// 下一個將會使用的種類。
        /// </summary>
        public string Next = "";

        /// <summary>
        /// 使用指定的座標建構一個遊戲背景管理器。
        /// </summary>
        /// <param name="point1">目標座標。</param>
        public BackgroundControl(Vector2 point1)
        {
            this.Point1 = point1;
        }

        /// <summary>
        /// 新增一個遊戲背景。
        /// </summary>
        /// <param name="name">背景名稱。</param>
        /// <param name="texture">材質。</param>
        /// <param name="rectangle">框架。</param>
        /// <param name="z">攝影機比率。</param>
        public void AddBackground(string name, Texture2D texture, Rectangle rectangle, Vector2 z)
        {
            this.BackgroundList.Add(name, new Background(texture, rectangle, z, Color.White));
        }

        /// <summary>
        /// 新增一個遊戲背景。
        /// </summary>
        /// <param name="name">背景名稱。</param>
        /// <param name="texture">材質。</param>
        /// <param name="position">座標。</param>
        /// <param name="z">攝影機比率。</param>
        public void AddBackground(string name, Texture2D texture, Vector2 position, Vector2 z)
        {
            this.BackgroundList.Add(name, new Background(texture, new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), z, Color.White));
        }

        /// <summary>
        /// 新增一個遊戲背景。
        /// </summary>
        /// <param name="name">背景名稱。</param>
        /// <param name="texture">材質。</param>
        /// <param name="rectangle">框架。</param>
        /// <param name="z">攝影機比率。</param>
        /// <param name="color">顏色。</param>
        public void AddBackground(string name, Texture2D texture, Rectangle rectangle, Vector2 z, Color color)
        {
            this.BackgroundList.Add(name, new Background(texture, rectangle, z, color));
        }

        /// <summary>
        /// 新增一個遊戲背景。
        /// </summary>
        /// <param name="name">背景名稱。</param>
        /// <param name="texture">材質。</param>
        /// <param name="position">座標。</param>
        /// <param name="z">攝影機比率。</param>
        /// <param name="color">顏色。</param>
        public void AddBackground(string name, Texture2D texture, Vector2 position, Vector2 z, Color color)
        {
            this.BackgroundList.Add(name, new Background(texture, new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), z, color));
        }

        /// <summary>
        /// 切換背景種類。
        /// </summary>
        /// <param name="next">下一個將會使用的種類。</param>
        /// <param name="changeSpeed">顏色改變的速度。</param>
        public void Change(string next, float changeSpeed)
        {
            this.Alpha = 0f;
            this.Next = next;
            this.ChangeSpeed = changeSpeed;
        }

        /// <summary>
        /// 重設。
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

            this.Current = this.Next = "NoneSky";
            this.BackgroundList[this.Current].Color.A = byte.MaxValue;
        }

        /// <summary>
        /// 依照時間更新目前的背景。
        /// </summary>
        /// <param name="world">遊戲世界。</param>
        public void Update(World world)
        {
            if (this.Current == this.Next)
            {
                this.ChangeSpeed = 0f;
                this.Alpha = 1f;
            }

            this.Alpha = System.Math.Min(this.Alpha + this.ChangeSpeed, 1f);
            if (this.Alpha == 1f)
            {
                this.Current = this.Next;
            }

            if (this.BackgroundList.ContainsKey(this.Current) && this.Current != "NoneSky")
            {
                this.BackgroundList[this.Current].Color.A = (byte)((1f - this.Alpha) * byte.MaxValue);
            }

            if (this.BackgroundList.ContainsKey(this.Next))
            {
                this.BackgroundList[this.Next].Color.A = (byte)(this.Alpha * byte.MaxValue);
            }
        }

        /// <summary>
        /// 繪製遊戲背景。
        /// </summary>
        /// <param name="camera">要繪製的攝影機。</param>
        public void Draw(Camera camera)
        {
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
