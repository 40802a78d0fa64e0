using UnityEngine;

public class rcDebugTouchCameraLocator : MonoBehaviour {

	[SerializeField]
	private rcDebugTouchCameraControl CameraControl;

	// Update is called once per frame
	void Update () {
		this.CameraControl.Camera = ZenriVik.LTGame.Instance.GameOrbitCamera;
	}
}
