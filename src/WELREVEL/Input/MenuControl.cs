/*
 * Provides the base menu widget. Each frame, Update clears and recomputes the pointer flags from
 * the shared Inputs state, and Draw layers the select, back and caption images, tinted with the
 * owning page's colour. Position is relative to the owning MenuPage, whose Position is added for
 * hit tests and drawing, so MP must be set (MenuPage.Add does this) before Update or Draw.
 * UpdateTip counts hover frames for tooltips. HideControl draws nothing but still takes part in
 * hit testing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace WELREVEL.Input {
    class MenuControl {
        public float TipTimer;
        public string TipText;
        public bool Locked;
        public bool Visible;
        public bool MouseHover;
        public bool MouseDown;
        public bool MouseWasDown;
        public bool MouseWasUp;
        public bool Selected;
        public string Caption;
        public SpriteFont Font;
        public Align CaptionAlign;
        public Rectangle PositionSize;
        public MenuPage MP;
        public Texture2D BackTexture;
        public Texture2D SelectTexture;
        public Color BackColor;
        public Color SelectColor;
        public Color CaptionColor;
        /// <summary>
        /// Control indexes used by MenuPage only when both tab locks are set; -1 means step to the
        /// previous or next control instead.
        /// </summary>
        public int LeftTab = -1;
        public int RightTab = -1;
        public int UpTab = -1;
        public int DownTab = -1;
        public bool LockUpDownTab;
        public bool LockLeftRightTab;
        public bool LockAllTabs {
            set { LockLeftRightTab = LockUpDownTab = value; }
        }
        public bool DrawSelectBehindBack;
        /// <summary>
        /// Reports the click flag set in Update from the Pointer_WasDown event, or by Tab_Click
        /// while selected.
        /// </summary>
        public bool Hitted {
            get { return MouseWasDown; }
        }
        public Vector2 ScreenPosition {
            // Adds the page offset, so it throws while MP is null.
            get { return (MP.Position + Position); }
        }
        public Rectangle ScreenPositionSize {
            get { return Func.AddVectorToRectangle(MP.Position, PositionSize); }
        }
        public Vector2 Position {
            get {
                return new Vector2(PositionSize.X, PositionSize.Y);
            }
            set {
                PositionSize.X = (int)value.X;
                PositionSize.Y = (int)value.Y;
            }
        }
        public int X {
            get { return PositionSize.X; }
            set { PositionSize.X = value; }
        }
        public int Y {
            get { return PositionSize.Y; }
            set { PositionSize.Y = value; }
        }
        public int Width {
            get { return PositionSize.Width; }
            set { PositionSize.Width = value; }
        }
        public int Height {
            get { return PositionSize.Height; }
            set { PositionSize.Height = value; }
        }
        public int ScreenX {
            get { return ScreenPositionSize.X; }
        }
        public int ScreenY {
            get { return ScreenPositionSize.Y; }
        }

        public MenuControl() { }
        /// <summary>
        /// MenuControl
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        public MenuControl(string caption, SpriteFont font, Texture2D backTexture, Texture2D selectTexture) {
            Caption = caption;
            Font = font;
            CaptionAlign = Align.Center;
            Visible = true;
            Locked = MouseHover = MouseDown = MouseWasDown = MouseWasUp = Selected = false;
            BackColor = SelectColor = Color.White;
            CaptionColor = Color.Black;
            BackTexture = backTexture;
            SelectTexture = selectTexture;
            LockLeftRightTab = true;
            LockUpDownTab = false;
            DrawSelectBehindBack = false;
        }
        /// <summary>
        /// Update Tip Timer
        /// </summary>
        public void UpdateTip() {
            // Counts calls, not seconds, since it adds one per frame; any frame without hover
            // resets it, so a tooltip needs continuous hover.
            if (MouseHover) { TipTimer++; }
            else { TipTimer = 0f; }
        }
        /// <summary>
        /// MenuControl Perpetual Update
        /// </summary>
        public virtual void Update() {
            // All four flags are cleared first, so a hidden or locked control reports no input
            // this frame.
            MouseHover = false;
            MouseDown = false;
            MouseWasUp = false;
            MouseWasDown = false;
            if (Visible && !Locked) {
                if (Func.PointInRectangle(Inputs.Pointer, ScreenPositionSize)) {
                    // Hover needs the pointer to move or Inputs.MenuControlMouse to be set, so a
                    // resting pointer does not keep taking the selection that MenuPage gives to
                    // hovered controls.
                    if (MouseControl.MouseMoving() || Inputs.MenuControlMouse) {
                        MouseHover = true;
                    }
                }
                if (Func.PointInRectangle(Inputs.Pointer, ScreenPositionSize)) {
                    MouseDown = Inputs.OnEvent("Pointer_Down");
                    MouseWasUp = Inputs.OnEvent("Pointer_WasUp");
                    MouseWasDown = Inputs.OnEvent("Pointer_WasDown");
                }
                // Lets the keyboard or gamepad confirm the selected control as if it had been
                // clicked.
                if (Selected && Inputs.OnEvent("Tab_Click")) { MouseWasDown = true; }
            }
        }
        /// <summary>
        /// Draw MenuControl
        /// </summary>
        /// <param name="screen">WELREVEL.Graphics.Sceen</param>
        public virtual void Draw(Screen screen) {
            if (Visible) {
                // The select image goes behind the back image when DrawSelectBehindBack is set and
                // on top otherwise; every tint is mixed with MP.Color.
                if (DrawSelectBehindBack && Selected) { if (SelectTexture != null) { screen.Draw(SelectTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectColor)); } }
                if (BackTexture != null) { screen.Draw(BackTexture, ScreenPositionSize, Func.MixColors(MP.Color, BackColor)); }
                if (!DrawSelectBehindBack && Selected) { if (SelectTexture != null) { screen.Draw(SelectTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectColor)); } }
                if (Caption != "") { if (Font != null) { screen.DrawString(Font, Caption, Posi.Alignment(ScreenPosition, -Width, -Height, CaptionAlign), CaptionAlign, Func.MixColors(MP.Color, CaptionColor)); } }
            }
        }
    }
    class HideControl : MenuControl {
        /// <summary>
        /// Sets no textures, font or colours, so only the rectangle matters.
        /// </summary>
        public HideControl(int x, int y, int w, int h) {
            Visible = true;
            PositionSize = new Rectangle(x, y, w, h);
        }
        public override void Draw(Screen screen) { }
    }
}
