/*
 * Input states as bit values, with Changed being WasUp plus WasDown (4 + 8 = 12), followed by
 * gamepad button names and mouse buttons; each numbered mouse button has a named alias, and Scroll
 * follows them.
 */
using Microsoft.Xna.Framework.Input;

namespace WELREVEL.Input
{
    enum State
    {
        None = 0,
        Up = 1,
        Down = 2,
        WasUp = 4,
        WasDown = 8,
        Changed = 12
    }

    enum GamePadButton
    {
        RightTrigger,
        LeftTrigger,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        A,
        B,
        X,
        Y,
        LeftBumper,
        RightBumper,
        Start,
        Back,
        Guide,
        LeftStick,
        RightStick
    }

    enum MouseButton
    {
        Mouse1, Left = Mouse1,
        Mouse2, Right = Mouse2,
        Mouse3, Middle = Mouse3,
        Mouse4, X1 = Mouse4,
        Mouse5, X2 = Mouse5,
        Scroll
    }
}
