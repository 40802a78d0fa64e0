/*
 * Polls one Steam controller through the Steamworks API and exposes its state as engine buttons
 * and axes. The constructor creates one Button per listed Buttons key and four BasicAxis1D pad
 * axes, builds two 2D axes from those same 1D instances, and registers all of them with
 * AddMechanisms. Each Sample call reads the controller state for m_deviceIndex, writes pressed
 * flags and scaled pad values into those objects, and then calls base.Sample. Button, Axis1 and
 * Axis2 return the stored objects, so a caller's reference sees every later sample.
 */
namespace Engine.Input.Devices.Controllers.SteamController
{
    using System;
    using System.Collections.Generic;
    using Engine.Input.Devices.Mechanisms;
    using Steamworks;
    using UnityEngine;

    public class SteamControllerDevice : InputDevice, ISteamController
    {
        /// <summary>
        /// Controller slot passed to every SteamController.GetControllerState call; it is set once
        /// in the constructor.
        /// </summary>
        private uint m_deviceIndex;

        protected Dictionary<Buttons, Button> m_buttons = new Dictionary<Buttons, Button>();
        protected Dictionary<Axis1D, BasicAxis1D> m_axis1D = new Dictionary<Axis1D, BasicAxis1D>();
        protected Dictionary<Axis2D, IInputAxis2D> m_axis2D = new Dictionary<Axis2D, IInputAxis2D>();

        public SteamControllerDevice(uint deviceIndex)
        {
            m_deviceIndex = deviceIndex;

            // Dictionary.Add throws on a duplicate key, so each Buttons value can appear only
            // once; any key not added here makes Button throw KeyNotFoundException.
            m_buttons.Add(Buttons.Button0, new Button());
            m_buttons.Add(Buttons.Button1, new Button());
            m_buttons.Add(Buttons.Button2, new Button());
            m_buttons.Add(Buttons.Button3, new Button());
            m_buttons.Add(Buttons.Touch0, new Button());
            m_buttons.Add(Buttons.Touch1, new Button());
            m_buttons.Add(Buttons.Touch2, new Button());
            m_buttons.Add(Buttons.Touch3, new Button());
            m_buttons.Add(Buttons.Menu, new Button());
            m_buttons.Add(Buttons.Steam, new Button());
            m_buttons.Add(Buttons.Escape, new Button());
            m_buttons.Add(Buttons.LeftClick, new Button());
            m_buttons.Add(Buttons.RightClick, new Button());
            m_buttons.Add(Buttons.LeftBumper, new Button());
            m_buttons.Add(Buttons.RightBumper, new Button());
            m_buttons.Add(Buttons.LeftTrigger, new Button());
            m_buttons.Add(Buttons.RightTrigger, new Button());
            m_buttons.Add(Buttons.BackLeft, new Button());
            m_buttons.Add(Buttons.BackRight, new Button());

            m_axis1D[Axis1D.LeftX] = new BasicAxis1D();
            m_axis1D[Axis1D.LeftY] = new BasicAxis1D();
            m_axis1D[Axis1D.RightX] = new BasicAxis1D();
            m_axis1D[Axis1D.RightY] = new BasicAxis1D();

            // The 2D axes wrap the very BasicAxis1D instances that Sample writes to, so the 2D and
            // 1D views always agree.
            m_axis2D[Axis2D.Left] = new Axis2DCombined(m_axis1D[Axis1D.LeftX], m_axis1D[Axis1D.LeftY]);
            m_axis2D[Axis2D.Right] = new Axis2DCombined(m_axis1D[Axis1D.RightX], m_axis1D[Axis1D.RightY]);

            // Registration goes buttons first, then 1D axes, then 2D axes, so each 2D axis is
            // registered alongside the 1D axes it wraps.
            foreach (var pair in m_buttons)
            {
                AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis1D)
            {
                AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis2D)
            {
                AddMechanisms(pair.Value);
            }
        }

        public IInputButton Button(Buttons button)
        {
            return m_buttons[button];
        }

        public IInputAxis Axis1(Axis1D axis)
        {
            return m_axis1D[axis];
        }

        public IInputAxis2D Axis2(Axis2D axis)
        {
            return m_axis2D[axis];
        }

