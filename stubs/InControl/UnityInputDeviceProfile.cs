// Stand-in for InControl's UnityInputDeviceProfile and InputControlMapping: how a joystick's Unity axes and buttons map onto named controls.
namespace InControl
{
    public interface InputControlSource
    {
        string Name { get; }
    }

    /// <summary>A Unity joystick axis ("joystick axis N") or button ("joystick button N").</summary>
    public class UnityInputSource : InputControlSource
    {
        internal UnityInputSource(string name, int index) { Name = name; Index = index; }
        public string Name { get; private set; }
        public int Index { get; private set; }
    }

    public class InputControlMapping
    {
        public string Handle;
        public InputControlSource Source;
        public InputControlType Target;
    }

    public class UnityInputDeviceProfile
    {
        public string Name { get; protected set; }
        public string Meta { get; protected set; }
        public float Sensitivity { get; protected set; }
        public float LowerDeadZone { get; protected set; }
        public string[] SupportedPlatforms { get; protected set; }
        public string[] JoystickNames { get; protected set; }
        public InputControlMapping[] AnalogMappings { get; protected set; }
        public InputControlMapping[] ButtonMappings { get; protected set; }

        public virtual bool IsKnown { get { return true; } }

        protected static InputControlSource Analog(int index) { return new UnityInputSource("joystick axis " + index, index); }
        protected static InputControlSource Button(int index) { return new UnityInputSource("joystick button " + index, index); }
    }
}
