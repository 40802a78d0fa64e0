/*
 * Turns mouse drags into camera rotation. Holding the right button orbits the assigned OrbitCamera
 * and, when the game permits camera input, the third-person camera too. Holding the middle button
 * drives the look-around camera, and with neither button held the look-around resets to zero.
 * Deltas are scaled by a sensitivity preference mapped between two multipliers, then by platform
 * speed and deltaTime. Mouse inversion comes from player preferences, and the game camera is found
 * from the loaded bread and cached.
 */
using System;

using Engine;

using UnityEngine;

public class MouseCameraControl : MonoBehaviour
{
    public OrbitCamera Camera;
    public Engine.Cameras.ThirdPersonCamera intelligentCamera;
    public Transform target;

    public bool flipX = false;
    public bool flipY = false;

    public float xSpeedMac = 2.5f;
    public float ySpeedMac = 1.2f;

    public float xSpeedWindows = 2.5f;
    public float ySpeedWindows = 1.2f;

    public float MinSurfaceDistance = 1.0f;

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

    private int autoRotateDirection = 1;

    private UserInputInterface _inputInterface;

    /// <summary>
    /// 0 maps to _minSensitivityMultiplier and 1 maps to _maxSensitivityMultiplier; Start
    /// overwrites the inspector value from preferences.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float Sensitivity;

    [SerializeField] private float _minSensitivityMultiplier;
    [SerializeField] private float _maxSensitivityMultiplier;

    private void OnEnable()
    {
        if (intelligentCamera == null)
        {
            GetCameraReference();
        }

        // A stored preference overrides the inspector flag only when its key exists; nonzero means
        // inverted.
        if (PlayerPrefs.HasKey("InvertXMouse"))
        {
            flipX = PlayerPrefs.GetInt("InvertXMouse") != 0 ? true : false;
        }
        if (PlayerPrefs.HasKey("InvertYMouse"))
        {
            flipY = PlayerPrefs.GetInt("InvertYMouse") != 0 ? true : false;
        }
    }

    //--
    //-- Search the scene for PlayableBread
    //--
    private GameCamera m_gameCamera;

    /// <summary>
    /// Check if a bread was already loaded into the scene. If so, cache its camera.
    /// </summary>
    internal void GetCameraReference()
    {
        // Searches only until a camera is cached, and keeps an intelligentCamera assigned in the
        // inspector.
        if (m_gameCamera == null)
        {
            PlayableBread loadedBread = FindObjectOfType<PlayableBread>();
            if (loadedBread != null)
            {
                m_gameCamera = loadedBread.Bread.Camera;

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

    private void Start()
    {
        Sensitivity = ZenriVik.Preferences.MouseViewSensitivity;
    }

    protected void Update()
    {
        // Nothing happens unless a target is set, the game is playing and the game camera is
        // cached or can be found.
        if (this.target && Application.isPlaying)
        {
            GetCameraReference();

            // @"Finally, in instances where we reloaded during gameplay, the game camera will needlessly be null. Sigh.
            if (m_gameCamera == false) {
                return;
            }
            if (m_gameCamera.LookAroundCamera == false) {
                return;
            }

            // Inversion is folded into these local speeds, which shadow the properties inside this
            // block.
            float xSpeed = (this.flipX == false) ? this.xSpeed : -this.xSpeed;
            float ySpeed = (this.flipY == false) ? this.ySpeed : -this.ySpeed;

            float x, y;
            if (Input.GetMouseButton(1))
            {
                Vector2 mouseDelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                // Example: multipliers 0.5 and 2 with Sensitivity 0.5 give 1.25, which scales the
                // raw mouse delta before speed and deltaTime are applied.
                float lerpFactor = Mathf.Lerp(_minSensitivityMultiplier, _maxSensitivityMultiplier, Sensitivity);
                mouseDelta *= lerpFactor;
                x = mouseDelta.x * (xSpeed * Time.deltaTime);
                y = mouseDelta.y * (ySpeed * Time.deltaTime);

                // The pitch delta comes first as the negated vertical movement and the yaw delta
                // second, the same order CameraControl passes.
                Vector3 dx = new Vector3(-y, x, 0);

                if (Camera != null) {    
                    Camera.Orbit(dx);
                }

                if (intelligentCamera != null && GameManager.Instance.PermitCameraInput)
                {
                    // The third-person camera takes the yaw on angleX and the pitch on angleY.
                    intelligentCamera.angleX += dx.y;
                    intelligentCamera.angleY += dx.x;
                }
            }
            else if (Input.GetMouseButton(2))
            {
                Vector2 mouseDelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                float lerpFactor = Mathf.Lerp(_minSensitivityMultiplier, _maxSensitivityMultiplier, Sensitivity);
                mouseDelta *= lerpFactor;
                // Uses this.xSpeed and this.ySpeed, so the look-around ignores the inversion
                // settings.
                Vector3 dx = new Vector3(-mouseDelta.y * (this.ySpeed * Time.deltaTime),
                    mouseDelta.x * this.xSpeed * Time.deltaTime, 0.0f);

                m_gameCamera.LookAroundCamera.Pitch += dx.x;
                m_gameCamera.LookAroundCamera.Yaw += dx.y;
            }
            else {
                // Releasing both buttons snaps the look-around back to zero; the orbit stays where
                // it was left.
                if (m_gameCamera != null) {
                    m_gameCamera.LookAroundCamera.Pitch = 0.0f;
                    m_gameCamera.LookAroundCamera.Yaw = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// The cached game camera, null until GetCameraReference finds a bread camera.
    /// </summary>
    internal GameCamera GameCamera {
        get { return m_gameCamera; }
    }
}
