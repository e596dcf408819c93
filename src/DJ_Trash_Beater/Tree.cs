namespace DJ_Trash_Beater
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using WELREVEL;
    using WELREVEL.Graphics;

    /// <summary>
    /// 提供一個顯示樹的工具。
    /// </summary>
    internal class Tree
    {
        public const float Scale = 1f;
        public const int LightCount = 5;

        /// <summary>
        /// 樹材質。
        /// </summary>
        public Texture2D tree;

        /// <summary>
        /// 座標。
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// 移動座標。
        /// </summary>
        public Vector2 Position2;

        /// <summary>
        /// 背景比率。
        /// </summary>
        public Vector2 Z;

        /// <summary>
        /// 各燈泡。
        /// </summary>
        public Image[] Lights = new Image[LightCount];

        /// <summary>
        /// 燈泡與樹座標的相對位置。
        /// </summary>
        public Vector2[] LightPositions = new Vector2[LightCount];

        /// <summary>
        /// 各個顏色主題的設定。
        /// </summary>
        public Dictionary<Genre, Color> ColorThemes = new Dictionary<Genre, Color>();

        /// <summary>
        /// 目前正在使用的主題。
        /// </summary>
        public Genre CurrentTheme = Genre.None;

        /// <summary>
        /// 建構一個顯示樹的工具。
        /// </summary>
        /// <param name="tTree">樹材質。</param>
        /// <param name="position">座標。</param>
        public Tree(Texture2D tTree, Vector2 position)
        {
            this.Position = position;
            this.tree = tTree;
            this.LightPositions[0] = new Vector2(70f, 120f);
            this.LightPositions[1] = new Vector2(30f, 220f);
            this.LightPositions[2] = new Vector2(-30f, 220f);
            this.LightPositions[3] = new Vector2(-70f, 120f);
            this.LightPositions[4] = new Vector2(0, 70f);
            this.Z = new Vector2(-0.05f, 0);

            // 存放各個主題的顏色。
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
            for (int i = 0; i < LightCount; i++)
            {
                this.Lights[i].Color = this.ColorThemes[this.CurrentTheme];
            }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="world">遊戲世界。</param>
        /// <param name="v1">起始座標。</param>
        /// <param name="v2">目標座標。</param>
        public void Update(World world, Vector2 v1, Vector2 v2)
        {
            this.Position2 = (v2 - v1) * this.Z;
            for (int i = 0; i < LightCount; i++)
            {
                this.Lights[i].Update(world.FrameTime);
                this.Lights[i].Color = Color.Lerp(this.Lights[i].Color, this.ColorThemes[this.CurrentTheme], 0.01f);
            }
        }

        /// <summary>
        /// 繪製樹。
        /// </summary>
        /// <param name="camera">要繪製的攝影機。</param>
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
