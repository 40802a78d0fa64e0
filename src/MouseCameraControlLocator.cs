/*
 * Every frame, sets the referenced MouseCameraControl's Camera to LTGame's current
 * GameOrbitCamera, so the reference stays current.
 */
using UnityEngine;

public class MouseCameraControlLocator : MonoBehaviour
{
    [SerializeField]
    private MouseCameraControl CameraControl;

    private void Update()
    {
        CameraControl.Camera = ZenriVik.LTGame.Instance.GameOrbitCamera;
    }
}
