/*
 * A Screen whose drawing calls take world positions. Each override converts its position through
 * ToScreen and passes every other argument unchanged to the Screen method. Moving CameraCenter
 * therefore shifts everything drawn afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WELREVEL.Graphics
{
    /// <summary>
    /// A screen that draws in world coordinates: the origin at the camera center, y up.
    /// </summary>
    class Camera : Screen
    {
        /// <summary>
        /// Where the world's (0, 0) is on the screen.
        /// </summary>
        public Vector2 CameraCenter;

        public Camera(SpriteBatch sB)
            : base(sB)
        {
            // Starts with the world origin at the middle of the screen.
            CameraCenter = new Vector2(Width / 2, Height / 2);
        }

        /// <summary>
        /// Converts a world position into a screen position.
        /// </summary>
        public Vector2 ToScreen(Vector2 position)
        {
            // Offsets CameraCenter by Func.InvertY of the world position. Changing CameraCenter
            // pans every later draw.
            return CameraCenter + Func.InvertY(position);
        }

        /// <summary>
        /// Only the rectangle's corner is moved. Width and height are kept as screen pixels.
        /// </summary>
        private Rectangle ToScreen(Rectangle rectangle)
        {
            Vector2 p = ToScreen(new Vector2(rectangle.X, rectangle.Y));
            // The (int) casts truncate a fractional camera position toward zero, so the rectangle
            // can sit up to a pixel away from a position drawn through the Vector2 overloads.
            return new Rectangle((int)p.X, (int)p.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// Rotation, scale, alignment and source rectangles are not converted. They act in screen
        /// terms around the converted point.
        /// </summary>
        public override void Draw(Texture2D texture, Vector2 position, Align align, Color color, float rotation, float scale)
        {
            base.Draw(texture, ToScreen(position), align, color, rotation, scale);
        }
        public override void Draw(Texture2D texture, Vector2 position, Align align, Color color)
        {
            base.Draw(texture, ToScreen(position), align, color);
        }
        public override void Draw(Texture2D texture, Rectangle destinationRectangle, Align align, Color color)
        {
            base.Draw(texture, ToScreen(destinationRectangle), align, color);
        }
        public override void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            base.Draw(texture, ToScreen(position), sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }
        public override void Draw(Texture2D texture, Vector2 position, Align align, Rectangle? sourceRectangle, Color color, float rotation, float scale, SpriteEffects effects, float layerDepth)
        {
            base.Draw(texture, ToScreen(position), align, sourceRectangle, color, rotation, scale, effects, layerDepth);
        }
        public override void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scales, SpriteEffects effects, float layerDepth)
        {
            base.Draw(texture, ToScreen(position), sourceRectangle, color, rotation, origin, scales, effects, layerDepth);
        }
        /// <summary>
        /// Text positions follow the same conversion as textures. The font still renders downward
        /// on screen from that point.
        /// </summary>
        public override void DrawString(SpriteFont spriteFont, string text, Vector2 position, Align align, Color color)
        {
            base.DrawString(spriteFont, text, ToScreen(position), align, color);
        }
        public override void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            base.DrawString(spriteFont, text, ToScreen(position), color, rotation, origin, scale, effects, layerDepth);
        }
    }
}
