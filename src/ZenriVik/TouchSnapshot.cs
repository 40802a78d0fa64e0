/*
 * One record in a finger's touch history: the time stamp, whether the finger was down, its
 * position and the EasyTouch gesture it came from.
 */
using UnityEngine;

namespace ZenriVik
{
    public class TouchSnapshot
    {
        public bool Touching;
        public Vector2 Position;
        public float Time;
        public Gesture Gesture;

        public TouchSnapshot(float time, bool isTouching, Vector2 position, Gesture gesture)
        {
            Time = time;
            Touching = isTouching;
            Position = position;
            Gesture = gesture;
        }
    }
}
