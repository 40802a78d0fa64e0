/*
 * Estimates jerk as the change in accelerometer reading per second between frames, and raises
 * Jerked when its magnitude exceeds JerkThreshold. It also copies the gyro's user acceleration and
 * gravity every frame.
 */
namespace ZenriVik
{
    using System;
	using Engine;
    using UnityEngine;

    public class AccelerometerJerkSensor : MonoBehaviour
    {
        public Vector3 Jerkiness;
        public float Speed;

        public Vector3 GyroAccel;
        public Vector3 GyroGravity;

        public float JerkThreshold;
        private Vector3 _previousAcceleration;

        // Use this for initialization
        private void Start()
        {
            _previousAcceleration = UnityEngine.Input.acceleration;
        }

        // Update is called once per frame
        private void Update()
        {
            // A change of magnitude 0.5 over a 0.02 s frame gives a Speed of 25.
            Jerkiness = (UnityEngine.Input.acceleration - _previousAcceleration) / Time.deltaTime;
            Speed = Jerkiness.magnitude;

            if (Speed > JerkThreshold)
            {
                Jerked.SafeInvoke(this);
            }
            _previousAcceleration = UnityEngine.Input.acceleration;

            GyroAccel = UnityEngine.Input.gyro.userAcceleration;
            GyroGravity = UnityEngine.Input.gyro.gravity;
        }

        public event Action<AccelerometerJerkSensor> Jerked;
    }
}
