/*
 * Wraps a SpriteBatch together with its own Viewport value, so callers can read and move the
 * drawing area and send every draw call through one object. The constructor copies the device
 * viewport's bounds, creates the shared one-pixel Dot texture and keeps the batch. AlignPosition
 * and the aligned Draw and DrawString overloads turn an Align value into a point or origin, mostly
 * through Posi.Alignment. Drawing calls need Begin first and End after, because they go straight
 * to the wrapped SpriteBatch.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WELREVEL.Graphics
{
    /// <summary>
    /// The screen: its position and size, and drawing on it.
    /// </summary>
    class Screen
    {
        /// <summary>
        /// Every drawing overload forwards to this batch, and GraphicsDevice reads through it, so
        /// it must be set before any of them run.
        /// </summary>
        public SpriteBatch SB;
        public Vector2 Scales;
        /// <summary>
        /// Static, so all Screen instances share it, and each new Screen replaces it with a freshly
        /// created pixel.
        /// </summary>
        public static Texture2D Dot;
        /// <summary>
        /// A field rather than a property, so the X, Y, Width and Height setters can change members
        /// of this struct in place; it is a copy filled in by the constructor, and the shown code
        /// never writes it back to the device.
        /// </summary>
        public Viewport Viewport;
        #region Properties
        /// <summary>
        /// Always starts at 0,0 rather than at X,Y, so it covers the screen's area in its own local
        /// coordinates.
        /// </summary>
        public Rectangle Full
        {
            get
            {
                return new Rectangle
                (
                    0, 0,
                    Width, Height
                );
            }
        }
        public GraphicsDevice GraphicsDevice
        {
            get
            {
                return SB.GraphicsDevice;
            }
        }
        public Vector2 Position
        {
            get
            {
                return new Vector2(Viewport.X, Viewport.Y);
            }
            // The cast truncates toward zero, so a position of (10.7, -0.5) is stored as (10, 0).
            set
            {
                
                Viewport.X = (int)value.X;
                Viewport.Y = (int)value.Y;
            }
        }
        public int X
        {
            get
            {
                return Viewport.X;
            }
            set
            {
                Viewport.X = value;
            }
        }
        public int Y
        {
            get
            {
                return Viewport.Y;
            }
            set
            {
                Viewport.Y = value;
            }
        }
        public int Width
        {
            get
            {
                return Viewport.Width;
            }
            set
            {
                Viewport.Width = value;
            }
        }
        public int Height
        {
            get
            {
                return Viewport.Height;
            }
            set
            {
                Viewport.Height = value;
            }
        }
        #endregion
        /// <summary>
        /// Creates the screen.
        /// </summary>
        public Screen(SpriteBatch sB)
        {
            // Built from the batch's device, so the constructor needs a SpriteBatch that is not
            // null.
            Dot = Func.CreatePixel(sB.GraphicsDevice);
            SB = sB;         
            Scales = new Vector2(1, 1);
            // Only the bounds are copied over; other viewport members keep the values of a new
            // Viewport.
            Viewport = new Viewport();
            Viewport.X = SB.GraphicsDevice.Viewport.X;
            Viewport.Y = SB.GraphicsDevice.Viewport.Y;
            Viewport.Width = SB.GraphicsDevice.Viewport.Width;
            Viewport.Height = SB.GraphicsDevice.Viewport.Height;
        }
        /// <summary>
        /// The point of the screen for the given alignment.
        /// </summary>
        public Vector2 AlignPosition(Align align)
        {
            // Width and Height are integers, so halves round down: a width of 801 gives a centre X
            // of 400.
            switch (align)
            {
                case Align.None:
                    return new Vector2(0, 0);
                case Align.Top:
                    return new Vector2(Width / 2, 0);
                case Align.TopRight:
                    return new Vector2(Width, 0);
                case Align.Left:
                    return new Vector2(0, Height / 2);
                case Align.Center:
                    return new Vector2(Width / 2, Height / 2);
                case Align.Right:
                    return new Vector2(Width, Height / 2);
                case Align.BottomLeft:
                    return new Vector2(0, Height);
                case Align.Bottom:
                    return new Vector2(Width / 2, Height);
                case Align.BottomRight:
                    return new Vector2(Width, Height);
            }
            // Reached by any Align value that no case above lists, which gives the same top-left
            // origin as Align.None.
            return Vector2.Zero;
        }
        /// <summary>
        /// Sets up the screen with the given size.
        /// </summary>
        public static void InitScreen(GraphicsDeviceManager gDM, int screenWidth, int screenHeight, bool fullscreen)
        {
            // These are only requests until ApplyChanges runs, which resizes the back buffer and
            // switches full screen in one step.
            gDM.PreferredBackBufferWidth = screenWidth;
            gDM.PreferredBackBufferHeight = screenHeight;
            gDM.IsFullScreen = fullscreen;
            gDM.ApplyChanges();
        }
        /// <summary>
        /// Turns full screen on or off.
        /// </summary>
        /// <param name="gDM">GraphicsDeviceManager</param>
        /// <param name="fullscreen">Whether full screen is wanted.</param>
        public static void FullScreen(GraphicsDeviceManager gDM, bool fullscreen)
        {
            gDM.IsFullScreen = fullscreen;
            gDM.ApplyChanges();
        }
        /// <summary>
        /// Begins the sprite batch.
        /// </summary>
        public virtual void Begin()
        {
            // Immediate mode draws each call as it is made, so later calls land on top of earlier
            // ones; NonPremultiplied blending expects textures whose colours are not already
            // multiplied by alpha.
            SB.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
        }
        /// <summary>
        /// Ends the sprite batch.
        /// </summary>
        public void End()
        {
            SB.End();
        }
        /// <summary>
        /// Posi.Alignment picks the origin from the texture and align, so rotation and scale turn
        /// around that point while position stays where it was given.
        /// </summary>
        public virtual void Draw(Texture2D texture, Vector2 position, Align align, Color color, float rotation, float scale)
        {
            SB.Draw(texture, position, null, color, rotation, Posi.Alignment(texture,align), scale, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Here the position itself is shifted by Posi.Alignment rather than the origin, and the
        /// texture is drawn unrotated at full size.
        /// </summary>
        public virtual void Draw(Texture2D texture, Vector2 position, Align align, Color color)
        {
            SB.Draw(
                texture,
                Posi.Alignment(position,texture,align),
                color
                );
        }
        /// <summary>
        /// The whole destination rectangle is shifted by Posi.Alignment before drawing, and its
        /// size is kept as the stretch size.
        /// </summary>
        public virtual void Draw(Texture2D texture, Rectangle destinationRectangle, Align align, Color color)
        {
            SB.Draw(
                texture,
                Posi.Alignment(destinationRectangle, align),
                color
                );
        }
        public virtual void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            SB.Draw(
                texture,
                destinationRectangle,
                color
                );
        }

        public virtual void Draw(Texture2D texture, Vector2 position, Color color)
        {
            SB.Draw(
                texture,
                position,
                color
                );
        }
        public virtual void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            SB.Draw(
                texture,
                destinationRectangle,
                sourceRectangle,
                color
                );
        }
        public virtual void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            SB.Draw(
                texture,
                position,
                sourceRectangle,
                color                
                );
        }
        public virtual void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            SB.Draw(
                texture,
                destinationRectangle,
                sourceRectangle,
                color,
                rotation,origin,
                effects,layerDepth
                );
        }
        public virtual void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            SB.Draw(
                texture,
                position,
                sourceRectangle,
                color, rotation,origin,
                scale, 
                effects,
                layerDepth
                );
        }
        /// <summary>
        /// Like the first aligned overload, the origin comes from the texture and align, while the
        /// source rectangle, effects and layer depth pass through unchanged.
        /// </summary>
        public virtual void Draw(Texture2D texture, Vector2 position, Align align, Rectangle? sourceRectangle, Color color, float rotation, float scale, SpriteEffects effects, float layerDepth)
        {
            SB.Draw(
                texture,
                position,
                sourceRectangle,
                color,
                rotation,
                Posi.Alignment(texture, align),
                scale,
                effects,
                layerDepth
                );
        }
        /// <summary>
        /// Takes a separate X and Y scale, which allows stretching that a single float scale cannot
        /// give.
        /// </summary>
        public virtual void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scales, SpriteEffects effects, float layerDepth)
        {
            SB.Draw(
                texture,
                position,
                sourceRectangle,
                color, rotation,
                origin,
                scales,
                effects,
                layerDepth
                );
        }
        public virtual void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            SB.DrawString(spriteFont, text, position, color);
        }
        public virtual void DrawString(SpriteFont spriteFont, string text, Vector2 position, Align align, Color color)
        {
            // The text is measured first, so alignment uses the rendered size of this exact string
            // in this font.
            SB.DrawString(spriteFont, text, Posi.Alignment(position,spriteFont.MeasureString(text),align), color);
        }
        public virtual void DrawString(SpriteFont spriteFont, string text, Vector2 position, int row, int space, Align align, Color color, Vector2 shadowDistance, Color shadowColor)
        {
            // Moves the text down by space times row before drawing with a shadow: a space of 20
            // and row 3 puts it 60 pixels lower.
            DrawString(spriteFont, text, position + new Vector2(0, space * row), align, color, shadowDistance, shadowColor);
        }
        public virtual void DrawString(SpriteFont spriteFont, string text, Vector2 position, Align align, Color color, Vector2 shadowDistance, Color shadowColor)
        {
            // The shadow is drawn first and offset by shadowDistance, so the main text drawn next
            // covers it; in Immediate mode call order decides which one is on top.
            DrawString(spriteFont, text, position + shadowDistance, align, shadowColor);
            DrawString(spriteFont, text, position, align, color);
        }
        public virtual void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color)
        {
            SB.DrawString(spriteFont, text, position, color);
        }
        public virtual void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            SB.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
        public virtual void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            SB.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
        public virtual void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            SB.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
        public virtual void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            SB.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
    }
}
