/*
 * Gesture payload carrying the axis whose condition triggered it.
 */
namespace Engine.Input.Gestures.Gamepad {
  public class AxisGesture : InputGesture {
    public IInputAxis Axis;
    
    public AxisGesture(IInputAxis axis) : base() {
      Axis = axis;
    }
  }
}
