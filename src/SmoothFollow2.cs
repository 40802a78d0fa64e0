/*
 * Chase camera. Each FixedUpdate it moves toward a point behind or ahead of the target, set by the
 * active SFCameraProfile, and turns toward a spot in front of the target. Random shake is added to
 * the position. R on keyboard or Action3 on gamepad cycles the profiles. Hit shake is a timed
 * burst fed by AddShakeTime. Thrust shake is a steady magnitude that the ship sets each frame
 * through SetThrustShakeMag. Following pauses while the target is missing or inactive.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;
using ZenriVik;

[System.Serializable]
public class SFCameraProfile
{
    /// <summary>
    /// When set, the camera copies the target's pose with no offset, damping or shake.
    /// </summary>
    public bool followExactly;

    public float lookAhead;
    /// <summary>
    /// Distance is the offset along the target's forward axis and height the offset along its up
    /// axis, both in the target's local space.
    /// </summary>
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;

}

public class SmoothFollow2 : MonoBehaviour
{

    public Transform target;
    [SerializeField] private float _dogfightDistance;
    public float lookAhead = 0f;

    [SerializeField] private List<SFCameraProfile> _cameraProfiles;
    [SerializeField] private SFCameraProfile _lookBehindCameraProfile;

    /// <summary>
    /// Index into _cameraProfiles. SetCameraProfile does no range check, so callers must pass a
    /// valid index.
    /// </summary>
    private int _currentCameraProfile = 0;

    [SerializeField] private float _cameraShakeMagnitude = 1f;
    [SerializeField] private float _thrustShakeMagnitude = 1f;

    private float _shakeTime = 0f;
    private float _currentThrustShake = 0f;

    public void SetCameraProfile(int index)
    {
        _currentCameraProfile = index;
    }

    public void CycleCameraProfiles()
    {
        _currentCameraProfile++;
        // Wraps to 0 after the last profile. With 3 profiles, the order is 0, 1, 2, 0.
        if (_currentCameraProfile == _cameraProfiles.Count)
        {
            _currentCameraProfile = 0;
        }
    }

    void Update()
    {
        if (Preferences.ControlScheme == ControlSchemes.KeyboardAndMouse)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                CycleCameraProfiles();
            }
        }
        //Gamepad buttons
        else
        {
            if (InputManager.ActiveDevice.Action3.WasPressed)
            {
                CycleCameraProfiles();
            }
        }
    }

    public void AddShakeTime(float time)
    {
        // The value is divided by 40, so a damage of 2 adds 0.05 seconds of shake.
        _shakeTime += (time / 40);
    }

    public void EndShake()
    {
        _shakeTime = 0f;
        // Zeroing the magnitude means later AddShakeTime calls add time but no visible shake.
        _cameraShakeMagnitude = 0f;
    }

    public void SetThrustShakeMag(float thrust)
    {
        _currentThrustShake = _thrustShakeMagnitude * thrust;
    }

    private Vector3 ThrustShake()
    {
        var shakevector = Random.insideUnitSphere * _currentThrustShake;

        // Counts down the hit-shake timer alongside ShakeVector, clamped at zero.
        _shakeTime = Mathf.Max(0f, _shakeTime - Time.deltaTime);

        return shakevector;
    }

    private Vector3 ShakeVector()
    {
        if(_shakeTime <= 0f)
        {
            return new Vector3(0f,0f,0f);
        }

        var shakevector = Random.insideUnitSphere * _cameraShakeMagnitude;

        _shakeTime -= Time.deltaTime;

        return shakevector;
    }

    void FixedUpdate()
    {
        // Stops when the target is destroyed or deactivated, as after KillFighter.
        if (!target || !target.gameObject.activeSelf) return;

        SFCameraProfile cameraProfile = _cameraProfiles[_currentCameraProfile];

        if (cameraProfile.followExactly)
        {
            transform.position = target.position;
            transform.rotation = target.rotation;
            return;
        }

        //Calculate the CAMERA's position
        Vector3 wantedPos;
        // The profile's distance sets the back or front offset, and height the vertical one.
        var wantedHeight = cameraProfile.distance;

        if (cameraProfile.followBehind)
        {
            wantedPos = target.TransformPoint(0, cameraProfile.height, -wantedHeight);
        }
        else
        {
            wantedPos = target.TransformPoint(0, cameraProfile.height, wantedHeight);
        }


        // Shake is added after the lerp, so it offsets each step directly instead of being damped.
        transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime * cameraProfile.damping) + ShakeVector() + ThrustShake();

        if (cameraProfile.smoothRotation == true)
        {
            // The look point sits lookAhead units along the target's forward. The target's up is
            // passed so the camera rolls with it.
            var lookPos = target.position + (target.forward * cameraProfile.lookAhead) - transform.position;
            Quaternion wantedRotation = Quaternion.LookRotation(lookPos, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * cameraProfile.rotationDamping);
        }
        else
        {
            transform.LookAt(target.position + target.forward * cameraProfile.lookAhead, target.up);
        }
    }
}
