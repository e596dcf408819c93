/*
 * Maps named input events to keyboard, mouse and gamepad conditions and checks them once per
 * frame. Inputs.Update must run each frame first: it shifts each device wrapper's current snapshot
 * into its previous one, reads fresh state, and moves the Control* flags toward whichever device
 * was active. Each event name holds a list of alternative groups. AddEvent opens a new group and
 * AddAndEvent appends to the newest one. OnEvent is true when every pair in any one group matches.
 * The device classes turn two consecutive snapshots into a State value (Down, Up, WasUp, WasDown
 * or None), and OnEvent tests that value bitwise against each pair's requested State.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using WELREVEL.Graphics;

namespace WELREVEL.Input
{
    /// <summary>
    /// One condition inside an event group. Button holds a boxed Keys, Buttons, GamePadButton or
    /// MouseButton, and OnEvent picks the device to ask by its runtime type.
    /// </summary>
    struct KeyPair
    {
        public object Button;
        /// <summary>
        /// Requested state, tested with a bitwise AND: the pair matches when this shares any bit
        /// with the state the device reports.
        /// </summary>
        public State State;
        /// <summary>
        /// Read only for Buttons pairs; every other device check ignores it.
        /// </summary>
        public PlayerIndex PlayerIndex;

        public KeyPair(object button, State state, PlayerIndex playerIndex)
        {
            Button = button;
            State = state;
            PlayerIndex = playerIndex;
        }

        /// <summary>
        /// Used for keyboard and mouse pairs, whose checks never read a player index; a struct
        /// constructor must still assign every field, so player one is filled in.
        /// </summary>
        public KeyPair(object button, State state)
        {
            Button = button;
            State = state;
            PlayerIndex = Microsoft.Xna.Framework.PlayerIndex.One;
        }
    }

    static class Inputs
    {
        /// <summary>
        /// Event name to alternatives: the outer list is OR'ed and each inner list is AND'ed. For
        /// example, AddEvent(jump, Space), then AddEvent(jump, Buttons.A), then AddAndEvent(jump,
        /// LeftShift) yields [[Space], [A, LeftShift]].
        /// </summary>
        static Dictionary<string, List<List<KeyPair>>> Events = new Dictionary<string, List<List<KeyPair>>>();

        static Camera Camera;

        /// <summary>
        /// Mouse position in window coordinates from the latest snapshot, so it only changes after
        /// Update.
        /// </summary>
        public static Vector2 Pointer
        {
            get { return MouseControl.MouseV(); }
        }

      
        public static Vector2 PointerInWorld
        {
            get
            {
                // Pointer relative to Camera.CameraCenter, then passed through Func.InvertY; until
                // SetCamera is given a non-null camera this returns Vector2.Zero.
                if(Camera!=null)
                return Func.InvertY(Pointer - Camera.CameraCenter);
                return Vector2.Zero;
            }
        }

        public static bool PointerInUse = false;


        /// <summary>
        /// Result of the most recent OnEvent call; Update resets it to false at the start of each
        /// frame.
        /// </summary>
        public static bool EventUsed;


        /// <summary>
        /// A flag stays set until activity on another device clears it; ControlMouse and
        /// ControlKeyboard are cleared only when gamepad activity goes through ControlByGamepad.
        /// </summary>
        public static bool ControlMouse;
        public static bool MenuControlMouse;
        public static bool ControlKeyboard;
        public static bool ControlGamepad;
        public static bool ControlByGamepad
        {
            get
            { return ControlGamepad; }

            // Setting true makes the gamepad the sole controlling device by clearing the mouse,
            // keyboard and menu-mouse flags; setting false only clears ControlGamepad.
            set 
            { 
                ControlGamepad = value;
                if (ControlGamepad) 
                { 
                    ControlMouse = false;
                    ControlKeyboard = false;
                    MenuControlMouse = false;
                } 
            }
        }

        /// <summary>
        /// Camera read by PointerInWorld on each access, so it can be replaced at any time.
        /// </summary>
        public static void SetCamera(Camera camera)
        {
            Camera = camera;
        }

        /// <summary>
        /// Lets callers guard OnEvent, whose dictionary indexer throws KeyNotFoundException for a
        /// name that was never added.
        /// </summary>
        public static bool ContainsEvent(string e)
        {
            return Events.ContainsKey(e);
        }

        /// <summary>
        /// Binds to the object overload with player one, because Keys has no overload of its own
        /// that takes a PlayerIndex.
        /// </summary>
        public static void AddEvent(string name, Keys key, State state)
        {
            AddEvent(name, key, state, PlayerIndex.One);
        }

        public static void AddEvent(string name, Buttons key, State state)
        {
            AddEvent(name, key, state, PlayerIndex.One);
        }

        /// <summary>
        /// The cast to object steers the call to the general overload; without it this overload
        /// would call itself.
        /// </summary>
        public static void AddEvent(string name, Buttons key, State state, PlayerIndex playerIndex)
        {
            AddEvent(name, (object)key, state, playerIndex);
        }

        public static void AddEvent(string name, MouseButton key, State state)
        {
            AddEvent(name, key, state, PlayerIndex.One);
        }

        /// <summary>
        /// Each call opens a new alternative group holding just this pair, so separate AddEvent
        /// calls under one name are OR'ed together.
        /// </summary>
        public static void AddEvent(string name, object key, State state, PlayerIndex playerIndex)
        {
            if (Events.ContainsKey(name))
            {
                Events[name].Add(new List<KeyPair>());
                Events[name][Events[name].Count - 1].Add(new KeyPair(key, state, playerIndex));
            }
            else
            {
                Events.Add(name, new List<List<KeyPair>>());
                Events[name].Add(new List<KeyPair>());
                Events[name][0].Add(new KeyPair(key, state, playerIndex));
            }
        }

        /// <summary>
        /// Appends the pair to the newest group, so it must hold together with that group's earlier
        /// pairs; if no event of this name exists yet, it starts the first group instead.
        /// </summary>
        public static void AddAndEvent(string name, Keys key, State state)
        {
            if (Events.ContainsKey(name))
            {
                Events[name][Events[name].Count - 1].Add(new KeyPair(key, state));
            }
            else
            {
                AddEvent(name, key, state);
            }
        }

        /// <summary>
        /// GamePadButton pairs are always read from player one's pad; the playerIndex stored here
        /// is not used by the check.
        /// </summary>
        public static void AddAndEvent(string name, GamePadButton key, State state, PlayerIndex playerIndex)
        {
            if (Events.ContainsKey(name))
            {
                Events[name][Events[name].Count - 1].Add(new KeyPair(key, state, playerIndex));
            }
            else
            {
                AddEvent(name, key, state, playerIndex);
            }
        }

        public static void AddAndEvent(string name, Buttons key, State state, PlayerIndex playerIndex)
        {
            if (Events.ContainsKey(name))
            {
                Events[name][Events[name].Count - 1].Add(new KeyPair(key, state, playerIndex));
            }
            else
            {
                AddEvent(name, key, state, playerIndex);
            }
        }

        public static void AddAndEvent(string name, MouseButton key, State state)
        {
            if (Events.ContainsKey(name))
            {
                Events[name][Events[name].Count - 1].Add(new KeyPair(key, state));
            }
            else
            {
                AddEvent(name, key, state);
            }
        }

        /// <summary>
        /// Tries each group in order. Inside a group every pair must match, and the first group
        /// that fully matches ends the search with true.
        /// </summary>
        public static bool OnEvent(string name)
        {
            bool used = false;

            // Events[name] throws if the name was never added.
            for (int i = 0; i < Events[name].Count; i++)
            {
                for (int j = 0; j < Events[name][i].Count; j++)
                {
                    if (Events[name][i][j].Button is Keys)
                    {
                        used = (KeyboardControl.GetState((Keys)(Events[name][i][j].Button)) & Events[name][i][j].State) != 0;
                        // A failing pair breaks out of its group and leaves used false. When all
                        // pairs pass, used is still true after the inner loop and stops the outer
                        // loop.
                        if (used) continue;
                        else break;
                    }
                    else if (Events[name][i][j].Button is GamePadButton)
                    {
                        used = (GamePadControl.GetState((GamePadButton)(Events[name][i][j].Button)) & Events[name][i][j].State) != 0;
                        if (used) continue;
                        else break;
                    }
                    else if (Events[name][i][j].Button is Buttons)
                    {
                        // The only kind of pair checked against its own PlayerIndex instead of
                        // player one.
                        used = (GamePadControl.GetState((Buttons)(Events[name][i][j].Button),Events[name][i][j].PlayerIndex) & Events[name][i][j].State) != 0;
                        if (used) continue;
                        else break;
                    }
                    else if (Events[name][i][j].Button is MouseButton)
                    {
                        used = (MouseControl.GetState((MouseButton)(Events[name][i][j].Button)) & Events[name][i][j].State) != 0;
                        if (used) continue;
                        else break;
                    }
                }
                if (used)
                    break;
            }

            // Stored so other code can read this call's result afterwards.
            EventUsed = used;

            return used;
        }

        /// <summary>
        /// Lets results be combined as numbers: OnEventInt(right) - OnEventInt(left) gives -1, 0 or
        /// 1.
        /// </summary>
        public static int OnEventInt(string name)
        {
            if (!OnEvent(name))
                return 0;
            return 1;
        }

        public static int OnEvent(string name, int trueValue)
        {
            if (!OnEvent(name))
                return 0;
            return trueValue;
        }

        public static int OnEvent(string name, int trueValue, int falseValue)
        {
            if (!OnEvent(name))
                return falseValue;
            return trueValue;
        }

        /// <summary>
        /// Call once per frame, before any OnEvent. Each device saves its current snapshot as
        /// previous and reads a new one, so WasUp and WasDown last exactly one frame. A second call
        /// in the same frame would compare two reads of the same moment and drop those edges.
        /// </summary>
        public static void Update()
        {
            EventUsed = false;

            MouseControl.Update();
            KeyboardControl.Update();
            GamePadControl.Update(); 

            // The checks run mouse, then keyboard, then gamepad, so the last active device wins.
            // With mouse and keyboard both active, MenuControlMouse ends false, and any gamepad
            // activity clears every other flag through ControlByGamepad.
            if (MouseControl.Any())
            {
                ControlMouse = true;
                ControlGamepad = false; 
                MenuControlMouse = true;
            }
            if (KeyboardControl.AnyKey())
            {
                ControlKeyboard = true;
                ControlGamepad = false; 
                MenuControlMouse = false;
            }
            if (GamePadControl.Any())
            {
                ControlByGamepad = true;
                MenuControlMouse = false;
            }
        }
    }

    

    /// <summary>
    /// Keeps the previous and current mouse snapshots; every query reads these, never the live
    /// device.
    /// </summary>
    static class MouseControl
    {
        private static MouseState cState, oState;

        public static int MouseX()
        {
            return cState.X;
        }
        public static int MouseY()
        {
            return cState.Y;
        }
        public static Point MouseP()
        {
            return new Point(MouseX(), MouseY());
        }
        public static Vector2 MouseV()
        {
            return new Vector2(MouseX(), MouseY());
        }

        public static bool MouseMoving()
        {
            return cState.X != oState.X || cState.Y != oState.Y; 
        }


        /// <summary>
        /// Only pointer movement counts as mouse activity; button presses and wheel turns do not.
        /// </summary>
        public static bool Any()
        {
            if (MouseMoving())
                return true;
            return false;
        }

        /// <summary>
        /// Maps the button's pressed flag in both snapshots to Down or Up, then reduces the pair.
        /// Down now and up before gives WasUp, up now and down before gives WasDown, and otherwise
        /// the current state is returned.
        /// </summary>
        public static State GetState(MouseButton key)
        {
            State oState2 = State.None;
            State cState2 = State.None;

            if (key == MouseButton.Mouse1)
            {
                oState2 = MouseControl.oState.LeftButton == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = MouseControl.cState.LeftButton == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == MouseButton.Mouse2)
            {
                oState2 = MouseControl.oState.RightButton == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = MouseControl.cState.RightButton == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == MouseButton.Mouse3)
            {
                oState2 = MouseControl.oState.MiddleButton == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = MouseControl.cState.MiddleButton == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == MouseButton.Mouse4)
            {
                oState2 = MouseControl.oState.XButton1 == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = MouseControl.cState.XButton1 == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == MouseButton.Mouse5)
            {
                oState2 = MouseControl.oState.XButton2 == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = MouseControl.cState.XButton2 == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == MouseButton.Scroll)
            {
                // The wheel reports direction, not edges. A drop in ScrollWheelValue since the
                // last frame returns Down and a rise returns Up. With no change, both states stay
                // None and the method returns None.
                if (MouseControl.oState.ScrollWheelValue > MouseControl.cState.ScrollWheelValue)
                    return State.Down;
                if (MouseControl.oState.ScrollWheelValue < MouseControl.cState.ScrollWheelValue)
                    return State.Up;
            }

            if (cState2 == State.Down && oState2 == State.Up)
                return State.WasUp;
            if (cState2 == State.Up && oState2 == State.Down)
                return State.WasDown;


            if (cState2 == State.Down)
                return State.Down;
            if (cState2 == State.Up)
                return State.Up;

            return State.None;
        }

        /// <summary>
        /// The old current snapshot must be saved before it is overwritten, or the edge states
        /// could never appear.
        /// </summary>
        public static void Update()
        {
            oState = cState;

            cState = Mouse.GetState();
        }
    }

    /// <summary>
    /// Uses the same two-snapshot scheme as the mouse, queried through KeyboardState's own key
    /// tests.
    /// </summary>
    static class KeyboardControl
    {
        private static KeyboardState cState, oState;

        /// <summary>
        /// True when at least one key is held in the current snapshot.
        /// </summary>
        public static bool AnyKey()
        {
            if (cState.GetPressedKeys().GetLength(0) < 1)
                return false;
            return true;
        }

        /// <summary>
        /// Down now and up before gives WasUp, the reverse gives WasDown, and otherwise the current
        /// key state is returned.
        /// </summary>
        public static State GetState(Keys key)
        {
            if (cState.IsKeyDown(key) && oState.IsKeyUp(key))
                return State.WasUp;
            if (cState.IsKeyUp(key) && oState.IsKeyDown(key))
                return State.WasDown;


            if (cState.IsKeyDown(key))
                return State.Down;
            if (cState.IsKeyUp(key))
                return State.Up;

            return State.None;
        }

        public static void Update()
        {
            oState = cState;

            cState = Keyboard.GetState();
        }
    }

    /// <summary>
    /// Holds one snapshot pair per player, indexed by the PlayerIndex value cast to 0 through 3.
    /// </summary>
    static class GamePadControl
    {
        private static GamePadState[] cState = new GamePadState[4], oState = new GamePadState[4];

        /// <summary>
        /// Player one's snapshots, read by GetState(GamePadButton) and CurrentState.
        /// </summary>
        private static GamePadState cStateOne
        {
            get { return cState[0]; }
        }

        private static GamePadState oStateOne
        {
            get { return oState[0]; }
        }

        /// <summary>
        /// Per-player version of the same reduction, using GamePadState's button queries on the
        /// chosen player's snapshots.
        /// </summary>
        public static State GetState(Buttons key, PlayerIndex playerIndex)
        {
            if (cState[(int)playerIndex].IsButtonDown(key) && oState[(int)playerIndex].IsButtonUp(key))
                return State.WasUp;
            if (cState[(int)playerIndex].IsButtonUp(key) && oState[(int)playerIndex].IsButtonDown(key))
                return State.WasDown;


            if (cState[(int)playerIndex].IsButtonDown(key))
                return State.Down;
            if (cState[(int)playerIndex].IsButtonUp(key))
                return State.Up;

            return State.None;
        }

        /// <summary>
        /// Scans GamePadButton values 0 to 16 on player one's pad and needs one of them in the
        /// plain Down state. A button pressed this frame reports WasUp, so it counts only from the
        /// next frame while it is still held.
        /// </summary>
        public static bool Any()
        {
           

            for (int i = 0; i < 17; i++)
            { if (GetState((GamePadButton)(i)) == State.Down) return true;  }

            return false;
        }

        public static GamePadState CurrentState
        {
            get { return cState[0]; }
        }

        /// <summary>
        /// Reads player one only. A value with no branch below keeps both states None and returns
        /// None.
        /// </summary>
        public static State GetState(GamePadButton key) 
        {
            State oState2 = State.None;
            State cState2 = State.None;

            if (key == GamePadButton.A)
            {
                oState2 = GamePadControl.oStateOne.Buttons.A == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.A == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.B)
            {
                oState2 = GamePadControl.oStateOne.Buttons.B == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.B == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.X)
            {
                oState2 = GamePadControl.oStateOne.Buttons.X == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.X == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.Y)
            {
                oState2 = GamePadControl.oStateOne.Buttons.Y == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.Y == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.Back)
            {
                oState2 = GamePadControl.oStateOne.Buttons.Back == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.Back == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.DPadDown)
            {
                oState2 = GamePadControl.oStateOne.DPad.Down == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.DPad.Down == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.DPadLeft)
            {
                oState2 = GamePadControl.oStateOne.DPad.Left == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.DPad.Left == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.DPadRight)
            {
                oState2 = GamePadControl.oStateOne.DPad.Right == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.DPad.Right == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.DPadUp)
            {
                oState2 = GamePadControl.oStateOne.DPad.Up == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.DPad.Up == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.Guide)
            {
                oState2 = GamePadControl.oStateOne.Buttons.BigButton == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.BigButton == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.LeftBumper)
            {
                oState2 = GamePadControl.oStateOne.Buttons.LeftShoulder == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.LeftShoulder == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.LeftStick)
            {
                oState2 = GamePadControl.oStateOne.Buttons.LeftStick == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.LeftStick == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.LeftTrigger)
            {
                // Triggers are analog, and only a value above 0.5 counts as pressed: 0.6 gives
                // Down, while exactly 0.5 gives Up.
                oState2 = GamePadControl.oStateOne.Triggers.Left > .5f ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Triggers.Left > .5f ? State.Down : State.Up;
            }

            else if (key == GamePadButton.RightBumper)
            {
                oState2 = GamePadControl.oStateOne.Buttons.RightShoulder == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.RightShoulder == ButtonState.Pressed ? State.Down : State.Up;
            }
            else if (key == GamePadButton.RightStick)
            {
                oState2 = GamePadControl.oStateOne.Buttons.RightStick == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.RightStick == ButtonState.Pressed ? State.Down : State.Up;
            }
           
            else if (key == GamePadButton.RightTrigger)
            {
                oState2 = GamePadControl.oStateOne.Triggers.Right > .5f ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Triggers.Right > .5f ? State.Down : State.Up;
            }
            else if (key == GamePadButton.Start)
            {
                oState2 = GamePadControl.oStateOne.Buttons.Start == ButtonState.Pressed ? State.Down : State.Up;
                cState2 = GamePadControl.cStateOne.Buttons.Start == ButtonState.Pressed ? State.Down : State.Up;
            }

            if (cState2 == State.Down && oState2 == State.Up)
                return State.WasUp;
            if (cState2 == State.Up && oState2 == State.Down)
                return State.WasDown;


            if (cState2 == State.Down)
                return State.Down;
            if (cState2 == State.Up)
                return State.Up;

            return State.None;
        }

        /// <summary>
        /// Reads all four pads every frame, whether or not they are connected.
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < 4; i++)
            {
                oState[i] = cState[i];

                cState[i] = GamePad.GetState((PlayerIndex)i);
            }
        }
    }
}
