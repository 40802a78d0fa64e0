/*
 * Debug touch controller that moves the bread directly through transforms. While enabled, it makes
 * the root and section rigidbodies kinematic each frame, and OnDisable restores them. One finger
 * drags the bread: a drag that starts on the Toast layer raises or tilts it, and any other drag
 * moves it along the camera's facing. A second finger marks camera movement and records its touch
 * for GetTouchCameraDetails. The overridden input members report no movement, reset, pivot, grab
 * or present input to the base controller.
 */
using UnityEngine;

public class rcDebugTouchControl : BreadGenericController {
	
	private BreadControl bread;
	
	private bool touchStarted = false;
	private bool touchStartedOnBread = false;
	
	private Vector2 startingPositionOfTouch = Vector2.zero;
	private Vector2 currentTouchPosition = Vector2.zero;
	
	private float timeHeldDown = 1.0f;
	
	public bool isMovingCamera = false;
	
	private Touch lastCameraTouchDetails;	
		
	protected override void Start()
	{
		base.Start();
	
		GetBread();
	}
	
	private void GetBread()
	{
		//Find bread of current scene (multiple scenes can be loaded after change level
		BreadControl[] breads=FindObjectsOfType<BreadControl>();
		foreach(BreadControl b in breads)
		{
			// Several scenes can be loaded at once, so the first BreadControl named "bread" is
			// taken.
			if(b.name=="bread")
			{
				bread=b;
				break;
			}
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		//Check if bread is null, try again
		if(bread == null){
			GetBread ();
			if(bread == null){
				//Return if still null
				return;
			}
		}
	
		// Physics would fight the direct transform edits, so the rigidbodies are frozen before any
		// movement this frame.
		if(bread.rootRb.isKinematic == false)
		{
			bread.rootRb.isKinematic = true;
			
			foreach (BreadSection breadSection in bread.sections)
			{
				breadSection.rigidbody.isKinematic = true;
			}
		}
		
		TouchUpdate();
		
		ApplyMovement();
	}
	
	public void OnDisable()
	{
		//Check if bread is null, try again
		if(bread == null){
			GetBread ();
			if(bread == null){
				//Return if still null or bread is not visible on current level
				return;
			}
		}
		//Check if rootRb is null, try again
		if(bread.rootRb == null){			
			GetBread ();
			if(bread.rootRb == null){
				//Return if still null or bread is not visible on current level
				Debug.LogWarning ("Bread rigidbody is null");
				return;
			}
		}
		
		// Physics is handed back only if this controller left the root kinematic.
		if(bread.rootRb.isKinematic == true)
		{
			bread.rootRb.isKinematic = false;
			
			foreach (BreadSection breadSection in bread.sections)
			{
				breadSection.rigidbody.isKinematic = false;
			}
		}
	}
	
	private void TouchUpdate()
	{
		if(Input.touchCount == 1)
		{			
			var touch = Input.GetTouch(0);
			
			if(touch.phase == TouchPhase.Began)
			{
				var ray = Camera.main.ScreenPointToRay(touch.position);
				
				touchStarted = true;
				
				RaycastHit hit;
				touchStartedOnBread = false;
				
				// A touch that hits nothing within 1000 units keeps touchStartedOnBread false and
				// so counts as a floor drag.
				if(Physics.Raycast(ray, out hit, 1000.0f))
				{
					if(hit.collider.gameObject.layer  == LayerMask.NameToLayer("Toast"))
					{
						touchStartedOnBread = true;
					}
					else
					{
						touchStartedOnBread = false;
					}
				}
				
				startingPositionOfTouch = touch.position;
				currentTouchPosition = touch.position;
				
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				
				touchStarted = false;

			}
			else
			{
				currentTouchPosition = touch.position;
			}
		}
		//Check if the second finger on screen is used to move camera
		else if(Input.touchCount > 1){
			
			// The second finger takes over for the camera, and when it lands the bread drag is
			// cancelled. Any other phase of that finger ends camera movement.
			Touch touch1 = Input.GetTouch(1);
			
			if(touch1.phase == TouchPhase.Began){
				startingPositionOfTouch = touch1.position;
				isMovingCamera = true;
				touchStarted = false;
			}
			else if(touch1.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Stationary)
			{
				lastCameraTouchDetails = touch1;
				isMovingCamera = true;
			}
			else{
				isMovingCamera = false;
			}
			
		}
		else
		{
			isMovingCamera = false;
			touchStarted = false;
		}
	}
	
	private void ApplyMovement()
	{
		var screenPositionDeviation = currentTouchPosition - startingPositionOfTouch;
		// Speed grows with the square of the drag distance. For example, a 200 px drag gives a
		// divider of 0.01, so at dt 0.02 and timeHeldDown 1 the bread rises 200 × 0.02 × 1 × 0.01
		// = 0.04 units per frame.
		var speedDivider = (screenPositionDeviation.magnitude/20000.0f);
		
		// Drags of 10 px or less are ignored and reset the hold ramp.
		if(touchStarted && screenPositionDeviation.magnitude > 10.0f)
		{
			//If tap on bread rotate bread
			if(touchStartedOnBread)
			{
				var yAxis=Mathf.Abs(screenPositionDeviation.y);
				if(yAxis>0.0f)
					bread.rootRb.transform.position += new Vector3(0, screenPositionDeviation.y * Time.deltaTime * timeHeldDown, 0) * speedDivider;
				
				// Horizontal drag on the bread turns it about its x Euler angle instead of moving
				// it.
				yAxis=Mathf.Abs(screenPositionDeviation.x);
				if(yAxis>0.0f)
					bread.rootRb.transform.eulerAngles += new Vector3(screenPositionDeviation.x * Time.deltaTime * timeHeldDown, 0, 0) * speedDivider;
			}
			else { //If tap floor, move bread
				
				var movementDelta = new Vector3(screenPositionDeviation.x, 0, screenPositionDeviation.y);
				// The root is turned to face the camera's forward, including its pitch, before
				// translating in local space. Screen x maps to local x and screen y maps to local
				// z.
				var faceDir = Camera.main.transform.forward;
				faceDir.Normalize();
				
				bread.rootRb.transform.forward = faceDir;
				bread.rootRb.transform.Translate(movementDelta * Time.deltaTime * speedDivider * timeHeldDown, Space.Self);
			}
		
			timeHeldDown += Time.deltaTime;
			// The hold multiplier ramps from 1 to 3 over two seconds of continuous dragging.
			timeHeldDown = Mathf.Clamp(timeHeldDown, 1.0f, 3.0f);
		}
		else{
			timeHeldDown = 1.0f;
		}
	}
	
	public void CancelTouch()
	{
		touchStarted = false;
	}
	
	#region implemented abstract members of BreadGenericController
	protected override Vector2 CurrentMovementInput {
		get {
			return new Vector2(0,0);
		}
	}
	protected override bool IsResetButtonPressed {
		get {
			return false;
		}
	}
	protected override bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner)
	{
		return false;
	}
	protected override bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner)
	{
		return false;
	}
	protected override bool HasPresentOnPlateButtonJustBeenPressed {
		get {
			return false;
		}
	}
	#endregion
	
	public Vector3 GetTouchCameraDetails(){
		// The Vector2 delta widens to a Vector3 with z = 0. It stays zero until a second finger
		// has moved or held.
		return lastCameraTouchDetails.deltaPosition;
	}
}
