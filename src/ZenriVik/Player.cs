/*
 * Connects one user and a control-scheme selection to the bread that user possesses. Setting Bread
 * tells the old bread it was unpossessed and the new one it was possessed, then refreshes the new
 * bread's handle UI style. Scheme changes reported by the selection refresh that style again. The
 * style comes from the active scheme and, for gamepads, from the saved icon preference.
 */
namespace ZenriVik
{
    using Engine;
    using Engine.Core;
    using UnityEngine;

    public class Player : MonoBehaviour
    {
        #region Inspector

        public User User;
        public ControlSchemeSelection ControlSelection;

        #endregion


        public BreadControl Bread
        {
            get
            {
                return _bread;
            }
            set
            {
                // Assigning the same bread again still runs both the unpossess and the possess
                // calls.
                if (_bread != null)
                {
                    _bread.OnUnPossessed(this);
                }

                _bread = value;
                if (_bread != null)
                {
                    _bread.OnPossessed(this);
                    OnControlSchemeChanged(ControlSelection.ActiveScheme);
                }
            }
        }

        public UserInput Input
        {
            get
            {
                return User.Input;
            }
        }

        #region Messages

        private void Awake()
        {
            ControlSelection.SchemeChanged += OnControlSchemeChanged;
            OnControlSchemeChanged(ControlSelection.ActiveScheme);
        }

        public void OnControlSchemeChanged(ControlSchemes controlSchemes)
        {
            if (Bread != null && Bread.HandlesUI != null)
            {
                // The argument is ignored; the style is recomputed from
                // ControlSelection.ActiveScheme.
                Bread.HandlesUI.ActiveStyle = DetermineControlUIStyle();
            }
        }

        #endregion

        public BreadCornerUIStyles DetermineControlUIStyle()
        {
            switch (ControlSelection.ActiveScheme)
            {
                case ControlSchemes.KeyboardAndMouse: return BreadCornerUIStyles.Keyboard;
                case ControlSchemes.Gamepad:
                    var gamepadIcon = (GamepadIcons)Preferences.SavedGamepadIcons;
                    switch (gamepadIcon)
                    {
                        case GamepadIcons.Xbox360:
                            return BreadCornerUIStyles.Gamepad360;
                        case GamepadIcons.PlayStation4:
                            return BreadCornerUIStyles.GamepadPS4;
                    }
                    // Any other saved icon value falls through to Undefined.
                    break;
            }
            return BreadCornerUIStyles.Undefined;
        }

        #region Member Variables

        private BreadControl _bread;

        #endregion
    }
}
