using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace WELREVEL.Graphics
{
    class ImageGroup : ImageBase
    {
        public Vector2 Position;
        public float Scale;
        public float Rotation;
        public Color Color;
        /// <summary>
        /// Multiplies the elapsed time passed to every child's Update, so 0 freezes the group and 2
        /// runs it at double rate.
        /// </summary>
        public float Speed;
        /// <summary>
        /// Unlike GetImage, this neither wraps negative indices nor casts, so any ImageBase entry
        /// is returned as is.
        /// </summary>
        public ImageBase this[int i] { get { return Images[i]; } }
        /// <summary>
        /// Update and Draw visit these entries in list order.
        /// </summary>
        public List<ImageBase> Images = new List<ImageBase>();

        /// <summary>
        /// Creates a new imagegroup.
        /// </summary>
        public ImageGroup()
        {
            // These defaults leave position, rotation and scale unchanged when combined with the
            // per-draw arguments in Draw.
            Position = Vector2.Zero;
            Scale = 1;
            Rotation = 0;
            Speed = 1;
            Color = Color.White;
        }

        /// <summary>
        /// Gets an image by index; a negative index counts from the end.
        /// </summary>
        /// <param name="i">The index</param>
        /// <returns>Image</returns>
        public Image GetImage(int i) { if (i > -1) return (Image)Images[i]; else return (Image)(Images[Images.Count + i]); }
        /// <summary>
        /// The last image.
        /// </summary>
        /// <returns>Image</returns>
        public Image GetImage() { return GetImage(Images.Count - 1); }

        /// <summary>
        /// Adds a imagebase.
        /// </summary>
        /// <param name="image">The imagebase</param>
        public void Add(ImageBase image) { Images.Add(image); }
        /// <summary>
        /// Adds a image.
        /// </summary>
        /// <param name="image">The image</param>
        public void Add(Image image) { Images.Add(image); }
        /// <summary>
        /// Adds a image with a position.
        /// </summary>
        /// <param name="image">The image</param>
        /// <param name="position">The Position</param>
        public void Add(Image image, Vector2 position) { Images.Add(image); image.OffsetPosition = position; }
        /// <summary>
        /// Adds a texture.
        /// </summary>
        /// <param name="texture">The texture</param>
        public void Add(Texture2D texture) { Images.Add(new Image(texture)); }
        /// <summary>
        /// Adds a texture with a position.
        /// </summary>
        /// <param name="texture">The texture</param>
        /// <param name="position">The position</param>
        public void Add(Texture2D texture, Vector2 position) { Images.Add(new Image(texture)); GetImage().OffsetPosition = position; }

        /// <summary>
        /// Updates the ImageGroup.
        /// </summary>
        /// <param name="totalSeconds">The FrameTime</param>
        public void Update(float totalSeconds) { foreach (var item in Images) item.Update(totalSeconds * Speed); }
        /// <summary>
        /// Draws the ImageGroup.
        /// </summary>
        /// <param name="screen">The Screen</param>
        public void Draw(Screen screen) { Draw(screen, Vector2.Zero, Color.White, 0, 1, SpriteEffects.None, 0); }
        /// <summary>
        /// Draws the ImageGroup.
        /// </summary>
        /// <param name="screen">The Screen</param>
        /// <param name="position">The position differing from the ImageGroup Position for this draw process</param>
        /// <param name="color">The color differing from the ImageGroup Color for this draw process</param>
        /// <param name="rotation">The rotation differing from the ImageGroup Rotation for this draw process</param>
        /// <param name="scale">The scale differing from the ImageGroup Scale for this draw process</param>
        /// <param name="effect">The effect differing from Images effect for this draw process</param>
        /// <param name="depht">The depht of the image</param>
        public void Draw(Screen screen, Vector2 position, Color color, float rotation, float scale, SpriteEffects effect, float depht)
        {
            // Positions and rotations are added and scales multiplied, e.g. group Scale 2 with
            // scale 0.5 draws each child at 1; the colors go through Func.MixColors.
            foreach (var item in Images) item.Draw(screen, Position + position, Func.MixColors(Color, color), Rotation + rotation, Scale * scale, effect, depht);
        }
    }
}
