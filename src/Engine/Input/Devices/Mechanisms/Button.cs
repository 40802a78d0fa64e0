/*
 * Holds a button's current pressed state plus a two-entry history of earlier samples, from which
 * the edge properties are derived.
 */
using UnityEngine;

namespace Engine.Input.Devices.Mechanisms {
	public class Button : InputMechanism, IInputButton {
    public ButtonState CurrentState;
    protected History<ButtonState> m_stateHistory = new History<ButtonState>(2);
    
    /// <summary>
    /// These compare CurrentState with the state Sample stored in the history. Subclasses call
    /// base.Sample before writing a new reading, so the stored value is the previous sample.
    /// </summary>
    public bool JustReleased { 
      get { 
        return !IsPressed && m_stateHistory.Retrieve(1).IsPressed;
      }
    }
    
    public bool JustPressed {
      get { 
        return IsPressed && !m_stateHistory.Retrieve(1).IsPressed; 
      }
    }
    
    public bool IsHeld { 
      get {
        return IsPressed && m_stateHistory.Retrieve(1).IsPressed;
      }
    }
    
    public bool IsPressed { 
      get { 
        return CurrentState.IsPressed;
      }
      set {
        CurrentState.IsPressed = value;
      }
    }
    
    public void GetState(out ButtonState state) {
      state = CurrentState;
    }
    
    public override void Sample() {
      base.Sample();
      m_stateHistory.Store(CurrentState);
    }
	}
}
