/*
 * Vertical scrollbar whose position is a fraction Value from 0 to 1. Owners convert it to and from
 * an integer scroll offset with IntValue and SetIntValue, and set BarLenght themselves. Pressing
 * inside it moves Value so the bar centres on the pointer, and Draw places a three-piece bar at
 * the matching offset.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace WELREVEL.Input
{
    class VerticalScrollbar : MenuControl
    {
        public float Value;
        public int Borders;
        public int BarMinLenght;
        public int BarLenght;

        public int BarAreaLenght { get { return Height; } }

        Texture2D BarTopTexture;
        Texture2D BarMiddleTexture;
        Texture2D BarBottomTexture;

        public VerticalScrollbar(int x, int y, int width, int height) : base("", null, null, null)
        {
            BackTexture = TM.G("Scroll_Back");
            BarTopTexture = TM.G("Scroll_Top");
            BarMiddleTexture = TM.G("Scroll_Middle");
            BarBottomTexture = TM.G("Scroll_Bottom");
            // BarMinLenght is the combined height of the three bar textures, so the stretched
            // middle piece never gets a negative height while BarLenght is at least this.
            BarMinLenght = BarTopTexture.Height + BarBottomTexture.Height + BarMiddleTexture.Height;

            Borders = -1;
            PositionSize = new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Rounds to the nearest integer: max 7 with Value 0.5 gives (int)(3.5 + 0.5) = 4.
        /// </summary>
        public int IntValue(int max)
        {
            return (int)(max * Value + 0.5f);
        }

        /// <summary>
        /// A max of zero or less, meaning nothing to scroll, sets Value to 0.
        /// </summary>
        public void SetIntValue(int value, int max)
        {
            if (max > 0)
                Value = (float)value / max;
            else
                Value = 0;
        }

        public override void Update()
        {
            if (Visible && !Locked)
            {
                // The centre of the bar follows the pointer: with Height 140, BarLenght 40 and the
                // pointer 70 below the top, Value is (70 - 20) / 100 = 0.5.
                if (Func.PointInRectangle(Inputs.Pointer, ScreenPositionSize) && Inputs.OnEvent("Pointer_Down"))
                    Value = Func.Clamp((Inputs.Pointer.Y - ScreenY - BarLenght / 2) / (float)(Height - BarLenght), 0f, 1f);
            }
        }

        public override void Draw(Screen screen)
        {
            if (Visible)
            {
                screen.Draw(Screen.Dot, ScreenPositionSize, Func.MixColors(MP.Color, new Color(100, 100, 100)));
                screen.Draw(BackTexture, Posi.OffsetRectangle(ScreenPositionSize, Borders), Func.MixColors(MP.Color, BackColor));
                // The top of the bar travels over Height - BarLenght pixels.
                DrawBar(screen, 0, IntValue(Height - BarLenght));
            }
        }

        /// <summary>
        /// Top cap, middle stretched to fill BarLenght, then bottom cap, stacked from offset y.
        /// </summary>
        void DrawBar(Screen screen, int x, int y)
        {
            screen.Draw(BarTopTexture, new Rectangle(ScreenX + x, ScreenY + y, Width, BarTopTexture.Height), Color.White);
            screen.Draw(BarMiddleTexture, new Rectangle(ScreenX + x, ScreenY + y + BarTopTexture.Height, Width, BarLenght - BarTopTexture.Height - BarBottomTexture.Height), Color.White);
            screen.Draw(BarBottomTexture, new Rectangle(ScreenX + x, ScreenY + y + BarTopTexture.Height + (BarLenght - BarTopTexture.Height - BarBottomTexture.Height), Width, BarBottomTexture.Height), Color.White);
        }
    }
}
