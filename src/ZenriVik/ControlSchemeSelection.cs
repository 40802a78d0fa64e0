/*
 * Keeps exactly one of three input control schemes active. Setting ActiveScheme, directly or
 * through SelectControlScheme, activates the scheme mapped to that value, deactivates the others
 * and then raises SchemeChanged. Awake fills the mapping from the serialized schemes and starts in
 * the platform's (Preferences.ControlScheme: Touch on mobile, else keyboard and mouse). Subscribers
 * that attach later therefore need to read ActiveScheme to learn the current value.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace ZenriVik
{
    public class ControlSchemeSelection : MonoBehaviour
    {
        public InputControlScheme KeyboardAndMouseInput;
        public InputControlScheme GamepadInput;
        public InputControlScheme TouchControlScheme;

        [ExposedMethodAttribute("SelectControlScheme")]
        public string TestChooseControlScheme = "Choose Control Scheme";
        /// <summary>
        /// Filled once in Awake; before that, the activation pass has nothing to iterate.
        /// </summary>
        private Dictionary<ControlSchemes, InputControlScheme> m_controlSchemesByType =
            new Dictionary<ControlSchemes, InputControlScheme>();

        private ControlSchemes m_activeScheme;
        private InputControlScheme m_currentScheme;

        public event Action<ControlSchemes> SchemeChanged;

        public ControlSchemes ActiveScheme
        {
            get { return m_activeScheme; }
            // Runs the activation pass and raises the event even when value equals the current
            // scheme.
            set
            {
                m_activeScheme = value;
                OnControlSchemeChanged(m_activeScheme);
            }
        }

        public void SelectControlScheme(ControlSchemes scheme)
        {
            ActiveScheme = scheme;
        }

        private void OnControlSchemeChanged(ControlSchemes currentScheme)
        {
            // Every scheme that does not match is deactivated, so no two are ever active at once.
            foreach (var pair in m_controlSchemesByType)
            {
                bool isActive = pair.Key == currentScheme;
                if (isActive)
                {
                    pair.Value.Activate();
                }
                else
                {
                    pair.Value.Deactivate();
                }
            }

            // Listeners run after activation, so they see the new scheme already active.
            if (SchemeChanged != null)
            {
                SchemeChanged.Invoke(currentScheme);
            }
        }
        public void ToggleTouchControl()
        {

        }
        public void CancelTouchControl()
        {

        }

        private void Awake()
        {
            // A gamepad icon change reruns the activation pass for Gamepad and notifies listeners;
            // m_activeScheme is set to Gamepad as well.
            Preferences.GamepadIconChanged += () =>
            {
                ActiveScheme = ControlSchemes.Gamepad;
            };

            m_controlSchemesByType.Add(ControlSchemes.Gamepad, GamepadInput);
            m_controlSchemesByType.Add(ControlSchemes.KeyboardAndMouse, KeyboardAndMouseInput);
            m_controlSchemesByType.Add(ControlSchemes.Touch, TouchControlScheme);

            ActiveScheme = Preferences.ControlScheme;
        }
    }
}
