/*
 * Horizontal volume slider with a caption at the left, a volume texture starting at TextAreaWidth,
 * and the value as a percentage at the right. Value runs from 0 to 1 and changes through held
 * left/right events, the mouse wheel, or pressing the pointer over the texture. Update calls
 * base.Update before its own input handling and then reads MouseDown. Draw paints the full texture
 * dimmed, then paints only the filled fraction at full brightness.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace WELREVEL.Input
{
    class Volumebar : MenuControl
    {
        public float Value;
        public Texture2D VolumeTexture;
        public int TextAreaWidth;

        public int Borders;

        public Volumebar(string caption, SpriteFont font, int x, int y, int textAreaWidth, Texture2D volumeTexture, Texture2D selectTexture) : base(caption, font, null, selectTexture)
        {
            VolumeTexture = volumeTexture;
            TextAreaWidth = textAreaWidth;

            Borders = 3;
            // Width reserves room for the text area, the texture and the width of "00000" for the
            // number; height is the texture's height.
            PositionSize = new Rectangle(x, y, textAreaWidth + volumeTexture.Width + (int)font.MeasureString("00000").X, volumeTexture.Height);
            DrawSelectBehindBack = true;
            CaptionAlign = Align.Left;

            SelectColor = new Color(100, 100, 100, 100);

            // Shared bindings are added only when absent.
            if (!Inputs.ContainsEvent("Menu_Left_Down"))
            {
                Inputs.AddEvent("Menu_Left_Down", Keys.A, State.Down);
                Inputs.AddEvent("Menu_Left_Down", Keys.Left, State.Down);
                Inputs.AddEvent("Menu_Left_Down", Buttons.DPadLeft, State.Down, PlayerIndex.One);
            }

            if (!Inputs.ContainsEvent("Menu_Right_Down"))
            {
                Inputs.AddEvent("Menu_Right_Down", Keys.D, State.Down);
                Inputs.AddEvent("Menu_Right_Down", Keys.Right, State.Down);
                Inputs.AddEvent("Menu_Right_Down", Buttons.DPadRight, State.Down, PlayerIndex.One);
            }
        }

        public override void Update()
        {
            base.Update();

            if (Visible && !Locked && Selected)
            {
                // Each update with left held or the wheel reporting Down lowers Value by 0.01, and
                // right or wheel Up raises it, clamped to 0..1, so a full sweep takes about 100
                // held updates.
                if (Inputs.OnEvent("Menu_Left_Down") || MouseControl.GetState(MouseButton.Scroll) == State.Down)
                    Value = Math.Max(Value - 0.01f, 0);
                if (Inputs.OnEvent("Menu_Right_Down") || MouseControl.GetState(MouseButton.Scroll) == State.Up)
                    Value = Math.Min(Value + 0.01f, 1);


                // The hit area extends 2 pixels beyond each side of the texture; the clamp turns
                // presses in those margins into 0 or 1.
                if (Func.PointInRectangle(Inputs.Pointer, new Rectangle(ScreenX + TextAreaWidth - 2, ScreenY, VolumeTexture.Width + 4, VolumeTexture.Height)) && MouseDown)
                    Value = Func.Clamp((Inputs.Pointer.X - (ScreenX + TextAreaWidth)) / VolumeTexture.Width, 0f, 1f);
            }
        }

        public override void Draw(Screen screen)
        {
            if (Visible)
            {
                // The select texture goes either behind the back texture or on top of it, as set
                // by DrawSelectBehindBack, which the constructor turns on.
                if (DrawSelectBehindBack && Selected && SelectTexture != null)
                    screen.Draw(SelectTexture, Posi.OffsetRectangle(ScreenPositionSize, Borders), Func.MixColors(MP.Color, SelectColor));
                if (BackTexture != null)
                    screen.Draw(BackTexture, ScreenPositionSize, Func.MixColors(MP.Color, BackColor));

                screen.Draw(VolumeTexture, ScreenPosition + new Vector2(TextAreaWidth, 0), Func.MixColors(MP.Color, new Color(100, 100, 100, 100)));
                // The second draw crops the source to the filled fraction: a 200-pixel texture at
                // Value 0.35 shows its left 70 pixels.
                screen.Draw(VolumeTexture, ScreenPosition + new Vector2(TextAreaWidth, 0), new Rectangle(0, 0, (int)(VolumeTexture.Width * Value), VolumeTexture.Height), Func.MixColors(MP.Color, new Color(255, 255, 255, 255)));

                if (!DrawSelectBehindBack && Selected && SelectTexture != null)
                    screen.Draw(SelectTexture, Posi.OffsetRectangle(ScreenPositionSize, Borders), Func.MixColors(MP.Color, SelectColor));
                // Caption and percentage are both skipped without a caption or font; the
                // percentage truncates, so 0.999 shows 99.
                if (Caption != "" && Font != null)
                {
                    screen.DrawString(Font, Caption, Posi.Alignment(ScreenPosition, -Width, -Height, CaptionAlign), CaptionAlign, Func.MixColors(MP.Color, CaptionColor));
                    screen.DrawString(Font, ((int)(Value * 100)).ToString(), Posi.Alignment(ScreenPosition, -Width, -Height, Align.Right), Align.Right, Func.MixColors(MP.Color, CaptionColor));
                }
            }
        }
    }
}
