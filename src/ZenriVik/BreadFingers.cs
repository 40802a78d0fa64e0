/*
 * Holds four finger trackers with orders 0 to 3 and offers them as one enumerable set. Each Update
 * adds frame time and travelled inches to every touching finger, zeroes both values on the others,
 * and rebuilds the list behind TouchCount. The query methods search the finger list built in
 * Awake, filtering by a predicate and optionally excluding given fingers. The longest and shortest
 * variants rank the matches by TouchDuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;

namespace ZenriVik
{
    public class BreadFingers : MonoBehaviour, IEnumerable<FingerState>
    {
        #region Member Variables

        [HideInInspector]
        public FingerState Finger1 = new FingerState(0);
        [HideInInspector]
        public FingerState Finger2 = new FingerState(1);
        [HideInInspector]
        public FingerState Finger3 = new FingerState(2);
        [HideInInspector]
        public FingerState Finger4 = new FingerState(3);

        private List<FingerState> _fingers;
        /// <summary>
        /// Refilled in every Update, so TouchCount reflects the last Update rather than live
        /// touches.
        /// </summary>
        private List<FingerState> _touchingFingers = new List<FingerState>(4);
        private float m_elapsedTime;

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void Awake()
        {
            _fingers = new List<FingerState>()
            {
                Finger1,
                Finger2,
                Finger3,
                Finger4
            };
        }

        public void Update()
        {
            _touchingFingers.Clear();
            foreach (FingerState finger in _fingers)
            {
                if (finger.IsTouching)
                {
                    finger.TouchDuration += Time.deltaTime;
                    // Adds this frame's movement in inches, so the total is a path length rather
                    // than a straight-line distance.
                    finger.InchesTravelledSinceTouch += finger.DeltaPositionInches.magnitude;
                    _touchingFingers.Add(finger);
                }
                else
                {
                    finger.TouchDuration = 0f;
                    finger.InchesTravelledSinceTouch = 0f;
                }
            }
        }

        public FingerState ByIndex(int fingerIndex)
        {
            // Order is the EasyTouch finger index, so indices outside 0 to 3 return null.
            return Find(finger => finger.Order == fingerIndex);
        }

        public int TouchCount
        {
            get { return _touchingFingers.Count; }
        }

        public int Count(Predicate<FingerState> predicate)
        {
            return _fingers.FindAll(predicate).Count;
        }

        public FingerState Find(Predicate<FingerState> predicate)
        {
            // Returns null rather than throwing if called before Awake has built the list.
            return _fingers == null ? null : _fingers.Find(predicate);
        }

        /// <summary>
        /// Appends to out_found without clearing it, and returns true only when at least one
        /// non-excluded finger was added. Exclusions are matched by reference.
        /// </summary>
        public bool FindAll(Predicate<FingerState> predicate, ref List<FingerState> out_found, params FingerState[] exclusions)
        {
            bool found = false;
            var initialFound = _fingers == null ? new List<FingerState>() : _fingers.FindAll(predicate);
            foreach (var fingerState in initialFound)
            {
                bool excluded = false;
                foreach (var exclusion in exclusions)
                {
                    if (exclusion == fingerState)
                    {
                        excluded = true;
                        break;
                    }
                }
                if (excluded)
                {
                    continue;
                }
                found = true;
                out_found.Add(fingerState);
            }
            return found;
        }

        public FingerState FindTouchingLongest(Predicate<FingerState> predicate, params FingerState[] exclusions)
        {
            var findTouchingLongest = this.FindAll(predicate, exclusions).OrderByDescending(finger => finger.TouchDuration).ToList();
            // Returns null when no finger matches; otherwise the first entry after sorting, which
            // has the largest TouchDuration.
            return findTouchingLongest.Count == 0 ? null : findTouchingLongest[0];
        }

        public FingerState FindTouchingShortest(Predicate<FingerState> predicate, params FingerState[] exclusions)
        {
            var findTouchingShortest = this.FindAll(predicate, exclusions).OrderBy(finger => finger.TouchDuration).ToList();
            return findTouchingShortest.Count == 0 ? null : findTouchingShortest[0];
        }

        public IEnumerator<FingerState> GetEnumerator()
        {
            return _fingers.GetEnumerator();
        }
    }
}
