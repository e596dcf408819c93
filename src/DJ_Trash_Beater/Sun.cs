namespace DJ_Trash_Beater
{
    using System.Collections.Generic;
    using WELREVEL;
    using Microsoft.Xna.Framework;
    using WELREVEL.Graphics;

    /// <summary>
    /// 提供一個使用 4 個物件疊加的太陽，並可以更改顏色。
    /// </summary>
    internal class Sun
    {
        private const int LayerCount = 4;

        /// <summary>
        /// 繪圖比例。
        /// </summary>
        public const float Scale = 0.5f;

        /// <summary>
        /// 座標。
        /// </summary>
        private Vector2 Position;

        /// <summary>
        /// 目前應該呈現的顏色
        /// </summary>
        private Color Color = new Color(255, 255, 255);

        /// <summary>
        /// 各個顏色主題的設定。
        /// </summary>
        public Dictionary<Genre, Color> ColorThemes = new Dictionary<Genre, Color>();

        /// <summary>
        /// 目前正在使用的主題。
        /// </summary>
        public Genre CurrentTheme = Genre.None;

        private ColorAnimation Layer2ColorAnimation;

        /// <summary>
        /// 各個物件疊加層。
        /// </summary>
        private Image[] layers = new Image[LayerCount];

        /// <summary>
        /// 每一個物件疊加層的公轉速度。
        /// </summary>
        private float[] layerR = new float[LayerCount];

        /// <summary>
        /// 每一個物件疊加層的自轉速度。
        /// </summary>
        private float[] layerS = new float[LayerCount];

        /// <summary>
        /// 建構一個會更改顏色的太陽。
        /// </summary>
        /// <param name="position">座標。</param>
        public Sun(Vector2 position)
        {
            this.Position = position;
            this.layers[0] = new Image(TM.Load(@"World/sun/sun_center_layer1.png"), 1, 0.0f);
            this.layers[1] = new Image(@"World/sun/sun_animated_", "_layer2.png", 2, 1, 5, 0.5f);
            this.layers[2] = new Image(TM.Load(@"World/sun/sun_fading_revolving_layer3.png"), 1, 0.1f);
            this.layers[3] = new Image(TM.Load(@"World/sun/sun_background_layer4.png"), 1, 0.1f);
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
        /// 切換主題。
        /// </summary>
        /// <param name="genre">指定的主題。</param>
        public void ChangeTheme(Genre genre)
        {
            this.CurrentTheme = genre;
        }

        /// <summary>
        /// 重設。
        /// </summary>
        public void Reset()
        {
            this.CurrentTheme = Genre.None;
            for (int i = 0; i < LayerCount; i++)
            {
                this.layers[i].Color = this.ColorThemes[this.CurrentTheme];
            }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="world">遊戲世界。</param>
        public void Update(World world)
        {
            this.Color = Color.Lerp(this.Color, this.ColorThemes[this.CurrentTheme], 0.01f);
            for (int i = 0; i < LayerCount; i++)
            {
                this.layers[i].Update(world.FrameTime);
                this.layerR[i] += this.layerS[i] * world.FrameTime;
                this.layers[i].Color = this.Color;
            }

            this.Layer2ColorAnimation.Color = new Color(this.Color.R, this.Color.G, this.Color.B, 0.5f);
            this.Layer2ColorAnimation.Update(world.FrameTime);
            this.layers[2].Color = Func.MixColors(this.Layer2ColorAnimation.GetColor(), this.Color);
        }

        /// <summary>
        /// 繪製太陽。
        /// </summary>
        /// <param name="camera">要繪製的攝影機。</param>
        public void Draw(Camera camera)
        {
            for (int i = LayerCount - 1; i >= 0; i--)
            {
                this.layers[i].Draw(camera, this.Position, this.layerR[i], Sun.Scale);
            }
        }
    }
}
