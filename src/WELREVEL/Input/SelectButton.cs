/*
 * Implements two toggle widgets that can form exclusive groups: SelectButton, a MenuButton that
 * draws a marker texture when on, and MenuCheckbox, a control with its box at the left and its
 * caption beside it. Each keeps its own Group list of the other members. AddToGroup links a
 * newcomer to the group owner and to every existing member in both directions, then numbers it. A
 * click turns a lone control on or off, or, in a group, turns the clicked member on and every
 * other member off. GetGroupIntValue and SetGroupIntValue read and write the chosen member by
 * number.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace WELREVEL.Input {
    class SelectButton : MenuButton {
        public bool Value;
        /// <summary>
        /// Number within a group: the owner keeps 0, and members get 1, 2 and so on in joining
        /// order when all of them join through the same owner.
        /// </summary>
        public int IntValue;
        public Texture2D SelectedTexture;
        public Color SelectedColor;
        private List<SelectButton> Group = new List<SelectButton>();
        /// <summary>
        /// SelectButton
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        /// <param name="selectedTexture">Selected Texture</param>
        /// <param name="align">Align</param>
        public SelectButton(string caption, SpriteFont font, int x, int y, Texture2D backTexture, Texture2D selectTexture, Texture2D selectedTexture, Align align)
            : base(caption, font, x, y, backTexture, selectTexture, align) {
            SelectedTexture = selectedTexture;
            SelectedColor = Color.White;
            // A semi-transparent black image drawn behind the back texture marks the keyboard
            // selection.
            SelectColor = new Color(0, 0, 0, 100);
            DrawSelectBehindBack = true;
            Value = false;
            IntValue = 0;
        }

        /// <summary>
        /// Add to Group
        /// </summary>
        /// <param name="sB">Select Button</param>
        public void AddToGroup(SelectButton sB) {
            // Links are made both ways. For example, if owner A already has B (number 1), adding C
            // gives C the number 2, C's group [A, B], B's group [A, C] and A's group [B, C].
            sB.Group.Add(this);
            sB.IntValue = Group.Count + 1;
            for (int i = 0; i < Group.Count; i++) {
                sB.Group.Add(Group[i]);
                Group[i].Group.Add(sB);
            }
            Group.Add(sB);
        }
        /// <summary>
        /// Get Group Int Value
        /// </summary>
        /// <returns>Integer Value</returns>
        public int GetGroupIntValue() {
            // Checks itself first, then each member in turn, and returns the first number found
            // on; returns -1 if no member is on.
            if (Value) { return IntValue; }
            for (int i = 0; i < Group.Count; i++) {
                if (Group[i].Value) { return Group[i].IntValue; }
            }
            return -1;
        }
        /// <summary>
        /// Set Group Int Value
        /// </summary>
        /// <param name="intValue">Integer Value</param>
        public void SetGroupIntValue(int intValue) {
            // Every member whose number equals intValue is turned on and all others off; a number
            // that no member has clears the whole group.
            Value = (intValue == IntValue);
            for (int i = 0; i < Group.Count; i++) {
                Group[i].Value = (intValue == Group[i].IntValue);
            }
        }
        /// <summary>
        /// SelectButton Perpetual Update
        /// </summary>
        public override void Update() {
            base.Update();
            // Hitted comes from base.Update in this same frame, so this runs only in frames where
            // the control was clicked, or confirmed with Tab_Click while selected.
            if (!Locked && Visible && Hitted) {
                if (Group.Count == 0) {
                    // Without a group the button flips like a checkbox; in a group a click can
                    // only turn it on, never off.
                    Value = Func.Switch(Value);
                }
                else {
                    Value = true;
                    for (int i = 0; i < Group.Count; i++) {
                        Group[i].Value = false;
                    }
                }
            }
        }
        /// <summary>
        /// Draw Select Button
        /// </summary>
        /// <param name="screen">WELREVEL.Graphics.Screen</param>
        public override void Draw(Screen screen) {
            // The draw order is select highlight, back, on-marker and front highlight, then the
            // caption at ScreenPosition rather than the aligned point used by the base Draw.
            if (Visible) {
                if (DrawSelectBehindBack && Selected) { if (SelectTexture != null) { screen.Draw(SelectTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectColor)); } }
                if (BackTexture != null) { screen.Draw(BackTexture, ScreenPositionSize, Func.MixColors(MP.Color, BackColor)); }
                if (Value) { if (SelectedTexture != null) { screen.Draw(SelectedTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectedColor)); } }
                if (!DrawSelectBehindBack && Selected) { if (SelectTexture != null) { screen.Draw(SelectTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectColor)); } }
                if (Caption != "") { if (Font != null) { screen.DrawString(Font, Caption, ScreenPosition, CaptionAlign, Func.MixColors(MP.Color, CaptionColor)); } }
            }
        }
    }
    class MenuCheckbox : MenuControl {
        public bool Value;
        public int IntValue;
        public Texture2D SelectedTexture;
        public Color SelectedColor;
        public int CheckWidth;
        private List<MenuCheckbox> Group = new List<MenuCheckbox>();
        /// <summary>
        /// MenuCheckbox
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        /// <param name="selectedTexture">Selected Texture</param>
        public MenuCheckbox(string caption, SpriteFont font, int x, int y, Texture2D backTexture, Texture2D selectTexture, Texture2D selectedTexture)
            : this(caption, font, x, y, backTexture, selectTexture, selectedTexture, Align.None) { }
        /// <summary>
        /// MenuCheckbox
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="font">SpriteFont</param>
        /// <param name="x">Position x</param>
        /// <param name="y">Position y</param>
        /// <param name="backTexture">Background Texture</param>
        /// <param name="selectTexture">Select Texture</param>
        /// <param name="selectedTexture">Selected Texture</param>
        /// <param name="align">Align</param>
        public MenuCheckbox(string caption, SpriteFont font, int x, int y, Texture2D backTexture, Texture2D selectTexture, Texture2D selectedTexture, Align align)
            : base(caption, font, backTexture, selectTexture) {
            // The width covers the box (the back texture's width), the measured caption and 6
            // pixels of gap; a 32-pixel box with a 100-pixel caption gives 138. Both font and
            // backTexture are dereferenced here.
            CheckWidth = backTexture.Width;
            int width = CheckWidth + (int)font.MeasureString(caption).X + 6;
            int height = backTexture.Height;
            PositionSize = Posi.Alignment(new Rectangle(x, y, width, height), align);
            SelectedTexture = selectedTexture;
            SelectedColor = Color.White;
            SelectColor = new Color(100, 100, 100, 100);
            DrawSelectBehindBack = true;
            Value = false;
            IntValue = 0;
            // Left and right stay locked so that Update can use them to toggle the box instead of
            // moving the selection.
            LockLeftRightTab = true;
        }
        /// <summary>
        /// Add to Group
        /// </summary>
        /// <param name="cb">Menu Checkbox</param>
        public void AddToGroup(MenuCheckbox cb) {
            cb.Group.Add(this);
            cb.IntValue = Group.Count + 1;
            for (int i = 0; i < Group.Count; i++) {
                cb.Group.Add(Group[i]);
                Group[i].Group.Add(cb);
            }
            Group.Add(cb);
        }
        /// <summary>
        /// Get Group Int Value
        /// </summary>
        /// <returns>Integer Value</returns>
        public int GetGroupIntValue() {
            if (Value) { return IntValue; }
            for (int i = 0; i < Group.Count; i++) {
                if (Group[i].Value) { return Group[i].IntValue; }
            }
            return -1;
        }
        /// <summary>
        /// Set Group Int Value
        /// </summary>
        /// <param name="intValue">Integer Value</param>
        public void SetGroupIntValue(int intValue) {
            Value = (intValue == IntValue);
            for (int i = 0; i < Group.Count; i++) {
                Group[i].Value = (intValue == Group[i].IntValue);
            }
        }
        /// <summary>
        /// MenuCheckbox Perpetual Update
        /// </summary>
        public override void Update() {
            base.Update();
            if (!Locked && Visible) {
                // While selected, Left or Right acts as a click, so the keyboard or gamepad can
                // toggle the box.
                if (LockLeftRightTab && Selected) {
                    if (Inputs.OnEvent("Menu_Left") || Inputs.OnEvent("Menu_Right")) {
                        MouseWasDown = true;
                    }
                }
                if (Hitted) {
                    if (Group.Count == 0) {
                        Value = Func.Switch(Value);
                    }
                    else {
                        Value = true;
                        for (int i = 0; i < Group.Count; i++) {
                            Group[i].Value = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draw Menu Checkbox
        /// </summary>
        /// <param name="screen">WELREVEL.Graphics.Screen</param>
        public override void Draw(Screen screen) {
            if (Visible) {
                if (DrawSelectBehindBack && Selected) { if (SelectTexture != null) { screen.Draw(SelectTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectColor)); } }
                // The box and on-marker fill only the CheckWidth-wide area at the left, while the
                // highlight spans the whole control, caption included.
                if (BackTexture != null) { screen.Draw(BackTexture, new Rectangle(ScreenX, ScreenY, CheckWidth, Height), Func.MixColors(MP.Color, BackColor)); }
                if (!DrawSelectBehindBack && Selected) { if (SelectTexture != null) { screen.Draw(SelectTexture, ScreenPositionSize, Func.MixColors(MP.Color, SelectColor)); } }
                // The caption starts 3 pixels right of the box, anchored at half the control
                // height with Align.Left.
                if (Caption != "") { if (Font != null) { screen.DrawString(Font, Caption, new Vector2(ScreenX + CheckWidth + 3, ScreenY + Height / 2), Align.Left, Func.MixColors(MP.Color, CaptionColor)); } }
                // The on-marker is drawn last, above the highlight and caption.
                if (Value) { if (SelectedTexture != null) { screen.Draw(SelectedTexture, new Rectangle(ScreenX, ScreenY, CheckWidth, Height), Func.MixColors(MP.Color, SelectedColor)); } }
            }
        }
    }
}