        /// <summary>
        /// Refreshes every button and pad axis from a single controller state snapshot, then runs
        /// base sampling.
        /// </summary>
        public override void Sample()
        {
            // If the Steam client availability check throws, the method returns at once: no value
            // is written and base.Sample is skipped, so all mechanisms keep their previous values.
            try
            {
                InteropHelp.TestIfAvailableClient();
            }
            catch
            {
                return;
            }

            SteamControllerState_t state;
            bool gotState = SteamController.GetControllerState(m_deviceIndex, out state);

            // A failed read is treated as an all-zero state, so every button reads released and
            // every pad axis reads 0 instead of holding its last value.
            if (!gotState)
            {
                state = new SteamControllerState_t();
            }

            // Each button tests a single bit of ulButtons; for example ulButtons = 48 (16 + 32)
            // sets Button0 and Button1 pressed and leaves every other button released.
            m_buttons[Buttons.Button0].CurrentState.IsPressed = (state.ulButtons & 16uL) != 0uL;
            m_buttons[Buttons.Button1].CurrentState.IsPressed = (state.ulButtons & 32uL) != 0uL;
            m_buttons[Buttons.Button2].CurrentState.IsPressed = (state.ulButtons & 64uL) != 0uL;
            m_buttons[Buttons.Button3].CurrentState.IsPressed = (state.ulButtons & 128uL) != 0uL;
            m_buttons[Buttons.Touch0].CurrentState.IsPressed = (state.ulButtons & 256uL) != 0uL;
            m_buttons[Buttons.Touch1].CurrentState.IsPressed = (state.ulButtons & 512uL) != 0uL;
            m_buttons[Buttons.Touch2].CurrentState.IsPressed = (state.ulButtons & 1024uL) != 0uL;
            m_buttons[Buttons.Touch3].CurrentState.IsPressed = (state.ulButtons & 2048uL) != 0uL;
            m_buttons[Buttons.Menu].CurrentState.IsPressed = (state.ulButtons & 4096uL) != 0uL;
            m_buttons[Buttons.Steam].CurrentState.IsPressed = (state.ulButtons & 8192uL) != 0uL;
            m_buttons[Buttons.Escape].CurrentState.IsPressed = (state.ulButtons & 16384uL) != 0uL;
            m_buttons[Buttons.LeftClick].CurrentState.IsPressed = (state.ulButtons & 131072uL) != 0uL;
            m_buttons[Buttons.RightClick].CurrentState.IsPressed = (state.ulButtons & 262144uL) != 0uL;
            m_buttons[Buttons.LeftBumper].CurrentState.IsPressed = (state.ulButtons & 8uL) != 0uL;
            m_buttons[Buttons.RightBumper].CurrentState.IsPressed = (state.ulButtons & 4uL) != 0uL;
            m_buttons[Buttons.LeftTrigger].CurrentState.IsPressed = (state.ulButtons & 2uL) != 0uL;
            m_buttons[Buttons.RightTrigger].CurrentState.IsPressed = (state.ulButtons & 1uL) != 0uL;
            m_buttons[Buttons.BackLeft].CurrentState.IsPressed = (state.ulButtons & 32768uL) != 0uL;
            m_buttons[Buttons.BackRight].CurrentState.IsPressed = (state.ulButtons & 65536uL) != 0uL;

            // Signed 16-bit pad coordinates are divided by Int16.MaxValue (32767): sLeftPadX =
            // 16384 gives about 0.5, 32767 gives 1, and 0 gives 0.
            m_axis1D[Axis1D.LeftX].Value = ((float)state.sLeftPadX / (float)Int16.MaxValue);
            m_axis1D[Axis1D.LeftY].Value = ((float)state.sLeftPadY / (float)Int16.MaxValue);
            m_axis1D[Axis1D.RightX].Value = ((float)state.sRightPadX / (float)Int16.MaxValue);
            m_axis1D[Axis1D.RightY].Value = ((float)state.sRightPadY / (float)Int16.MaxValue);

            // Called only after all values are written, so base sampling runs on this call's data.
            base.Sample();
        }

        /// <summary>
        /// Queries Steam on every read and discards the returned state; unlike Sample, it does not
        /// run the client availability check first.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                SteamControllerState_t state;
                return SteamController.GetControllerState(m_deviceIndex, out state);
            }
        }
    }
}
