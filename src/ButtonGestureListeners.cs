/*
 * Per-frame recognisers that turn one button's sampled state into gesture notifications. Press and
 * release fire on the frame the button changes, double press compares the last two press times,
 * and hold runs a small state machine. Each Update reads JustPressed, JustReleased or IsPressed,
 * so the button's device must be sampled earlier in the same frame.
 */
using UnityEngine;

public class ButtonHeldGestureListener : GestureListener<ButtonHeldGesture> {
  public Engine.Input.IInputButton Button;
  public float Duration;

  private float m_heldDuration = 0f;

  /// <summary>
  /// Idle waits for a press and Holding adds up time while pressed. Held means the gesture has
  /// already fired and waits for release, so it fires once per press.
  /// </summary>
  private enum States {
    Idle = 0,
    Holding,
    Held,
  }

  private States m_state = States.Idle;

  public ButtonHeldGestureListener(Engine.Input.IInputButton button, float duration = 0f) : base() {
    Button = button;
    Duration = duration;
  }

  public override bool IsPerforming { get { return m_state == States.Held; } }

  public override void Update() {
    base.Update();

    switch(m_state) {
    case States.Idle:
      if (Button.JustPressed) {
        m_heldDuration = 0f;
        // With the default Duration of 0 this passes at once, so the gesture fires on the press
        // frame itself.
        if (m_heldDuration >= Duration) {
          Notify(new ButtonHeldGesture(Button, Duration));
          m_state = States.Held;
        } else {
          m_state = States.Holding;
        }
      }
      break;
    case States.Holding:
      if (Button.IsPressed) {
        // The press frame's own time is not counted; for example, Duration 0.5 at a steady 60
        // frames per second fires about 30 frames after the press.
        m_heldDuration += Time.deltaTime;
        if (m_heldDuration >= Duration) {
          Notify(new ButtonHeldGesture(Button, Duration));
          m_state = States.Held;
        }
      } else {
        // Releasing early discards the accumulated time, so the next press starts from zero.
        m_heldDuration = 0f;
        m_state = States.Idle;
      }
      break;
    case States.Held:
      if (!Button.IsPressed) {
        m_state = States.Idle;
      }
      break;
    }
  }
}

public class ButtonReleaseGestureListener : GestureListener<ButtonReleaseGesture> {
  public Engine.Input.IInputButton Button;

  public ButtonReleaseGestureListener(Engine.Input.IInputButton button) : base() {
    Button = button;
  }

  public override bool IsPerforming {
    get { return (Button != null && Button.JustReleased); }
  }

  public override void Update() {
    base.Update();
    if (IsPerforming) {
      Notify(new ButtonReleaseGesture(Button));
    }
  }
}

public class ButtonPressGestureListener : GestureListener<ButtonPressGesture> {
  public Engine.Input.IInputButton Button;

  public ButtonPressGestureListener(Engine.Input.IInputButton button) : base() {
    Button = button;
  }

  public override bool IsPerforming {
    get { return (Button != null && Button.JustPressed); }
  }

  public override void Update() {
    base.Update();
    if (IsPerforming) {
      Notify(new ButtonPressGesture(Button));
    }
  }
}

public class ButtonDoublePressGestureListener : GestureListener<ButtonDoublePressGesture> {
  public float MaxIntervalSec;
  public Engine.Input.IInputButton Button;

  private History<float> m_pressTimes = new History<float>(2);

  public ButtonDoublePressGestureListener(Engine.Input.IInputButton button, float maxIntervalSec) : base() {
    Button = button;
    MaxIntervalSec = maxIntervalSec;
  }

  public override bool IsPerforming {
    get {
      // Fires on a press frame when the two stored press times differ by less than MaxIntervalSec;
      // for example, presses at 10.0 s and 10.3 s with MaxIntervalSec 0.5 give 0.3, which fires.
      return (Button != null &&
              Button.JustPressed &&
              m_pressTimes.Count > 1 &&
              m_pressTimes.Retrieve(1) - m_pressTimes.Retrieve(2) < MaxIntervalSec); ;
    }
  }

  public override void Update() {
    base.Update();
    if (Button.JustPressed) {
      // The press time is stored before IsPerforming is read, so the current press is one of the
      // two times compared.
      m_pressTimes.Store(Time.realtimeSinceStartup);
    }

    if (IsPerforming) {
      Notify(new ButtonDoublePressGesture(Button));
    }
  }
}
