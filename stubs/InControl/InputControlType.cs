// Stand-in for InControl's InputControlType: the named controls of a device (Analog0..19 and Button0..19 are consecutive, as profiles rely on).
namespace InControl
{
    public enum InputControlType
    {
        None = 0,
        LeftStickX, LeftStickY, LeftStickButton,
        RightStickX, RightStickY, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight, DPadX, DPadY,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Start, Select, Menu,
        ScrollWheel,
        Analog0 = 300, Analog1, Analog2, Analog3, Analog4, Analog5, Analog6, Analog7, Analog8, Analog9,
        Analog10, Analog11, Analog12, Analog13, Analog14, Analog15, Analog16, Analog17, Analog18, Analog19,
        Button0 = 500, Button1, Button2, Button3, Button4, Button5, Button6, Button7, Button8, Button9,
        Button10, Button11, Button12, Button13, Button14, Button15, Button16, Button17, Button18, Button19
    }
}
