/*
 * Static tooltip drawer that places text 40 pixels below the given point over two filled boxes, an
 * outer border and an inner background. Both boxes are sized from the measured text, and every
 * colour is mixed with the menu page's colour. Font is shared and must be assigned before Draw is
 * called; a null text draws nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;
using DJ_Trash_Beater;

namespace WELREVEL.Input
{
    static class Tip
    {
        public static SpriteFont Font;
        public static float TipTime = 50;
        public static Color BorderColor = new Color(0, 0, 0, 100);
        public static Color BackgroundColor = new Color(0, 0, 0, 50);

        public static void Draw(Screen screen, string text, Vector2 point, MenuPage mP)
        {
            if (text != null)
            {
                point.Y += 40;
                // The border box pads the text by 2 pixels and is then offset by 3 through
                // Posi.OffsetRectangle; the background box pads it by 1.
                Func.Box(screen, Posi.OffsetRectangle(new Rectangle((int)point.X - 2, (int)point.Y - 2, (int)Font.MeasureString(text).X + 4, (int)Font.MeasureString(text).Y + 4), 3), 0f, Func.MixColors(BorderColor, mP.Color), true);
                Func.Box(screen, new Rectangle((int)point.X - 1, (int)point.Y - 1, (int)Font.MeasureString(text).X + 2, (int)Font.MeasureString(text).Y + 2), 0f, Func.MixColors(BackgroundColor, mP.Color), true);
                screen.DrawString(Font, text, point, Func.MixColors(mP.Color, Color.White));
            }
        }
    }
}
