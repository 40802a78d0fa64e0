/*
 * Base for devices: keeps a list of mechanisms and samples each one in the order added, so one
 * added twice is sampled twice.
 */
using System.Collections.Generic;

namespace Engine.Input {
  public class InputDevice {
    protected List<IInputMechanism> m_allMechanisms = new List<IInputMechanism>();

    protected void AddMechanisms(params IInputMechanism[] mechanisms) {
      m_allMechanisms.AddRange(mechanisms);
    }

    public virtual void Sample() {
      foreach(var mechanism in m_allMechanisms) {
        mechanism.Sample();
      }
    }
  }
}
