/*
 * An on-screen keyboard that builds up the public Text string and sets Ready when the user accepts
 * the input. While Show is true, Update takes arrow keys or D-pad moves over a grid of button
 * slots, Space or the A button to press the selected button, and mouse clicks on the button
 * rectangles. While Show is false, it takes letters, digits and symbols straight from the physical
 * keyboard. Slots 0–29 are three rows of ten characters, 31 is space, 32 is Capital, 33 is
 * Special, 34 is Back, 35 is Clear and 36 is Ready. Draw shows the same grid, using the same
 * rectangle formula as UpdateButton, so that clicks land on the buttons that are drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace WELREVEL.Input
{
    /// <summary>
    /// Skapa ett gammaldags tangentbord med mus.
    /// </summary>
    class ScreenKeyboard
    {
        /// <summary>
        /// Layout in pixels: each button unit is 30x30 with a 5 px gap between units. The whole
        /// grid is offset 10 px right and down from the panel corner.
        /// </summary>
        private const int ButtonW = 30;
        private const int ButtonH = 30;
        private const int Spacing = 5;
        private const int BorderWidth = 2;
        private const int ButtonX = 10;
        private const int ButtonY = 10;
        /// <summary>
        /// Vart tangentbordet skall placeras
        /// </summary>
        public Rectangle PositionSize;
        /// <summary>
        /// Tangentbordets position
        /// </summary>
        public Vector2 Position { get { return new Vector2(PositionSize.X, PositionSize.Y); } }
        /// <summary>
        /// Texten som skrivits med tangentbordet
        /// </summary>
        public string Text = "";
        /// <summary>
        /// Dot-grafik
        /// </summary>
        public Texture2D Dot;
        /// <summary>
        /// Om tangentbordet har accepterat texten
        /// </summary>
        public bool Ready;
        /// <summary>
        /// Shift and Special choose the character table that is typed and drawn. Each place that
        /// sets one clears the other. In the lookups, Shift is tested before Special.
        /// </summary>
        public bool Shift;
        public bool Special;
        /// <summary>
        /// Teckensnitt
        /// </summary>
        public SpriteFont Font;
        /// <summary>
        /// Stort bokstäver (skift)
        /// </summary>
        private char[] BigChars = new char[]{'Q','W','E','R','T','Y','U','I','O','P','A','S','D','F','G',
                                             'H','J','K','L','*','Z','X','C','V','B','N','M',';',':','_'};
        /// <summary>
        /// Små bokstäver
        /// </summary>
        private char[] SmallChars = new char[]{ 'q','w','e','r','t','y','u','i','o','p','a','s','d','f','g',
                                                'h','j','k','l','\'','z','x','c','v','b','n','m',',','.','-'};
        /// <summary>
        /// Special tecken
        /// </summary>
        private char[] Specials = new char[]{'1','2','3','4','5','6','7','8','9','0','!','?','#','%','&',
                                             '/','$','Å','Ö','Ä','+','=','@','(',')','<','>','å','ö','ä'};
        /// <summary>
        /// Om tangentbordet skall synas
        /// </summary>
        public bool Show;
        /// <summary>
        /// Tangentbordets bakgrundsfärg
        /// </summary>
        public Color BackColor;
        /// <summary>
        /// Tangentbordets kantfärg
        /// </summary>
        public Color BorderColor;
        /// <summary>
        /// Texten färg
        /// </summary>
        public Color FontColor;
        /// <summary>
        /// Markeringsfärgen (styrd med piltangenter)
        /// </summary>
        public Color SelectionColor;
        /// <summary>
        /// Skiftbakgrundsfärgen
        /// </summary>
        public Color ShiftColor;
        /// <summary>
        /// Vad som är markerat
        /// </summary>
        private int Selection;
        /// <summary>
        /// Den högsta textlängd som tillåts
        /// </summary>
        public const int Limit = 20;

        /// <summary>
        /// Skapa ett tangentbord
        /// </summary>
        /// <param name="font">Teckensnitt som skall användas</param>
        public ScreenKeyboard(int x, int y, Texture2D dot, SpriteFont font)
        {
            // The grid is 12 units wide and 4 high. Width is 35*10+85 = 435 and height is 35*3+50
            // = 155. The last column ends at 10+11*35+30 = 425 and the last row at 10+3*35+30 =
            // 145, which leaves a 10 px margin on the right and at the bottom.
            PositionSize = new Rectangle(x, y, (ButtonW + Spacing) * 10 + 85, (ButtonH + Spacing) * 3 + 50); // tom plats som behövs: 85 x och 50 y
            Dot = dot;
            Ready = false;
            Shift = false;
            Special = false;
            Font = font;
            BackColor = Color.White;
            BorderColor = Color.Black;
            FontColor = Color.Black;
            SelectionColor = Color.LightGray;
            ShiftColor = Color.Gray;
        }
        /// <summary>
        /// Uppdatera tangentbordet
        /// </summary>
        public void Update()
        {
            // Cleared at the start of every call, so Ready is true only after the Update in which
            // the input was accepted.
            Ready = false;
            if (Show)
            {
                // Left moves one slot within each character row. From the first key of a row it
                // moves to the right-hand column: 10 goes to Back (34) and 20 goes to Clear (35).
                // Slot 0 and Capital (32) stay put. On the bottom row the order is Ready 36 →
                // Special 33 → space 31 → Capital 32.
                if (KeyboardControl.GetState(Keys.Left) == State.WasDown || GamePadControl.GetState(Buttons.DPadLeft, PlayerIndex.One) == State.WasDown)
                {
                    if ((Selection >= 1 && Selection <= 9) || (Selection >= 11 && Selection <= 19) || (Selection >= 21 && Selection <= 29)) Selection--;
                    else if (Selection == 34) Selection = 9;
                    else if (Selection == 35) Selection = 19;
                    else if (Selection == 10) Selection = 34;
                    else if (Selection == 20) Selection = 35;
                    else if (Selection == 31) Selection = 32;
                    else if (Selection == 33) Selection = 31;
                    else if (Selection == 36) Selection = 33;
                }
                else if (KeyboardControl.GetState(Keys.Right) == State.WasDown || GamePadControl.GetState(Buttons.DPadRight, PlayerIndex.One) == State.WasDown)
                {
                    // Right mirrors Left. The end of a row moves to the right-hand column (9→34,
                    // 19→35, 29 and 33→36). Back and Clear wrap to the start of the next row
                    // (34→10, 35→20). Ready (36) does not move.
                    if ((Selection >= 0 && Selection < 9) || (Selection >= 10 && Selection < 19) || (Selection >= 20 && Selection < 29)) Selection++;
                    else if (Selection == 9) Selection = 34;
                    else if (Selection == 19) Selection = 35;
                    else if (Selection == 29 || Selection == 33) Selection = 36;
                    else if (Selection == 34) Selection = 10;
                    else if (Selection == 35) Selection = 20;
                    else if (Selection == 32) Selection = 31;
                    else if (Selection == 31) Selection = 33;
                }
                else if (KeyboardControl.GetState(Keys.Up) == State.WasDown || GamePadControl.GetState(Buttons.DPadUp, PlayerIndex.One) == State.WasDown)
                {
                    // Up moves one row within the character rows, and up the right column
                    // (36→35→34). Each bottom-row button goes to a key above it: Capital→20,
                    // space→22, Special→28. Row 0 and Back stay put.
                    if ((Selection >= 10 && Selection <= 19) || (Selection >= 20 && Selection <= 29)) Selection -= 10;
                    else if (Selection == 35 || Selection == 36) Selection--;
                    else if (Selection == 32) Selection = 20;
                    else if (Selection == 31) Selection = 22;
                    else if (Selection == 33) Selection = 28;
                }
                else if (KeyboardControl.GetState(Keys.Down) == State.WasDown || GamePadControl.GetState(Buttons.DPadDown, PlayerIndex.One) == State.WasDown)
                {
                    // Down moves one row within the character rows and down the right column. Row
                    // 2 falls onto the bottom button below each key: 20–21 to Capital, 22–27 to
                    // space, 28–29 to Special. Ready and the bottom row stay put.
                    if ((Selection >= 10 && Selection <= 19) || (Selection >= 0 && Selection <= 9)) Selection += 10;
                    else if (Selection == 34 || Selection == 35) Selection++;
                    else if (Selection == 20 || Selection == 21) Selection = 32;
                    else if (Selection == 22 || Selection == 23 || Selection == 24 || Selection == 25 || Selection == 26 || Selection == 27) Selection = 31;
                    else if (Selection == 28 || Selection == 29) Selection = 33;
                }
                // Activates the selected slot. For example, with Selection 0 and Shift on this
                // appends 'Q'; with Special on it appends '1'. Back is ignored when Text is empty,
                // because Substring(0, -1) would throw.
                if (KeyboardControl.GetState(Keys.Space) == State.WasDown || GamePadControl.GetState(Buttons.A, PlayerIndex.One) == State.WasDown)
                {
                    if (Selection >= 0 && Selection <= 29) Text += (Shift ? BigChars[Selection] : Special ? Specials[Selection] : SmallChars[Selection]).ToString();
                    else if (Selection == 32) { Func.Switch(ref Shift); Special = false; }
                    else if (Selection == 33) { Func.Switch(ref Special); Shift = false; }
                    else if (Selection == 31) Text += " ";
                    else if (Selection == 35) Text = "";
                    else if (Selection == 34 && Text.Length > 0) Text = Text.Substring(0, Text.Length - 1);
                    else if (Selection == 36) Ready = true;
                }
                // The gamepad Back button deletes one character, whatever is selected, only when
                // Text is not empty.
                if (GamePadControl.GetState(Buttons.Back, PlayerIndex.One) == State.WasDown && Text.Length > 0) Text = Text.Substring(0, Text.Length - 1);
                // Kolla för input:
                for (int i = 0; i < 10; i++) if (UpdateButton(new Vector2(i, 0), 1, 1)) { Text += (Shift ? BigChars[i] : Special ? Specials[i] : SmallChars[i]).ToString(); Selection = i; }
                // Mouse input: each slot's rectangle is checked for a click. A click types that
                // key and moves Selection to it, so arrow or D-pad moves carry on from the clicked
                // button.
                for (int i = 10; i < 20; i++) if (UpdateButton(new Vector2(i - 10, 1), 1, 1)) { Text += (Shift ? BigChars[i] : Special ? Specials[i] : SmallChars[i]).ToString(); Selection = i; }
                for (int i = 20; i < 30; i++) if (UpdateButton(new Vector2(i - 20, 2), 1, 1)) { Text += (Shift ? BigChars[i] : Special ? Specials[i] : SmallChars[i]).ToString(); Selection = i; }
                // Bottom row, in grid units: Capital spans columns 0–1, space 2–7 and Special 8–9.
                // The right-hand column (10–11) holds Back, Clear and a two-row Ready.
                if (UpdateButton(new Vector2(0, 3), 2, 1)) { Func.Switch(ref Shift); Special = false; Selection = 32; }
                if (UpdateButton(new Vector2((2), 3), 6, 1)) { Text += " "; Selection = 31; }
                if (UpdateButton(new Vector2(8, 3), 2, 1)) { Func.Switch(ref Special); Shift = false; Selection = 33; }
                if (UpdateButton(new Vector2(10, 0), 2, 1) && Text.Length > 0) { Text = Text.Substring(0, Text.Length - 1); Selection = 34; }
                if (UpdateButton(new Vector2(10, 1), 2, 1)) { Text = ""; Selection = 35; }
                // Ready is two units tall, so it covers grid rows 2 and 3.
                if (UpdateButton(new Vector2(10, 2), 2, 2)) { Ready = true; Selection = 36; }
            }
            else
            {
                // Hidden mode: ShiftDown uses State.Down, meaning Shift is held. Every other key
                // below uses WasDown. More than one key can append in the same Update, in the
                // order they are listed.
                bool ShiftDown = KeyboardControl.GetState(Keys.LeftShift) == State.Down || KeyboardControl.GetState(Keys.RightShift) == State.Down;
                if (KeyboardControl.GetState(Keys.Q) == State.WasDown) Text += ShiftDown ? "Q" : "q";
                if (KeyboardControl.GetState(Keys.W) == State.WasDown) Text += ShiftDown ? "W" : "w";
                if (KeyboardControl.GetState(Keys.E) == State.WasDown) Text += ShiftDown ? "E" : "e";
                if (KeyboardControl.GetState(Keys.R) == State.WasDown) Text += ShiftDown ? "R" : "r";
                if (KeyboardControl.GetState(Keys.T) == State.WasDown) Text += ShiftDown ? "T" : "t";
                if (KeyboardControl.GetState(Keys.Y) == State.WasDown) Text += ShiftDown ? "Y" : "y";
                if (KeyboardControl.GetState(Keys.U) == State.WasDown) Text += ShiftDown ? "U" : "u";
                if (KeyboardControl.GetState(Keys.I) == State.WasDown) Text += ShiftDown ? "I" : "i";
                if (KeyboardControl.GetState(Keys.O) == State.WasDown) Text += ShiftDown ? "O" : "o";
                if (KeyboardControl.GetState(Keys.P) == State.WasDown) Text += ShiftDown ? "P" : "p";
                if (KeyboardControl.GetState(Keys.A) == State.WasDown) Text += ShiftDown ? "A" : "a";
                if (KeyboardControl.GetState(Keys.S) == State.WasDown) Text += ShiftDown ? "S" : "s";
                if (KeyboardControl.GetState(Keys.D) == State.WasDown) Text += ShiftDown ? "D" : "d";
                if (KeyboardControl.GetState(Keys.F) == State.WasDown) Text += ShiftDown ? "F" : "f";
                if (KeyboardControl.GetState(Keys.G) == State.WasDown) Text += ShiftDown ? "G" : "g";
                if (KeyboardControl.GetState(Keys.H) == State.WasDown) Text += ShiftDown ? "H" : "h";
                if (KeyboardControl.GetState(Keys.J) == State.WasDown) Text += ShiftDown ? "J" : "j";
                if (KeyboardControl.GetState(Keys.K) == State.WasDown) Text += ShiftDown ? "K" : "k";
                if (KeyboardControl.GetState(Keys.L) == State.WasDown) Text += ShiftDown ? "L" : "l";
                if (KeyboardControl.GetState(Keys.Z) == State.WasDown) Text += ShiftDown ? "Z" : "z";
                if (KeyboardControl.GetState(Keys.X) == State.WasDown) Text += ShiftDown ? "X" : "x";
                if (KeyboardControl.GetState(Keys.C) == State.WasDown) Text += ShiftDown ? "C" : "c";
                if (KeyboardControl.GetState(Keys.V) == State.WasDown) Text += ShiftDown ? "V" : "v";
                if (KeyboardControl.GetState(Keys.B) == State.WasDown) Text += ShiftDown ? "B" : "b";
                if (KeyboardControl.GetState(Keys.N) == State.WasDown) Text += ShiftDown ? "N" : "n";
                if (KeyboardControl.GetState(Keys.M) == State.WasDown) Text += ShiftDown ? "M" : "m";
                if (KeyboardControl.GetState(Keys.Space) == State.WasDown) Text += " ";
                // The length check keeps Substring from getting a negative length when Text is
                // empty.
                if (KeyboardControl.GetState(Keys.Back) == State.WasDown && Text.Length > 0) Text = Text.Substring(0, Text.Length - 1);
                if (KeyboardControl.GetState(Keys.D1) == State.WasDown) Text += ShiftDown ? "!" : "1";
                if (KeyboardControl.GetState(Keys.D2) == State.WasDown) Text += ShiftDown ? "\"" : "2";
                if (KeyboardControl.GetState(Keys.D3) == State.WasDown) Text += ShiftDown ? "#" : "3";
                if (KeyboardControl.GetState(Keys.D4) == State.WasDown) Text += ShiftDown ? "¤" : "4";
                if (KeyboardControl.GetState(Keys.D5) == State.WasDown) Text += ShiftDown ? "%" : "5";
                if (KeyboardControl.GetState(Keys.D6) == State.WasDown) Text += ShiftDown ? "&" : "6";
                if (KeyboardControl.GetState(Keys.D7) == State.WasDown) Text += ShiftDown ? "/" : "7";
                if (KeyboardControl.GetState(Keys.D8) == State.WasDown) Text += ShiftDown ? "(" : "8";
                if (KeyboardControl.GetState(Keys.D9) == State.WasDown) Text += ShiftDown ? ")" : "9";
                if (KeyboardControl.GetState(Keys.D0) == State.WasDown) Text += ShiftDown ? "=" : "0";
                // Numpad digits and operators ignore Shift.
                if (KeyboardControl.GetState(Keys.NumPad1) == State.WasDown) Text += "1";
                if (KeyboardControl.GetState(Keys.NumPad2) == State.WasDown) Text += "2";
                if (KeyboardControl.GetState(Keys.NumPad3) == State.WasDown) Text += "3";
                if (KeyboardControl.GetState(Keys.NumPad4) == State.WasDown) Text += "4";
                if (KeyboardControl.GetState(Keys.NumPad5) == State.WasDown) Text += "5";
                if (KeyboardControl.GetState(Keys.NumPad6) == State.WasDown) Text += "6";
                if (KeyboardControl.GetState(Keys.NumPad7) == State.WasDown) Text += "7";
                if (KeyboardControl.GetState(Keys.NumPad8) == State.WasDown) Text += "8";
                if (KeyboardControl.GetState(Keys.NumPad9) == State.WasDown) Text += "9";
                if (KeyboardControl.GetState(Keys.NumPad0) == State.WasDown) Text += "0";
                if (KeyboardControl.GetState(Keys.Add) == State.WasDown) Text += "+";
                if (KeyboardControl.GetState(Keys.Subtract) == State.WasDown) Text += "-";
                if (KeyboardControl.GetState(Keys.Divide) == State.WasDown) Text += "/";
                if (KeyboardControl.GetState(Keys.Multiply) == State.WasDown) Text += "*";
                // Each punctuation key maps to a fixed pair of characters. The second character in
                // each pair is used when Shift is held.
                if (KeyboardControl.GetState(Keys.OemComma) == State.WasDown) Text += ShiftDown ? ";" : ",";
                if (KeyboardControl.GetState(Keys.OemMinus) == State.WasDown) Text += ShiftDown ? "_" : "-";
                if (KeyboardControl.GetState(Keys.OemPeriod) == State.WasDown) Text += ShiftDown ? ":" : ".";
                if (KeyboardControl.GetState(Keys.OemPlus) == State.WasDown) Text += ShiftDown ? "?" : "+";
                if (KeyboardControl.GetState(Keys.OemQuestion) == State.WasDown) Text += ShiftDown ? "*" : "'";
                if (KeyboardControl.GetState(Keys.OemSemicolon) == State.WasDown) Text += ShiftDown ? "^" : "¨";
                if (KeyboardControl.GetState(Keys.OemTilde) == State.WasDown) Text += ShiftDown ? "Ö" : "ö";
                if (KeyboardControl.GetState(Keys.OemQuotes) == State.WasDown) Text += ShiftDown ? "Ä" : "ä";
                if (KeyboardControl.GetState(Keys.OemPipe) == State.WasDown) Text += ShiftDown ? "½" : "§";
                if (KeyboardControl.GetState(Keys.OemOpenBrackets) == State.WasDown) Text += ShiftDown ? "`" : "´";
                if (KeyboardControl.GetState(Keys.OemCloseBrackets) == State.WasDown) Text += ShiftDown ? "Å" : "å";
                if (KeyboardControl.GetState(Keys.OemBackslash) == State.WasDown) Text += ShiftDown ? ">" : "<";
                if (KeyboardControl.GetState(Keys.Decimal) == State.WasDown) Text += ",";
            }
            // The "Start" event accepts the text whether or not the keyboard is shown.
            if (Inputs.OnEvent("Start")) Ready = true;
            // The limit is applied after all input for this call, so extra characters are dropped
            // rather than refused. For example, 21 characters become the first 20.
            if (Text.Length > Limit) Text = Text.Substring(0, Limit);
        }
        /// <summary>
        /// Rita tangentbordet
        /// </summary>
        public void Draw(Screen screen)
        {   
            // Nothing is drawn when hidden, even though Update still collects typing from the
            // physical keyboard in that state.
            if (Show)
            {
                // Bakgrund
                screen.Draw(Dot, PositionSize, BorderColor);
                // The panel is drawn as a full rectangle in BorderColor with a rectangle inset by
                // BorderWidth in BackColor on top. For 435x155 the inner fill is 431x151, which
                // leaves a 2 px frame.
                screen.Draw(Dot, new Rectangle(PositionSize.X + BorderWidth, PositionSize.Y + BorderWidth, PositionSize.Width - BorderWidth * 2, PositionSize.Height - BorderWidth * 2), BackColor);
                // Knappar
                for (int i = 0; i < 10; i++) DrawButton(screen, new Vector2(i, 0), (Shift ? BigChars[i] : Special ? Specials[i] : SmallChars[i]).ToString(), i);
                // Labels use the same Shift-then-Special table choice as Update, so each key shows
                // the character it will type.
                for (int i = 10; i < 20; i++) DrawButton(screen, new Vector2(i - 10, 1), (Shift ? BigChars[i] : Special ? Specials[i] : SmallChars[i]).ToString(), i);
                for (int i = 20; i < 30; i++) DrawButton(screen, new Vector2(i - 20, 2), (Shift ? BigChars[i] : Special ? Specials[i] : SmallChars[i]).ToString(), i);
                // Förändrings knapparna 
                DrawButton(screen, new Vector2(0, 3), 2, 1, "Capital", 32, Shift);
                // Space has a blank label and passes false, so only Capital and Special can show
                // ShiftColor while active.
                DrawButton(screen, new Vector2(2, 3), 6, 1, " ", 31, false);
                DrawButton(screen, new Vector2(8, 3), 2, 1, "Special", 33, Special);
                // Köra, radera och radera hela texten
                DrawButton(screen, new Vector2(10, 0), 2, 1, "Back", 34, false);
                // Slot numbers passed here must match the Selection values used in Update, or the
                // highlight will land on the wrong button.
                DrawButton(screen, new Vector2(10, 1), 2, 1, "Clear", 35, false);
                // Ready is two rows tall, matching its hit rectangle in Update.
                DrawButton(screen, new Vector2(10, 2), 2, 2, "Ready", 36, false);
            }
        }
        /// <summary>
        /// Updatera en knapp och kolla efter om den anslagits
        /// </summary>
        private bool UpdateButton(Vector2 position, int width, int height)
        {
            // Converts grid units to pixels. For (10,2), width 2, height 2 with the panel at
            // (0,0): X = 10*35+10 = 360, Y = 2*35+10 = 80, and size = 30*2+5 = 65 square. A hit
            // needs the mouse point inside this rectangle and Mouse1 in WasDown.
            Rectangle RectButton = new Rectangle((int)(position.X * (ButtonW + Spacing) + Position.X) + ButtonX, (int)(position.Y * (ButtonH + Spacing) + Position.Y) + ButtonY, (ButtonW * width) + (Spacing * (width - 1)), (ButtonH * height) + (Spacing * (height - 1)));
            if (Func.PointInRectangle(MouseControl.MouseV(), RectButton) && MouseControl.GetState(MouseButton.Mouse1) == State.WasDown) return true;
            return false;
        }
        /// <summary>
        /// Rita en knapp i 1x1 størlek
        /// </summary>
        private void DrawButton(Screen screen, Vector2 position, string text, int num)
        {
            // A one-unit button with no ShiftColor state, used for the thirty character keys.
            DrawButton(screen, position, 1, 1, text, num, false);
        }
        /// <summary>
        /// Rita en knapp med valfri størlek
        /// </summary>
        /// <param name="width">bredd (antal knappors bredd)</param>
        /// <param name="height">höjd (antal knapors höjd)</param>
        private void DrawButton(Screen screen, Vector2 position, int width, int height, string text, int num, bool shift)
        {
            // This formula must stay the same as the one in UpdateButton, so that drawn buttons
            // and clickable areas line up.
            Rectangle RectButton = new Rectangle((int)(position.X * (ButtonW + Spacing) + Position.X) + ButtonX, (int)(position.Y * (ButtonH + Spacing) + Position.Y) + ButtonY, (ButtonW * width) + (Spacing * (width - 1)), (ButtonH * height) + (Spacing * (height - 1)));
            screen.Draw(Dot, RectButton, BorderColor);
            // Fill priority: the selected button shows SelectionColor even when its shift state is
            // on, then ShiftColor, then BackColor.
            screen.Draw(Dot, new Rectangle(RectButton.X + BorderWidth, RectButton.Y + BorderWidth, RectButton.Width - BorderWidth * 2, RectButton.Height - BorderWidth * 2), num == Selection ? SelectionColor : shift ? ShiftColor : BackColor);
            // Centers the label by taking the button's midpoint and subtracting half of the
            // measured text size.
            screen.DrawString(Font, text, new Vector2(RectButton.X + RectButton.Width / 2, RectButton.Y + RectButton.Height / 2) - Font.MeasureString(text) / 2, FontColor);
        }
    }
}
