/*
 * Holds a string with its font, position, alignment, color and optional drop shadow, and draws it
 * through the Screen. Clone copies every field into a new instance, which Particle uses so each
 * text particle can fade its own alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace WELREVEL.Graphics
{
    class TextImage : ImageBase
    {
        public string Text;
        public SpriteFont Font;
        public Align Align;
        public Vector2 Position;
        public Color Color;
        public bool UseShadow;
        public Vector2 ShadowDistance;
        public Color ShadowColor;

        public TextImage(string text, SpriteFont font, Vector2 position, Color color) : this(text, font, position, Align.None, color) { }

        public TextImage(string text, SpriteFont font, Vector2 position, Align align, Color color)
        {
            Text = text;
            Font = font;
            Align = align;
            Position = position;
            Color = color;
            UseShadow = false;
            // The shadow is off by default, with offset (2, 2) and black color.
            ShadowDistance = new Vector2(2);
            ShadowColor = Color.Black;
        }
        TextImage(TextImage tI)
        {
            Text = tI.Text;
            Font = tI.Font;
            Align = tI.Align;
            Position = tI.Position;
            Color = tI.Color;
            UseShadow = tI.UseShadow;
            ShadowDistance = tI.ShadowDistance;
            ShadowColor = tI.ShadowColor;
        }

        public void Update(float totalSeconds) { }
        /// <summary>
        /// Draws at the stored Position and Color, not at the position and color arguments; only
        /// the no-shadow path uses scale and depth, taking its origin from Posi.Alignment of the
        /// measured text size.
        /// </summary>
        public void Draw(Screen screen, Vector2 position, Color color, float rotation, float scale, SpriteEffects effect, float depht)
        {
            if (UseShadow)
                screen.DrawString(Font, Text, Position, Align, Color, ShadowDistance, ShadowColor);
            else
                screen.DrawString(Font, Text, Position, Color, 0.0f, Posi.Alignment(Vector2.Zero, Font.MeasureString(Text), Align), scale, SpriteEffects.None, depht);
        }

        /// <summary>
        /// Font is a shared reference, while Color is a struct, so the clone's color changes
        /// independently.
        /// </summary>
        public TextImage Clone()
        {
            return new TextImage(this);
        }
    }
}
