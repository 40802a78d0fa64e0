/*
 * Turns gamepad input into camera rotation each frame. The right stick yields per-frame yaw and
 * pitch deltas. These go to the assigned OrbitCamera and, when the game permits camera input, also
 * to the third-person camera's accumulated angles. The D-pad drives a separate look-around camera
 * that returns to zero when released. Camera references are found lazily from the loaded bread and
 * cached, and gamepad inversion comes from player preferences when it has been saved.
 */
using Engine;

using Engine.Input.Devices.Generic;

using Engine.Utility;

using UnityEngine;

using InControl;

public class CameraControl : MonoBehaviour
{
    [SerializeField]
    private InputInterface _input;

    public float distance = 10.0f;
    
    public float xSpeedMac = 2.5f;
    public float ySpeedMac = 1.2f;

    public float xSpeedWindows = 2.5f;
    public float ySpeedWindows = 1.2f;
    
    /// <summary>
    /// Returns the Mac value only for the macOS standalone and web players; every other platform
    /// uses the Windows value.
    /// </summary>
    public float xSpeed
    {
        get
        {
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return xSpeedMac;
            }
            return xSpeedWindows;
        }
    }

    public float ySpeed
    {
        get
        {
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return ySpeedMac;
            }
            return ySpeedWindows;
        }
    }

    public OrbitCamera Camera;
    public Engine.Cameras.ThirdPersonCamera intelligentCamera;
    public Transform target;

    /// <summary>
    /// Per-frame rotation deltas that Update overwrites from the stick, not accumulated angles.
    /// </summary>
    private float x = 0.0f;
    private float y = 0.0f;

    public float smoothing = 6f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public bool autoRotate = false;
    public float autoRotateSpeed = 1f;
    public float autoRotateMin = -30.0f;
    public float autoRotateMax = 30f;

    public bool flipX = false;
    public bool flipY = false;

    private int autoRotateDirection = 1;

    private GameCamera m_gameCamera;

    private void OnEnable()
    {
        if (intelligentCamera == null)
        {
            GetCameraReference();
        }

        // A stored preference overrides the inspector flag only when its key exists; any nonzero
        // int means inverted.
        if (PlayerPrefs.HasKey("InvertXGamepad"))
        {
            flipX = PlayerPrefs.GetInt("InvertXGamepad") != 0 ? true : false;
        }
        if (PlayerPrefs.HasKey("InvertYGamepad"))
        {
            flipY = PlayerPrefs.GetInt("InvertYGamepad") != 0 ? true : false;
        }
    }

    /// <summary>
    /// Get GameCamera reference.
    /// </summary>
    private void GetCameraReference()
    {
        // The search runs only until a camera is cached. Because Update calls this every frame,
        // FindObjectOfType repeats each frame for as long as no bread camera exists.
        if (m_gameCamera == null)
        {
            PlayableBread loadedBread = FindObjectOfType<PlayableBread>();

            // If a bread is loaded
            if (loadedBread != null && loadedBread.Bread != null)
            {
                // Set the bread to free roam
                loadedBread.EnsureFreeRoamBreadInitialized();

                // Get the game camera
                m_gameCamera = loadedBread.Bread.Camera;

                // An intelligentCamera assigned in the inspector is kept rather than replaced.
                if (m_gameCamera != null && intelligentCamera == null)
                {
                    // Grab intelligent camera
                    this.intelligentCamera = m_gameCamera.PlayCamera;
                }
            }
        }
    }

    private void OnLevelWasLoaded(int loadedLevel)
    {
        GetCameraReference();
    }

    protected void Update()
    {
        GetCameraReference();
        
        if (this.target)
        {
            var scrollDelta = InputManager.ActiveDevice.RightStick;

            // The delta scales with deltaTime, so the rotation rate is per second. Example: stick
            // X 0.5, xSpeed 2.5 and deltaTime 0.02 give x = 0.025, or -0.025 with flipX.
            x = scrollDelta.X*xSpeed*Time.deltaTime*(flipX ? -1 : 1);
            y = scrollDelta.Y*(ySpeed*Time.deltaTime*(flipY ? -1 : 1));

            // Clamp the y angles
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            // D-pad look-around controls
            if (m_gameCamera != null && m_gameCamera.LookAroundCamera != null)
            {
                var gamepad = _input.Device<IGenericConsoleGamepad>();
                var dpad = gamepad.Axis2D(Axis2D.Dpad);
                float rightStickX = dpad.X;
                float rightStickY = dpad.Y;

                // D-pad up and down become pitch, negated so that pressing up gives a negative
                // pitch delta; left and right become yaw.
                Vector3 dx = new Vector3(-rightStickY * (ySpeed * Time.deltaTime),
                    rightStickX * xSpeed * Time.deltaTime, 0.0f);

                // Releasing the D-pad resets pitch and yaw to zero at once, so the look-around
                // view holds only while the pad is pressed.
                if (dx.x.AlmostEquals(0.0f) && dx.y.AlmostEquals(0.0f))
                {
                    m_gameCamera.LookAroundCamera.Pitch = 0.0f;
                    m_gameCamera.LookAroundCamera.Yaw = 0.0f;
                }
                else
                {
                    m_gameCamera.LookAroundCamera.Pitch += dx.x;
                    m_gameCamera.LookAroundCamera.Yaw += dx.y;
                }
            }
        }

        if (Camera != null)
        {
            // The vertical delta y goes in the first component and the horizontal delta x in the
            // second.
            Camera.Orbit(new Vector3(y, x, 0));
        }
        // The orbit camera above turns whenever it is set; the third-person camera turns only
        // while GameManager permits camera input.
        if (intelligentCamera != null && GameManager.Instance.PermitCameraInput)
        {
            intelligentCamera.angleX += x;
            intelligentCamera.angleY += y;
        }
    }

    /// <summary>
    /// Wraps the angle by at most one turn, then clamps it. With limits -20 and 80, 370 becomes 10
    /// and stays 10, while -400 becomes -40 and clamps to -20.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
