/*
 * While the touch input control reports camera movement, orbits the camera by the touch drag
 * doubled; otherwise resets look-around pitch and yaw to zero. The touch control is found once in
 * Start, and sensitivity comes from the mouse view preference.
 */
using UnityEngine;

public class rcTouchCameraControl : MouseCameraControl 
{
	public rcTouchInputControl breadController2;
	
	private void Start()
	{
		Sensitivity = ZenriVik.Preferences.MouseViewSensitivity;
		breadController2 =(rcTouchInputControl) GameObject.FindObjectOfType(typeof(rcTouchInputControl));
	}

	// Update is called once per frame
	protected void Update () 
	{
		if( this.target && Application.isPlaying)
		{
			GetCameraReference();
			float xSpeedToUse = flipX == true ? -xSpeed : xSpeed;
			float ySpeedToUse = flipY == true ? -ySpeed : ySpeed;
			
			
			if(breadController2.isMovingCamera == true)
			{
				Vector2 touches =(Vector2) breadController2.GetTouchCameraDetails();
				touches*=2;
				// Drag y drives the first component and drag x the second, each times its speed
				// and frame time; for example, an x drag of 10 becomes 20, then 20 × xSpeed ×
				// deltaTime.
				Vector3 pivotMovement = new Vector3(-touches.y * (ySpeedToUse * Time.deltaTime), touches.x * xSpeedToUse * Time.deltaTime, 0);
				if(Camera!=null)
					Camera.Orbit(pivotMovement);
				
				if(intelligentCamera!=null && GameManager.Instance.PermitCameraInput)
				{
					intelligentCamera.angleX+=pivotMovement.y;
					intelligentCamera.angleY+=pivotMovement.x;
				}
			}
			else
			{
				//Centralize camera view faster..
				if (this.GameCamera != null)
				{
					this.GameCamera.LookAroundCamera.Pitch = 0;
					this.GameCamera.LookAroundCamera.Yaw = 0;
				}
				
			}
		}
	}
}
