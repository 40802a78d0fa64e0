/*
 * Tracks one touch finger by listening to the static EasyTouch events and keeping only those whose
 * fingerIndex equals Order. Touch-down and touch-up events store time-stamped snapshots in a
 * history of up to 1024 entries. The code reads Retrieve(1) as the latest snapshot and Retrieve(2)
 * as the one before, which gives the current, previous, just-touched and just-released states. The
 * distance, displacement and velocity queries walk the stored entries whose time stamp lies within
 * a window capped by TouchDuration. BreadFingers advances TouchDuration each frame, and touch-up
 * resets it.
 */
namespace ZenriVik
{
	using System.Linq;
	using Engine;
	using UnityEngine;

    public class FingerState
    {
        public FingerState(int order)
        {
            Order = order;
            // Every instance receives every finger's events; each handler returns early unless the
            // gesture's finger index matches Order.
            EasyTouch.On_SimpleTap += OnSimpleTap;
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_TouchDown += OnTouchDown;
        }

        // NOTE: The very last frame that this object is touching will have an InchesTravelled value of 0,
        // so make sure to deal with that case (e.g. OnTouchUp, only think about the last valid frame)
        public Vector2 Position
        {
            get { return IsTouching ? m_fingerGestureLog.Retrieve(1).Gesture.position : Vector2.zero; }
        }

        #region EasyTouch TouchState Handlers

