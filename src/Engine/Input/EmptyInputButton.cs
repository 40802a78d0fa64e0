/*
 * Defines a button that never reports pressed, held or any transition, a key variant of it, and a
 * keyed collection of buttons. GetState on EmptyInputButton hands back a default ButtonState.
 * InputButtonCollection maps an action value of type T to one button; enumerating it yields the
 * buttons, while Keys yields the actions.
 */
using System.Collections.Generic;

namespace Engine.Input
{
    public class EmptyInputButton : IInputButton, IInputMechanism<ButtonState>
    {
        private ButtonState m_currentState = default(ButtonState);

        public bool JustReleased { get { return false; } }

        public bool IsPressed { get { return false; } }

        public bool IsHeld { get { return false; } }

        public void Sample()
        {
        }

        public bool JustPressed { get { return false; } }

        public void GetState(out ButtonState state)
        {
            state = m_currentState;
        }
    }

    /// <summary>
    /// Adds only the IInputKey interface; all behaviour is inherited unchanged from
    /// EmptyInputButton.
    /// </summary>
    public class EmptyInputKey : EmptyInputButton, IInputKey
    {
    }

    public class InputButtonCollection<T> : System.Collections.Generic.IEnumerable<Engine.Input.IInputButton>
    {
        private Dictionary<T, Engine.Input.IInputButton> m_buttonsByName = 
            new Dictionary<T, Engine.Input.IInputButton>();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Engine.Input.IInputButton this[T action]
        {
            get
            {
                Engine.Input.IInputButton button;
                // A missing action throws KeyNotFoundException instead of returning null, so call
                // Contains first when the action may be undefined.
                if (!m_buttonsByName.TryGetValue(action, out button))
                {
                  throw new KeyNotFoundException(action.ToString() + "not found");
                }
                return button;
            }
            set
            {
                Define(action, value);
            }
        }

        public bool Contains(T action)
        {
            return m_buttonsByName.ContainsKey(action);
        }

        /// <summary>
        /// Adds the button or replaces the one already bound; for example, Define(Jump, a) followed
        /// by Define(Jump, b) leaves only b under Jump.
        /// </summary>
        public void Define(T action, Engine.Input.IInputButton button)
        {
            if (!m_buttonsByName.ContainsKey(action))
            {
              m_buttonsByName.Add(action, button);
            }
            else
            {
                m_buttonsByName[action] = button;
            }
        }

        /// <summary>
        /// Removing an action that was never defined does nothing.
        /// </summary>
        public void Undefine(T action)
        {
            m_buttonsByName.Remove(action);
        }

      public IEnumerator<Engine.Input.IInputButton> GetEnumerator()
      {
            return m_buttonsByName.Values.GetEnumerator();
      }

      public IEnumerator<T> Keys
      {
        get
        {
            return m_buttonsByName.Keys.GetEnumerator();
        }
      }
    }
}
