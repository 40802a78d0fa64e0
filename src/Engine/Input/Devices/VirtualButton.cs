/*
 * An obsolete button that collects other buttons through Bind but samples only its own private
 * state.
 */
using Engine.Input.Devices.Mechanisms;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Input.Devices {
  [System.ObsoleteAttribute]
  public class VirtualButton : Button {
	private ButtonState m_currentState = new ButtonState();
	private List<IInputButton> m_boundButtons = new List<IInputButton>();

    public VirtualButton() : base() {}
    public VirtualButton(params IInputButton[] sources) : base() {
      Bind(sources);
    }

    public void Bind(params IInputButton[] sources) {
      foreach(IInputButton source in sources) {
        // Null sources are skipped; duplicates are kept.
        if (source != null)
          m_boundButtons.Add(source);
      }
    }

    public override void Sample() {
      base.Sample();
      // After the base stores CurrentState, a second entry from m_currentState is stored, so each
      // sample writes twice into the two-entry history.
      m_stateHistory.Store(m_currentState);
    }
  }
}
