/*
 * Implements input contexts that expose devices, named axes and gestures only while the base
 * context reports itself valid. The non-generic class asks the InputProvider for each device and
 * falls back to a private DummyInputContext when the device is absent or disconnected, or when the
 * context is invalid; named axes fall back to a shared empty axis. The generic class adds gestures
 * keyed by TGesture: UpdateBindings calls the virtual Define hooks for each device the provider
 * has, so that subclasses can attach triggers. Update then polls those triggers, and registered
 * handlers run when a trigger fires. InputProvider must be set before any of this is used.
 */
namespace Engine.Input
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Devices;
    using Devices.Generic;
    using Devices.XBox360;
    using Devices.Controllers.SteamController;
    using Devices.Mouse;
    using UnityEngine;

    public abstract class InputContext : Context, IInputContext
    {
        protected InputContext()
        {
        }

        protected InputContext(CriteriaPredicate criteria)
            : base(criteria)
        {
		}

		protected InputContext(IInputProvider deviceProvider, CriteriaPredicate criteria)
            : base(criteria)
		{
			InputProvider = deviceProvider;
		}

        private static readonly EmptyInputAxis s_dummyInputAxis = new EmptyInputAxis();

        public IKeyboard Keyboard
        {
          get
          {
                IKeyboard keyboard = null;
                // The real device is returned only when the provider has it, it is connected and
                // the context is valid; otherwise the dummy keyboard comes back, so callers get an
                // object that reads no input instead of null.
                if (InputProvider.GetDevice(out keyboard) && keyboard.IsConnected && IsValid) 
                {
                    return keyboard;
                }
                return m_dummyContext.Keyboard;
          }
        }

        public IGenericConsoleGamepad GenericGamepad
        {
          get
          {
                GenericGamepad gamepad = null;
                if (InputProvider.GetDevice(out gamepad) && gamepad.IsConnected && IsValid) 
                {
                    return gamepad;
                }
                return m_dummyContext.GenericGamepad;
          }
        }

        public IXbox360Gamepad Xbox360Gamepad
        {
            get
            {
                IXbox360Gamepad xbox360Gamepad = null;
                if (InputProvider.GetDevice(out xbox360Gamepad) && xbox360Gamepad.IsConnected && IsValid) 
                {
                    return xbox360Gamepad;
                }
                return m_dummyContext.Xbox360Gamepad;
            }
        }

        public IMouse Mouse
        {
            get
            {
                IMouse mouse = null;
                if (InputProvider.GetDevice(out mouse) && mouse.IsConnected && IsValid) 
                {
                    return mouse;
                }

                return m_dummyContext.Mouse;
            }
        }
        
        /// <summary>
        /// The setter does no checking; the device getters and UpdateBindings call GetDevice on
        /// this value directly, so it must be non-null before they run.
        /// </summary>
        public IInputProvider InputProvider
        {
            get { return m_inputProvider; }
            set { m_inputProvider = value; }
        }

        /// <summary>
        /// An unknown name and an invalid context both yield the shared empty axis, which reads 0,
        /// so callers need no null check.
        /// </summary>
        public IInputAxis Axis(string axisName)
        {
            IInputAxis axis = null;
            if (IsValid && m_virtualAxis.TryGetValue(axisName, out axis))
            {
                return axis;
            }
            return s_dummyInputAxis;
        }

        /// <summary>
        /// A second definition under the same name replaces the first and logs a warning rather
        /// than throwing.
        /// </summary>
        protected void DefineAxis(string axisName, IInputAxis axis)
        {
            if (m_virtualAxis.ContainsKey(axisName))
            {
                m_virtualAxis[axisName] = axis;
                Debug.LogWarning(String.Format("Duplicate axis named '{0}' defined.  Overwriting", axisName));
            }
            else
            {
                m_virtualAxis.Add(axisName, axis);
            }
        }

        public virtual void Initialise()
        {
        }

        /// <summary>
        /// Forwards to the IsValid and Enabled members that the base context supplies.
        /// </summary>
        bool IInputContext.IsValid { get { return IsValid; } }

        event Action IInputContext.Enabled
        {
            add { Enabled += value; }
            remove { Enabled -= value; }
        }

        /// <summary>
        /// Each InputContext owns its own DummyInputContext, although the dummy devices that it
        /// returns are static and shared.
        /// </summary>
        private DummyInputContext m_dummyContext = new DummyInputContext();
        private IInputProvider m_inputProvider;
        /// <summary>
        /// Maps axis names to axes; subclasses fill it through DefineAxis.
        /// </summary>
        private Dictionary<string, IInputAxis> m_virtualAxis = new Dictionary<string, IInputAxis>();
    }

    public abstract class InputContext<TGesture> : InputContext, IInputContext<TGesture>
    {
        protected InputContext()
        {
        }

        protected InputContext(CriteriaPredicate criteria)
            : base(criteria)
        {
        }

        protected InputContext(IInputProvider deviceProvider, CriteriaPredicate criteria) 
            : base(criteria)
        {
            InputProvider = deviceProvider;
        }
		
		/// <summary>
		/// Clears every trigger first, so rebinding after a device change does not stack triggers.
		/// The keyboard-and-mouse hook runs only when the provider has both devices; each gamepad
		/// type and the Steam Controller get their own hook. Declared gestures and their handlers
		/// survive; only their triggers are replaced.
		/// </summary>
		public void UpdateBindings()
		{
            ClearBindings();
            
            // Keyboard & mouse
            IKeyboard keyboard = null;
			IMouse mouse = null;
			if (InputProvider.GetDevice(out keyboard) && InputProvider.GetDevice(out mouse) )
			{
				DefineKeyboardAndMouseGestures( keyboard, mouse);
			}
			// Generic gamepad
			IGenericConsoleGamepad genericGamepad = null;
			if (InputProvider.GetDevice(out genericGamepad))
			{
				DefineGenericGamepadBindings(genericGamepad);
			}
			// Xbox 360 gamepad
			IXbox360Gamepad xbox360GamePad = null;
			if (InputProvider.GetDevice(out xbox360GamePad)) 
			{
				DefineXbox360GamepadGestures(xbox360GamePad);
			}

            // Steam Controller
            ISteamController steamController = null;
            if (InputProvider.GetDevice(out steamController))
            {
                DefineSteamControllerGestures(steamController);
            }
		}
		
        /// <summary>
        /// Detaches each gesture's triggers and removes them from GestureEngine; the gesture
        /// entries and their handlers stay in place.
        /// </summary>
        public void ClearBindings()
        {
            foreach (KeyValuePair<TGesture, GestureHandler> kvp in m_gestureHandlers)
			{
                kvp.Value.ClearBindings();
        }
        }

    // BINDINGS

    public bool IsPerformingAny(params TGesture[]	gestures)
    {
      // True as soon as one listed gesture is performing; an empty list gives false.
      return gestures.Any(IsPerforming);
    }

    /// <summary>
    /// Returns false for a gesture that was never declared or defined, and also while the context
    /// is invalid, whatever the trigger state is.
    /// </summary>
    public bool IsPerforming(TGesture gesture)
    {
      IGestureTracker<TGesture> g = Gesture(gesture);
      return (g != null) && IsValid ? g.IsPerforming : false;
    }

    /// <summary>
    /// Bindings are built during this call, after the base initialisation, so the provider must
    /// already be set and the virtual Define hooks run here.
    /// </summary>
    public override void Initialise()
    {
      base.Initialise();
      UpdateBindings();
    }

    /// <summary>
    /// Polls every gesture's triggers after the base update, so IsPerforming reflects the current
    /// trigger state.
    /// </summary>
    public override void Update()
    {
      base.Update();
      UpdateGestures();
    }

    public void ListenForGestures(Action<InputGesture, TGesture> handler, params TGesture[] gestures)
    {
      foreach (TGesture gesture in gestures)
      {
        ListenForGesture(gesture, handler);
      }
    }

    /// <summary>
    /// A gesture with no entry is silently ignored, so declare or define it before listening.
    /// </summary>
    public void ListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler)
    {
      IGestureTracker<TGesture> g = Gesture(gesture);
      if (g != null)
        g.AddHandler(handler);
    }

    public void UnListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler)
    {
      IGestureTracker<TGesture> g = Gesture(gesture);
      if (g !=null)
        g.RemoveHandler(handler);
    }

    /// <summary>
    /// The handler runs only when precondition returns true at the moment the trigger fires.
    /// </summary>
    public void ListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler, Func<bool> precondition)
    {
      IGestureTracker<TGesture> g = Gesture(gesture);
      if (g != null)
        g.AddHandler(handler, precondition);
    }

    /// <summary>
    /// Returns null for a gesture that has no handler entry.
    /// </summary>
    public IGestureTracker<TGesture> Gesture(TGesture gesture)
    {
      GestureHandler tracker = null;
      if (m_gestureHandlers.TryGetValue(gesture, out tracker))
      {
        return tracker;
      }
      return null;
    }

    protected virtual void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
    { }
    protected virtual void DefineXbox360GamepadGestures(IXbox360Gamepad xbox360Gamepad)
    { }
    protected virtual void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
    { }
    protected virtual void DefineSteamControllerGestures(ISteamController controller)
    { }

    private void UpdateGestures()
    {
      foreach (KeyValuePair<TGesture, GestureHandler> kvp in m_gestureHandlers)
      {
          kvp.Value.Update();
      }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the gesture is already declared, unlike
    /// DefineGesture, which reuses the existing entry.
    /// </summary>
    protected IGestureDecleration DeclareGesture(TGesture gesture)
    {
        GestureHandler handler = new GestureHandler(this, gesture);
        m_gestureHandlers.Add(gesture, handler);
        return handler;
    }

    /// <summary>
    /// Creates the gesture entry on first use, then subscribes it to each trigger; calling this
    /// twice with the same trigger subscribes that trigger twice.
    /// </summary>
    protected void DefineGesture(TGesture gesture, params IGestureListener[] triggers)
    {
      GestureHandler handler = null;
      if (!m_gestureHandlers.TryGetValue(gesture, out handler))
      {
        handler = new GestureHandler(this, gesture);
        m_gestureHandlers.Add(gesture, handler);
      }
      handler.AddTrigger(triggers);
    }

    // A type aware conditional action monitor
    // exists only in the context of a single instantiation of <TGesture> enum
    private class GestureHandler : IGestureTracker<TGesture>, IGestureDecleration
    {
      public GestureHandler(InputContext<TGesture> context, TGesture gesture)
      {
        m_context = context;
        m_gesture = gesture;
      }

      public GestureHandler(InputContext<TGesture> context, TGesture gesture, Action<InputGesture, TGesture> handler)
          : this(context, gesture)
      {
        AddHandler(handler);
      }

      public bool IsPerforming
      {
        get { return m_performing; }
      }

      public void AddTrigger(params IGestureListener[] triggers)
      {
        foreach (IGestureListener trigger in triggers)
        {
          trigger.Handlers += OnTrigger;
          m_triggers.Add(trigger);
        }
      }

      public void RemoveTrigger(IGestureListener trigger)
      {
        trigger.Handlers -= OnTrigger;
        m_triggers.Remove(trigger);
      }

      /// <summary>
      /// Records the trigger's performing state even when the context is invalid, but notifies
      /// handlers only while it is valid.
      /// </summary>
      void OnTrigger(InputGesture obj)
      {
        m_performing = obj.IsPerforming;
        if (m_context.IsValid)
        {
          Notify(obj, m_gesture);
        }
      }

      /// <summary>
      /// Unsubscribes before removing, so a trigger that outlives this context no longer calls back
      /// into it.
      /// </summary>
      public void ClearBindings()
      {
        foreach (var trigger in m_triggers)
        {
          trigger.Handlers -= OnTrigger;
          GestureEngine.Remove(trigger);
        }

        m_triggers.Clear();
      }

      private void Notify(InputGesture source, TGesture gesture)
      {
        foreach (HandlerInfo info in m_handlers)
        {
          // A handler with no precondition always runs; otherwise the precondition is evaluated on
          // each event.
          if (info.Precondition == null || info.Precondition())
          {
            info.Handler(source, gesture);
          }
        }
      }

      public void AddHandler(Action<InputGesture, TGesture> handler, Func<bool> preconditions)
      {
        m_handlers.Add(new HandlerInfo(handler, preconditions));
      }

      public void AddHandler(Action<InputGesture, TGesture> handler)
      {
        m_handlers.Add(new HandlerInfo(handler));
      }

      /// <summary>
      /// Performing is true if any trigger is performing, and the loop stops at the first one that
      /// is. With no triggers it stays false.
      /// </summary>
      public void Update()
      {
        m_performing = false;

        foreach (IGestureListener h in m_triggers)
        {
          m_performing = h.IsPerforming;
          if (m_performing)
          {
            break;
          }
        }
      }

      private struct HandlerInfo
      {
        public readonly Action<InputGesture, TGesture> Handler;
        public readonly Func<bool> Precondition;

        public HandlerInfo(Action<InputGesture, TGesture> handler)
        {
          Precondition = null;
          Handler = handler;
        }

        /// <summary>
        /// Chains to the one-argument constructor, which leaves Precondition null, and then sets
        /// it.
        /// </summary>
        public HandlerInfo(Action<InputGesture, TGesture> handler, Func<bool> precondition)
            : this(handler)
        {
          Precondition = precondition;
          Handler = handler;
        }
      }
      private bool m_performing;
      private InputContext<TGesture> m_context;
      private TGesture m_gesture;
      private List<HandlerInfo> m_handlers = new List<HandlerInfo>();
      private List<IGestureListener> m_triggers = new List<IGestureListener>();
    }

    /// <summary>
    /// Holds one handler per gesture value; rebinding changes a handler's triggers, not this map.
    /// </summary>
    private Dictionary<TGesture, GestureHandler> m_gestureHandlers 
        = new Dictionary<TGesture, GestureHandler>();

  }
}
