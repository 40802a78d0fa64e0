/*
 * Every frame, sets the referenced CameraControl's Camera to LTGame's current GameOrbitCamera, so
 * the reference stays current.
 */
using UnityEngine;

public class CameraControlCameraLocator : MonoBehaviour
{
    [SerializeField]
    private CameraControl _cameraController;

    private void Update()
    {
        _cameraController.Camera = ZenriVik.LTGame.Instance.GameOrbitCamera;
    }
}
