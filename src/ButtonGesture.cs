/*
 * Gesture payloads for button input. Each subclass records the button behind a press, double
 * press, release or hold. Listeners build one and hand it to their handlers when the gesture is
 * recognised.
 */
using Engine.Input;

public class ButtonGesture : Engine.Input.InputGesture {
  public IDevice Device;
}

public class ButtonPressGesture : ButtonGesture {
  public IInputButton Button;

  public ButtonPressGesture(IInputButton button) : base() {
    Button = button;
  }
}

public class ButtonDoublePressGesture : ButtonGesture {
  public IInputButton Button;

  public ButtonDoublePressGesture(IInputButton button) : base() {
    Button = button;
  }
}

public class ButtonReleaseGesture : ButtonGesture {
  public IInputButton Button;

  public ButtonReleaseGesture(IInputButton button) : base() {
    Button = button;
  }
}

public class ButtonHeldGesture : ButtonGesture {
  public IInputButton Button;
  /// <summary>
  /// Hold threshold in seconds the listener was configured with, not the time actually measured.
  /// </summary>
  public float Duration;

  public ButtonHeldGesture(IInputButton button, float duration) : base() {
    Button = button;
    Duration = duration;
  }
}
