/*
 * Manages one menu screen: a name-keyed set of controls, a selection index moved by tab, arrow and
 * pointer input, optional backgrounds and an image group, and a black overlay that fades between
 * pages. Update(ref page) is the per-frame entry point; it runs the input Update only while Fade
 * is above 0.7, and writes the requested page number back once a fade-out reaches zero. The
 * selection is stored as a position in the order in which the dictionary enumerates its keys, and
 * the key array is rebuilt whenever it is needed. The constructor registers default events in the
 * shared Inputs table only when they are absent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WELREVEL.Input {
    class MenuPage {
        public List<Texture2D> Backgrounds = new List<Texture2D>();
        public Dictionary<string, MenuControl> MenuControls = new Dictionary<string, MenuControl>();
        public MenuButton BackButton;
        /// <summary>
        /// Position in the dictionary's key order; -1 means nothing is selected, as set when the
        /// pointer leaves the selected control in mouse mode.
        /// </summary>
        public int SelectedIndex;
        public Color Color;
        public Vector2 Position;
        public float FadeInSpeed;
        public float FadeOutSpeed;
        /// <summary>
        /// 0 means fully covered by the black overlay, 1 means fully shown.
        /// </summary>
        public float Fade;
        private bool FadeIn;
        private bool FadeOut;
        /// <summary>
        /// Page number handed back through Update(ref page) once the fade-out finishes.
        /// </summary>
        private byte NextPage;
        public WELREVEL.Graphics.ImageGroup ImageGroup;

        public bool Back {
            get {
                // Hitted reflects the flag from the back button's last Update; the Menu_Back event
                // alone also counts as going back.
                if (BackButton != null) { BackButton.MP = this;
                    if (BackButton.Hitted) { return true; }
                }
                return Inputs.OnEvent("Menu_Back");
            }
        }
        public MenuControl GetSelectedControl {
            get {
                // Returns null for -1 or for an index past the end; the key array is rebuilt on
                // every call.
                if (SelectedIndex > -1 && SelectedIndex < MenuControls.Count) {
                    string[] keyName = new string[MenuControls.Count];
                    MenuControls.Keys.CopyTo(keyName, 0);
                    return MenuControls[keyName[SelectedIndex]];
                }
                return null;
            }
        }

        public MenuPage() {
            Position = Vector2.Zero;
            Color = Color.White;
            BackButton = null;
            Fade = 0f;
            FadeInSpeed = 0.1f;
            FadeOutSpeed = 0.1f;
            FadeIn = true;
            FadeOut = false;

            // Each event is added only if missing, so building many pages does not duplicate
            // bindings, and a game can define its own bindings beforehand.
            if (!Inputs.ContainsEvent("Pointer_Down")) {
                Inputs.AddEvent("Pointer_Down", MouseButton.Mouse1, State.Down);
            }
            if (!Inputs.ContainsEvent("Pointer_WasUp")) {
                Inputs.AddEvent("Pointer_WasUp", MouseButton.Mouse1, State.WasUp);
            }
            if (!Inputs.ContainsEvent("Pointer_WasDown")) {
                Inputs.AddEvent("Pointer_WasDown", MouseButton.Mouse1, State.WasDown);
            }
            if (!Inputs.ContainsEvent("Tab_Click")) {
                Inputs.AddEvent("Tab_Click", Keys.Enter, State.WasUp);
                Inputs.AddEvent("Tab_Click", Buttons.A, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Tab_Next")) {
                // Tab_Next binds the shift keys in the Up state and Tab_Prev binds them in the
                // Down state, each chained with Tab through AddAndEvent; the shift state is what
                // separates the two events.
                Inputs.AddEvent("Tab_Next", Keys.LeftShift, State.Up);
                Inputs.AddAndEvent("Tab_Next", Keys.RightShift, State.Up);
                Inputs.AddAndEvent("Tab_Next", Keys.Tab, State.WasUp);
                Inputs.AddEvent("Tab_Next", Buttons.RightShoulder, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Tab_Prev")) {
                Inputs.AddEvent("Tab_Prev", Keys.LeftShift, State.Down);
                Inputs.AddAndEvent("Tab_Prev", Keys.Tab, State.WasUp);
                Inputs.AddEvent("Tab_Prev", Keys.RightShift, State.Down);
                Inputs.AddAndEvent("Tab_Prev", Keys.Tab, State.WasUp);
                Inputs.AddEvent("Tab_Prev", Buttons.LeftShoulder, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Menu_Up")) {
                Inputs.AddEvent("Menu_Up", Keys.Up, State.WasUp);
                Inputs.AddEvent("Menu_Up", Keys.W, State.WasUp);
                Inputs.AddEvent("Menu_Up", Buttons.DPadUp, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Menu_Down")) {
                Inputs.AddEvent("Menu_Down", Keys.Down, State.WasUp);
                Inputs.AddEvent("Menu_Down", Keys.S, State.WasUp);
                Inputs.AddEvent("Menu_Down", Buttons.DPadDown, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Menu_Left")) {
                Inputs.AddEvent("Menu_Left", Keys.Left, State.WasUp);
                Inputs.AddEvent("Menu_Left", Keys.A, State.WasUp);
                Inputs.AddEvent("Menu_Left", Buttons.DPadLeft, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Menu_Right")) {
                Inputs.AddEvent("Menu_Right", Keys.Right, State.WasUp);
                Inputs.AddEvent("Menu_Right", Keys.D, State.WasUp);
                Inputs.AddEvent("Menu_Right", Buttons.DPadRight, State.WasUp, PlayerIndex.One);
            }
            if (!Inputs.ContainsEvent("Menu_Back")) {
                Inputs.AddEvent("Menu_Back", Keys.Escape, State.WasDown);
                Inputs.AddEvent("Menu_Back", Keys.Back, State.WasDown);
                Inputs.AddEvent("Menu_Back", Buttons.Back, State.WasDown, PlayerIndex.One);
            }
        }
        /// <summary>
        ///	Add Background
        /// </summary>
        /// <param name="background">2D Texture</param>
        public void AddBackground(Texture2D background) {
            Backgrounds.Add(background);
        }
        /// <summary>
        /// Add Menu Control
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="mC">MenuControl</param>
        public void Add(string name, MenuControl mC) {
            // Dictionary.Add throws on a duplicate name. The page is set as owner so that screen
            // positions and tints resolve, and a Listbox's scrollbar is given the page as well.
            MenuControls.Add(name, mC);
            mC.MP = this;
            if (mC is Listbox) { ((Listbox)mC).Scrollbar.MP = this; }
        }
        /// <summary>
        /// Add Select Button (To a group)
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="sB">SelectButton</param>
        /// <param name="groupSB">SelectButton for Group</param>
        public void Add(string name, SelectButton sB, SelectButton groupSB) {
            Add(name, sB);
            // Joining groupSB's group makes the new button mutually exclusive with the group when
            // clicked.
            groupSB.AddToGroup(sB);
        }
        /// <summary>
        /// Add Menu Checkbox (To a group)
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="chk">MenuCheckbox</param>
        /// <param name="groupChk">MenuCheckbox for Group</param>
        public void Add(string name, MenuCheckbox chk, MenuCheckbox groupChk) {
            Add(name, chk);
            groupChk.AddToGroup(chk);
        }
        /// <summary>
        /// Set Back Button
        /// </summary>
        /// <param name="button">MenuButton</param>
        public void SetBackButton(MenuButton button) {
            BackButton = button;
            // Uses a fixed key, so a second call on the same page throws on the duplicate name.
            Add("Back_Button", button);
        }
        /// <summary>
        /// Draw Background
        /// </summary>
        /// <param name="screen">WELREVEL.Graphics.Screen</param>
        public void DrawBack(WELREVEL.Graphics.Screen screen) {
            DrawBack(screen, 0);
        }
        /// <summary>
        /// Draw Background
        /// </summary>
        /// <param name="screen">WELREVEL.Graphics.Screen</param>
        /// <param name="background">Background</param>
        public void DrawBack(WELREVEL.Graphics.Screen screen, int background) {
            // An index beyond the list draws nothing.
            if (Backgrounds.Count >= (background + 1)) {
                screen.Draw(Backgrounds[background], screen.Full, Color);
            }
        }
        /// <summary>
        /// Change page
        /// </summary>
        /// <param name="page">New Page</param>
        public void ChangePage(byte page) {
            // Only starts the fade-out; the caller's page changes later, inside Update(ref page),
            // when Fade reaches 0.
            NextPage = page;
            FadeOut = true;
            FadeIn = false;
        }
        /// <summary>
        /// Next Index
        ///	</summary>	
        public void NextIndex() {
            // Wraps to 0 past the end, so with 3 controls index 2 moves to 0; hidden controls are
            // skipped by recursing, which needs at least one visible control.
            SelectedIndex++;
            if (SelectedIndex >= MenuControls.Count) { SelectedIndex = 0; }
            if (!GetSelectedControl.Visible) { NextIndex(); }
        }
        /// <summary>
        /// Previous Index
        /// </summary>
        public void PrevIndex() {
            SelectedIndex--;
            if (SelectedIndex < 0) { SelectedIndex = MenuControls.Count - 1; }
            if (!GetSelectedControl.Visible) { PrevIndex(); }
        }
        /// <summary>
        /// Set Index
        /// </summary>
        public void SetIndex(int i) {
            // Out-of-range values jump to the far end rather than wrapping by modulo: -5 becomes
            // Count-1 and Count+3 becomes 0. Hidden controls are not skipped here.
            SelectedIndex = i;
            if (SelectedIndex < 0) {
                SelectedIndex = MenuControls.Count - 1;
            }
            if (SelectedIndex >= MenuControls.Count) {
                SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Update
        /// </summary>
        public void Update() {
            if (ImageGroup != null) {
                // Advances the image group by a fixed 1/60 s per call, whatever the real frame
                // time is.
                ImageGroup.Update(0.016667f);
            }
            if (Inputs.OnEvent("Tab_Next")) { NextIndex(); }
            if (Inputs.OnEvent("Tab_Prev")) { PrevIndex(); }

            if (SelectedIndex > -1) {
                string[] keyName = new string[MenuControls.Count];
                MenuControls.Keys.CopyTo(keyName, 0);
                MenuControl gMC = MenuControls[keyName[SelectedIndex]];
                // A Listbox in order mode takes all input: only it is updated, and the rest of the
                // page is skipped this frame.
                if (gMC is Listbox && ((Listbox)gMC).OrderMode) {
                    gMC.Update();
                    return;
                }
                else if (!gMC.MouseHover && Inputs.MenuControlMouse) {
                    // In mouse mode, a selected control the pointer is not over loses the
                    // selection; gMC is still used below for this frame's navigation, so an arrow
                    // press then steps from -1.
                    SelectedIndex = -1;
                }

                // Unlocked axes step by one through the order. Only when both axes are locked do
                // the explicit tab targets apply. A default MenuControl locks only left-right, so
                // up and down step and left and right do nothing.
                if (!gMC.LockUpDownTab || !gMC.LockLeftRightTab) {
                    if (!gMC.LockUpDownTab) {
                        if (Inputs.OnEvent("Menu_Down")) { NextIndex(); }
                        if (Inputs.OnEvent("Menu_Up")) { PrevIndex(); }
                    }
                    if (!gMC.LockLeftRightTab) {
                        if (Inputs.OnEvent("Menu_Left")) { PrevIndex(); }
                        if (Inputs.OnEvent("Menu_Right")) { NextIndex(); }
                    }
                }
                else {
                    if (gMC.UpTab > -1) {
                        if (Inputs.OnEvent("Menu_Up")) { SetIndex(gMC.UpTab); }
                    }
                    else if (gMC.UpTab == -1) {
                        if (Inputs.OnEvent("Menu_Up")) { PrevIndex(); }
                    }
                    if (gMC.DownTab > -1) {
                        if (Inputs.OnEvent("Menu_Down")) { SetIndex(gMC.DownTab); }
                    }
                    else if (gMC.DownTab == -1) {
                        if (Inputs.OnEvent("Menu_Down")) { NextIndex(); }
                    }
                    if (gMC.LeftTab > -1) {
                        if (Inputs.OnEvent("Menu_Left")) { SetIndex(gMC.LeftTab); }
                    }
                    else if (gMC.LeftTab == -1) {
                        if (Inputs.OnEvent("Menu_Left")) { PrevIndex(); }
                    }
                    if (gMC.RightTab > -1) {
                        if (Inputs.OnEvent("Menu_Right")) { SetIndex(gMC.RightTab); }
                    }
                    else if (gMC.RightTab == -1) {
                        if (Inputs.OnEvent("Menu_Right")) { NextIndex(); }
                    }
                }

            }
            else {
                // With nothing selected, up or left wraps from -1 to the last control, while down
                // or right selects index 0.
                if (Inputs.OnEvent("Menu_Up")) { PrevIndex(); }
                if (Inputs.OnEvent("Menu_Down")) { NextIndex(); }
                if (Inputs.OnEvent("Menu_Left")) { PrevIndex(); }
                if (Inputs.OnEvent("Menu_Right")) { NextIndex(); }
            }
            // Selected flags are set before each control updates, so Tab_Click and checkbox arrow
            // handling see the current selection; a hovered control then takes the selection, and
            // the last hovered control wins.
            int i = 0;
            foreach (KeyValuePair<string, MenuControl> mC in MenuControls) {
                if (SelectedIndex == i) { mC.Value.Selected = true; }
                else { mC.Value.Selected = false; }
                mC.Value.Update();
                mC.Value.UpdateTip();
                if (mC.Value.MouseHover) { SelectedIndex = i; }
                i++;
            }
        }
        /// <summary>
        /// Update (With fade)
        /// </summary>
        /// <param name="page">Current Page</param>
        public void Update(ref byte page) {
            // Input is ignored until the page is mostly faded in; during that time each click flag
            // is cleared, so Hitted checks made by the caller stay false.
            if (Fade > 0.7) { Update(); }
            else { foreach (KeyValuePair<string, MenuControl> mC in MenuControls) { mC.Value.MouseWasDown = false; } }
            if (FadeIn) {
                // Math.Min clamps Fade at 1, so the equality test succeeds even when the float
                // steps do not sum exactly; at the default speed of 0.1 this takes about ten
                // calls.
                Fade = Math.Min(Fade + FadeInSpeed, 1f);
                if (Fade == 1f) { FadeIn = false; FadeOut = false; }
            }
            if (FadeOut) {
                Fade = Math.Max(Fade - FadeOutSpeed, 0f);
                // At zero, the fade-in restarts and the caller's page variable is set to NextPage
                // in the same call.
                if (Fade == 0f) {
                    FadeOut = false;
                    FadeIn = true;
                    page = NextPage;
                }
            }
        }
        /// <summary>
        /// Draw Page
        /// </summary>
        /// <param name="screen">WELREVEL.Graphics.Screen</param>
        public void Draw(WELREVEL.Graphics.Screen screen) {
            if (ImageGroup != null) { ImageGroup.Draw(screen); }
            foreach (KeyValuePair<string, MenuControl> mC in MenuControls) { mC.Value.Draw(screen); }
            // Tooltips are drawn in a second pass so they sit above every control; TipTimer holds
            // frame counts from UpdateTip.
            foreach (KeyValuePair<string, MenuControl> mC in MenuControls) {
                if (mC.Value.TipTimer > Tip.TipTime) {
                    Tip.Draw(screen, mC.Value.TipText, Inputs.Pointer, this);
                }
            }
            if (Fade < 1f) {
                // The overlay alpha is 1 - Fade: opaque at 0 and skipped at 1.
                Func.Box(screen, screen.Full, 0f, new Color(0f, 0f, 0f, 1f - Fade), true);
            }
        }
    }
}
