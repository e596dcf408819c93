using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace WELREVEL.Input {
    /// <summary>
    /// Overloads without width and height take the size from backTexture, and overloads without
    /// align pass Align.None.
    /// </summary>
    class MenuButton : MenuControl {
        /// <summary>
        /// MenuButton
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        public MenuButton(string caption, SpriteFont font, int x, int y, Texture2D backTexture, Texture2D selectTexture)
            : this(caption, font, x, y, backTexture, selectTexture, Align.None) { }
        /// <summary>
        /// MenuButton
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        public MenuButton(string caption, SpriteFont font, int x, int y, int width, int height, Texture2D backTexture, Texture2D selectTexture)
            : this(caption, font, x, y, width, height, backTexture, selectTexture, Align.None) { }
        /// <summary>
        /// MenuButton
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        /// <param name="align">Align</param>
        public MenuButton(string caption, SpriteFont font, int x, int y, Texture2D backTexture, Texture2D selectTexture, Align align)
            : base(caption, font, backTexture, selectTexture) {
            // The size comes from the background texture, so backTexture must not be null here. A
            // 200x50 texture gives a 200x50 rectangle at x, y, which then goes through
            // Posi.Alignment with align.
            PositionSize = Posi.Alignment(new Rectangle(x, y, backTexture.Width, backTexture.Height), align);
        }
        /// <summary>
        /// MenuButton
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        /// <param name="align">Align</param>
        public MenuButton(string caption, SpriteFont font, int x, int y, int width, int height, Texture2D backTexture, Texture2D selectTexture, Align align)
            : base(caption, font, backTexture, selectTexture) {
            // An explicit width and height ignore the textures' own dimensions. The rectangle
            // still goes through Posi.Alignment before it becomes PositionSize.
            PositionSize = Posi.Alignment(new Rectangle(x, y, width, height), align);
        }
    }
}
