/*
 * Holds per-action bindings for an Xbox 360 pad, where T is the action type: Buttons maps actions
 * to pad buttons and Axis maps actions to pad axes, and MapButton and MapAxis forward to those
 * mappings' Map.
 */
namespace Engine.Input.Devices.XBox360
{
    public class Xbox360ControllerInputMappings<T> : InputMappings<IXbox360Gamepad>
    {
        public InputMapping<T, Engine.Input.Devices.XBox360.Button> Buttons =
            new InputMapping<T, Engine.Input.Devices.XBox360.Button>();
        public InputMapping<T, Engine.Input.Devices.XBox360.Axis> Axis =
            new InputMapping<T, Engine.Input.Devices.XBox360.Axis>();

        public Xbox360ControllerInputMappings() { }

        public Xbox360ControllerInputMappings(IXbox360Gamepad device) : base(device)
        {
        }

        public void MapButton(T action, Engine.Input.Devices.XBox360.Button button)
        {
            this.Buttons.Map(action, button);
        }

        public void MapAxis(T action, Engine.Input.Devices.XBox360.Axis axis)
        {
            this.Axis.Map(action, axis);
        }
    }
}