        ~FingerState()
        {
            // Removes the four handlers that the constructor added.
            EasyTouch.On_SimpleTap -= OnSimpleTap;
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_TouchDown -= OnTouchDown;
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Holds up to 1024 snapshots; both OnTouchDown and OnTouchUp add to it.
        /// </summary>
        private History<TouchSnapshot> m_fingerGestureLog = new History<TouchSnapshot>(1024);
        public int Order = -1;
        private TouchSnapshot _lastTouch;
    	private float m_elapsedTime;

        #endregion

        #region Properties

        public Vector2 LastTouchStartPos
        {
            get;
            set;
        }

        public float LastTouchStartTime
        {
            get;
            private set;
        }
        /// <summary>
        /// Seconds of the current touch. BreadFingers advances it, and both OnTouchUp and
        /// BreadFingers set it to 0 when the finger is not touching.
        /// </summary>
        public float TouchDuration
        {
            get;
            set;
        }

        public bool IsSwiping
        {
            get;
            private set;
        }

        public bool JustTapped
        {
            get;
            set;
        }

		public bool IsTouching
		{
			get
			{
                // False when the log is empty; otherwise the touching flag of the latest snapshot,
                // which is false after a touch-up event.
                return m_fingerGestureLog.Count != 0 
                    ? m_fingerGestureLog.Retrieve(1).Touching 
                    : false;
            }
		}

        public bool WasTouching
        {
            get
            {
                // Needs at least two snapshots, so with only one a first touch reads as just
                // touched.
                return m_fingerGestureLog.Count > 1 
                    ? m_fingerGestureLog.Retrieve(2).Touching 
                    : false;
            }
        }

        
        public bool JustTouched
        {
            get
            {
                return IsTouching && !WasTouching;
            }
        }

        public bool JustReleased
        {
            get
            {
                return !IsTouching && WasTouching;
            }
        }

        public Vector2 DeltaPositionInches
        {
            // Pixel delta divided by the screen DPI: 80 pixels at 160 DPI is half an inch.
            get { return DeltaPosition / TouchscreenExtensions.Dpi; }
        }

        public Vector2 DeltaPosition
        {
            get
            {
                if (IsTouching && m_fingerGestureLog.Count > 0)
                {
                    return m_fingerGestureLog.Retrieve(1).Gesture.deltaPosition;
                }
                return Constants.Vector2.Zero;
            }
        }

        public TouchSnapshot LastTouchGesture
        {
            get { return _lastTouch; }
        }

		public bool TouchStartedInsideRect(RectTransform rect)
		{
			// Uses the start position recorded by OnTouchStart, but only while the finger is
			// currently touching.
			return IsTouching && rect.ContainsScreenPoint(LastTouchStartPos);
		}

        public bool IsInsideRect(RectTransform rect)
        {
            return IsTouching && rect.ContainsScreenPoint(Position);
        }

        #endregion

        public float InchesTravelled(float time)
        {
            return DistanceOverTime(time) / TouchscreenExtensions.Dpi;
        }

        public Vector2 DisplacementOverTime(float time)
        {
            Vector2 totalDisplacement = Vector2.zero;
            // The window never exceeds the current touch, so asking for 0.5 s while TouchDuration
            // is 0.2 s only sums the last 0.2 s.
            float queryTime = Mathf.Min(time, TouchDuration);
            var recentSnapshots = m_fingerGestureLog.Entries.Where(entry => Time.timeSinceLevelLoad - entry.Time <= queryTime);
            int gestureCount = 0;
            foreach (TouchSnapshot snapshot in recentSnapshots)
            {
                if (!snapshot.Touching)
                {
                    // Stops at the first non-touching snapshot in entry order, rather than
                    // skipping it as the other queries do.
                    break;
                }

                Vector2 delta = snapshot.Gesture.deltaPosition;
                totalDisplacement += delta;
                gestureCount++;
            }

            return totalDisplacement;
        }

        public float InchesTravelledSinceTouch { get; set; }

        public Vector2 DisplacementSinceTouch()
        {
            return IsTouching ? DisplacementOverTime(TouchDuration) : Vector2.zero;
        }

        public float DistanceOverFrames(int frameCount)
        {
            float totalDistanceSquared = 0f;

            var backlog = new System.Collections.Generic.List<TouchSnapshot>(frameCount);
            // Takes the first frameCount entries in the history's list order, or all of them if
            // fewer exist.
            backlog.AddRange(m_fingerGestureLog.Entries.GetRange(0, Mathf.Min(frameCount, m_fingerGestureLog.Entries.Count)));
            foreach (TouchSnapshot snapshot in backlog)
            {
                if (!snapshot.Touching)
                {
                    continue;
                }

                Vector2 delta = snapshot.Gesture.deltaPosition;
                // Sums the squared deltas and takes one root: deltas (3,0) and (0,4) give 5, not
                // the path length of 7.
                totalDistanceSquared += delta.sqrMagnitude;
            }

            return Mathf.Sqrt(totalDistanceSquared);
        }

        public float DistanceOverTime(float time)
        {
            float totalDistanceSquared = 0f;
            float queryTime = Mathf.Min(time, TouchDuration);
            var recentSnapshots = m_fingerGestureLog.Entries.Where(entry => Time.timeSinceLevelLoad - entry.Time <= queryTime);

            foreach (TouchSnapshot snapshot in recentSnapshots)
            {
                if (!snapshot.Touching)
                {
                    continue;
                }

                Vector2 delta = snapshot.Gesture.deltaPosition;
                totalDistanceSquared += delta.sqrMagnitude;
            }

            return Mathf.Sqrt(totalDistanceSquared);
        }

        public Vector2 AverageVelocityOverTime(float time)
        {
            Vector2 totalDisplacement = Vector2.zero;
            float queryTime = Mathf.Min(time, TouchDuration);
            var recentSnapshots = m_fingerGestureLog.Entries.Where(entry => Time.timeSinceLevelLoad - entry.Time <= queryTime);
            int gestureCount = 0;
            foreach (TouchSnapshot snapshot in recentSnapshots)
            {
                if (!snapshot.Touching)
                {
                    continue;
                }

                Vector2 delta = snapshot.Gesture.deltaPosition;
                totalDisplacement += delta;
                gestureCount++;
            }

            // The mean pixel delta per touching snapshot, not per second: deltas (2,0) and (4,2)
            // give (3,1).
            return gestureCount == 0 ? Vector2.zero : totalDisplacement / gestureCount;
        }

        private void OnSimpleTap(Gesture gesture)
        {
            if (gesture.fingerIndex != Order)
            {
                return;
            }

            JustTapped = true;
        }

        private void OnTouchStart(Gesture gesture)
        {
            if (gesture.fingerIndex != Order)
            {
                return;
            }

            LastTouchStartPos = gesture.position;
            // Uses the same clock as the snapshot time stamps.
            LastTouchStartTime = Time.timeSinceLevelLoad;
        }

        private void OnTouchUp(Gesture gesture)
        {
            if (gesture.fingerIndex != Order)
            {
                return;
            }

            m_fingerGestureLog.Store(new TouchSnapshot(Time.timeSinceLevelLoad, false, gesture.position, gesture));
            // Ends the touch for the time-window queries, which cap their window at TouchDuration.
            TouchDuration = 0f;
        }

        private void OnTouchDown(Gesture gesture)
        {
            if (gesture.fingerIndex != Order)
            {
                return;
            }

            // Stamped with time since level load, the same clock the time-window queries compare
            // against.
            var touchSnapshot = new TouchSnapshot(Time.timeSinceLevelLoad, true, gesture.position, gesture);
            m_fingerGestureLog.Store(touchSnapshot);
            _lastTouch = touchSnapshot;
        }
    }
}
