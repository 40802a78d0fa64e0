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
            _previousAcceleration = Input.acceleration;
        }

        // Update is called once per frame
        private void Update()
        {
            Jerkiness = (Input.acceleration - _previousAcceleration) / Time.deltaTime;
            Speed = Jerkiness.magnitude;

            if (Speed > JerkThreshold)
            {
                Jerked.SafeInvoke(this);
            }
            _previousAcceleration = Input.acceleration;

            GyroAccel = Input.gyro.userAcceleration;
            GyroGravity = Input.gyro.gravity;
        }

        public event Action<AccelerometerJerkSensor> Jerked;
    }
}
