/*
 * Provides an input context that is never valid and whose devices exist but never produce input.
 * The keyboard, the Xbox 360 gamepad and the mouse come from static instances shared by every
 * DummyInputContext, so each getter returns the same object every time. Each of these devices
 * reports IsConnected as true, while its keys, buttons and axes are shared empty mechanisms that
 * read as not pressed and zero. Initialise, Update and every Sample do nothing, so no call order
 * is needed.
 */
namespace Engine.Input
{
    using System;
    using Devices;
    using Devices.Generic;
    using Devices.XBox360;
    using Devices.Mouse;
    using UnityEngine;
    public class DummyInputContext : IInputContext
    {
        public event Action Enabled;

        public void Initialise()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Reports false unconditionally, so code that checks IsValid before reading input treats
        /// this context as inactive.
        /// </summary>
        public bool IsValid { get { return false; } }

        /// <summary>
        /// Unlike InputContext.Axis, returns null for every name rather than an empty axis, so
        /// callers must check the result.
        /// </summary>
        public IInputAxis Axis(string axisName)
        {
            return null;
        }
       
        public IKeyboard Keyboard
        {
            get { return s_dummyKeyboard; }
        }

        public IGenericConsoleGamepad GenericGamepad = new DummyGenericGamepad();

        public IXbox360Gamepad Xbox360Gamepad
        {
            get { return s_dummyXBox360Gamepad; }
        }

        public IMouse Mouse
        {
            get { return s_dummyMouse; }
        }

        /// <summary>
        /// The getter always yields null and the setter discards the value, so no provider can be
        /// attached.
        /// </summary>
        public IInputProvider InputProvider
        {
            get { return null; }
            set { }
        }
        
        private static readonly IMouse s_dummyMouse = new DummyMouse();
        /// <summary>
        /// Typed as the concrete class rather than the interface; it is still the one shared
        /// instance that the Xbox360Gamepad getter returns.
        /// </summary>
        private static readonly DummyXBoxXbox360Gamepad s_dummyXBox360Gamepad = new DummyXBoxXbox360Gamepad();
        private static readonly DummyKeyboard s_dummyKeyboard = new DummyKeyboard();

        private class DummyKeyboard: IKeyboard
        {
            private static readonly EmptyInputKey s_emptyButton = new EmptyInputKey();
          
            public event Action<KeyCode> KeyPressed;

            /// <summary>
            /// Yields exactly one element, the shared empty key, rather than one element per key
            /// code.
            /// </summary>
            public System.Collections.Generic.IEnumerable<IInputKey> AllKeys()
            {
                yield return s_emptyButton;
            }

            /// <summary>
            /// Any key code maps to the same empty key, whose states are all false.
            /// </summary>
            public IInputKey Key(KeyCode keyCode)
            {
                return s_emptyButton;
            }

            public string inputString
            {
                get { return string.Empty; }
            }

            public bool IsConnected
            {
                get { return true; }
            }

            public void Sample()
            {

            }

            public bool AnyKeyPressed
            {
                get { return false; }
            }
        }

        private class DummyXBoxXbox360Gamepad : IXbox360Gamepad
         {
             private static readonly EmptyInputAxis s_dummyAxis = new EmptyInputAxis();
             private static readonly EmptyInputButton s_dummyButton = new EmptyInputButton();

            public bool IsConnected
            {
                get { return true; }
            }

            public IInputButton Button(Button button)
            {
                return s_dummyButton;
            }

            public IInputAxis Axis(Axis axis)
            {
                return s_dummyAxis;
            }

            public void Sample()
            {

            }
         }

        class DummyMouse : IMouse
         {
             private static readonly EmptyInputButton s_dummyButton = new EmptyInputButton();
             private static readonly EmptyInputAxis s_dummyAxis = new EmptyInputAxis();

             public Vector2 Movement
             {
                 get { return Constants.Vector3.Zero; }
             }

             public bool IsConnected
             {
                 get { return true; }
             }

             public Vector3 Position
             {
                get { return Vector3.zero; }
             }

             public IInputAxis Wheel
             {
                get { return s_dummyAxis; }
             }

             public IInputButton Button(Buttons button)
             {
                 return s_dummyButton;
             }

             public void Sample()
             {

             }

             /// <summary>
             /// Ignores the query and reports that no button matches.
             /// </summary>
             public bool AnyButton(Predicate<Devices.Mechanisms.Button> query)
             {
                 return false;
             }
         }
    }
}
