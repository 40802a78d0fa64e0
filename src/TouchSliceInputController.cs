/*
 * Turns touch, tap and accelerometer input into forces that move a physics-driven bread slice with
 * four grippable corners. Each Update that passes its guards fetches the bread, drives the camera
 * slider and look analog, and averages finger movement into a swipe measured in inches. It then
 * picks a manoeuvre (rock, corner flip or swivel, edge flip) from the swipe direction and from
 * which corners can pivot, and applies steering force, attaches or detaches corners and switches
 * gravity and drag. EasyTouch handlers only record fingers and a tap flag, which Update consumes.
 * Coroutines for jumping, nudging, pivot cooldown and corner or edge locks share state with Update
 * through _isJumping, BrokePivots, _pivotCorner and _pivotCorners.
 */
using ZenriVik;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using System.Linq;

/// <summary>
/// Awake subscribes to an AccelerometerJerkSensor on the same GameObject without a null check, so
/// that component must be present; HudUI, Fingers and the particle reference are also used
/// unchecked once Update runs.
/// </summary>
public class TouchSliceInputController : MonoBehaviour, IBreadController {

    /// <summary>
    /// The corner-flip branch of Update stores the chosen style in _swipeStyle and reads last
    /// frame's value next frame to pick its alignment threshold.
    /// </summary>
    public enum SwipeStyles {
        Flip,
        Swivel,
        Undefined,
    }

    /// <summary>
    /// Undefined means nothing was chosen this frame; Update saves the result in _lastManouver so
    /// the next frame's edge tear-away check and the gizmos can see it.
    /// </summary>
    public enum Manouvers {
        Undefined,
        CornerFlip,
        CornerSwivel,
        EdgeFlip,
        Rock,
    }

    #region Properties

    public GameCamera PlayerCamera {
        get { 
            return Bread != null ? Bread.Camera : null;
        }
    }

    public BreadControl Bread {
        get {
            return _bread;
        }
        // Update assigns this every frame it gets past its guards. Unsubscribing before
        // subscribing keeps exactly one Teleported handler, even when the same bread is assigned
        // again.
        set {
            if (_bread != null) {
                _bread.Teleported -= OnBreadTeleported;
            }

            _bread = value;

            if (_bread != null) {
                _bread.Teleported += OnBreadTeleported;
            }
        }
    }

    private bool IsNudging {
        get {
            return _bread != null && _bread.IsBumping;
        }
    }

    /// <summary>
    /// Clearing _isJumping lets Jump fire again right after a teleport, even while a JumpRoutine is
    /// still running.
    /// </summary>
    private void OnBreadTeleported() {
        _isJumping = false;
        _isGrabbing = false;
    }

    #endregion

    #region EasyTouch Events

    /// <summary>
    /// The EasyTouch events are static, so removing the handlers here stops a disabled controller
    /// from still receiving touches; OnEnable adds them back.
    /// </summary>
    private void OnDisable() {
        EasyTouch.On_TouchStart -= OnInputTouchStart;
        EasyTouch.On_SimpleTap -= OnSimpleTap;
    }

    private void OnEnable() {
        EasyTouch.On_TouchStart += OnInputTouchStart;
        EasyTouch.On_SimpleTap += OnSimpleTap;
    }

    /// <summary>
    /// Casts a sphere of radius 0.1 from the camera through the screen point, up to 5000 units,
    /// against the bread's layer mask. True means the tap landed on the bread, and Update then
    /// jumps instead of nudging. Needs a bread and a main camera.
    /// </summary>
    private bool OverlapsBread(Vector2 positionSS) {
        Vector3 worldStart = Camera.main.ScreenToWorldPoint((Vector3)positionSS);
        Ray ray = new Ray(worldStart, Camera.main.transform.forward);
        ray = Camera.main.ScreenPointToRay(new Vector3(positionSS.x, positionSS.y, 0f));
        return Physics.SphereCast(ray, 0.1f, 5000f, (int)_bread.BreadMask);
    }

    /// <summary>
    /// Taps that start on the camera slider bar or the look analog are ignored. Other taps are only
    /// recorded; Update acts on them and clears the flag at the end of its frame. A tap arriving
    /// while unplayable or without a bread is dropped.
    /// </summary>
    private void OnSimpleTap(Gesture gesture) {
        if (!GameManager.Instance.Playable)
            return;

        if (_bread == null)
            return;

        if (HudUI.CameraTurnUI.Slider.BarContainsPoint(gesture.position))
            return;

        if (HudUI.LookAnalog.ContainsPoint(gesture.position))
            return;

        _tappedScreen = true;
        _tappedPosition = gesture.position;
    }

    /// <summary>
    /// The first touch on the slider bar becomes the camera-turn finger, and the first touch inside
    /// the look disc while unpaused becomes the look finger. The two checks are independent, so a
    /// touch in an area covered by both could claim both. Update and UpdateUI release these fingers
    /// once they lift.
    /// </summary>
    private void OnInputTouchStart(Gesture gesture) {
        if (DPadCameraFinger == null && HudUI.CameraTurnUI.Slider.BarContainsPoint(gesture.position)) {
            DPadCameraFinger = Fingers.ByIndex(gesture.fingerIndex);
        }

        if (_lookFinger == null && !GameManager.Instance.Paused) {
            bool isInsideLookDisc = HudUI.LookAnalog.DiscContainsPoint(gesture.position);

            if (isInsideLookDisc) {
                _lookFinger = Fingers.ByIndex(gesture.fingerIndex);
            }
        }
    }

    #endregion

    private const float c_jumpDuration = 0.4f;

    /// <summary>
    /// Moves the referenced particle system to the point and emits a single particle, so one system
    /// serves every jump and nudge effect.
    /// </summary>
    public void ShowNudgeParticle(Vector3 position) {
        _nudgeImpactParticlePrefab.transform.position = position;
        _nudgeImpactParticlePrefab.Emit(1);
    }

    /// <summary>
    /// Stopping by name before starting again restarts the cooldown instead of running two copies.
    /// </summary>
    public void BreakPivot() {
        StopCoroutine("BreakPivotRoutine");
        StartCoroutine("BreakPivotRoutine");
    }

    /// <summary>
    /// Keeps BrokePivots true until BrokenPivotCooloffSec has passed, about six frames for 0.1 s at
    /// 60 fps. Update copies the flag into brokenPivot, which detaches every corner when auto-grip
    /// is off.
    /// </summary>
    public IEnumerator BreakPivotRoutine() {
        for (float elapsedTime = 0f; elapsedTime <= BrokenPivotCooloffSec; elapsedTime += Time.deltaTime) {
            BrokePivots = true;
            yield return null;
        }

        BrokePivots = false;
    }

    [ExposedMethod("Jump")]
    public string TestJump = "Jump";

    /// <summary>
    /// Stops the single-corner lock routine and clears its corner, so Update stops continuing that
    /// pivot.
    /// </summary>
    private void BreadCornerLock() {
        StopCoroutine("LockPivotUntilOtherCornerAttatched");
        _pivotCorner = null;
    }

    private void BreakEdgeLock() {
        StopCoroutine("LockEdgeUntilOtherCornerAttatched");
        _pivotCorners.Clear();
    }

    /// <summary>
    /// Run before a jump so that no locked corner or edge is still treated as the pivot during the
    /// jump.
    /// </summary>
    private void BreakLocks() {
        BreadCornerLock();
        BreakEdgeLock();
    }

    #region Jumping

    /// <summary>
    /// Rejected while a bump is active, while already jumping, or while airborne. When climbing,
    /// the push goes along the attached surface normal with JumpForceWhenClimbing; otherwise it
    /// goes straight up with JumpForce.
    /// </summary>
    public void Jump() {
        if (IsNudging || _isJumping || !CanJump())
            return;

        Vector3 jumpDirection = !_bread.IsClimbing ? Vector3.up : _bread.AttatchedSurfaceNormal;
        float jumpForce = !_bread.IsClimbing ? JumpForce : JumpForceWhenClimbing;

        BreakLocks();

        ShowNudgeParticle(_bread.Model.RootRigidbody.position);
        StartCoroutine(JumpRoutine(jumpDirection, jumpForce));
    }


    /// <summary>
    /// Dereferences _bread, so the bread must be set before this is called.
    /// </summary>
    public bool CanJump() {
        return !_isJumping && !_bread.IsAirborne;
    }

    /// <summary>
    /// Adds the jump force once and then detaches every corner each frame for c_jumpDuration (0.4
    /// s), so grips from Update cannot hold the bread down during that time. Update also treats
    /// _isJumping as a broken pivot.
    /// </summary>
    private IEnumerator JumpRoutine(Vector3 jumpDirection, float jumpForce) {
        _isJumping = true;

        float elapsedTime = 0f;

        _bread.EnumerateCorners((corner) => corner.Detach());
        _bread.ExplosiveForce += jumpDirection * jumpForce;

        while (elapsedTime <= c_jumpDuration) {
            _bread.EnumerateCorners((corner) => corner.Detach());
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        _isJumping = false;
    }

    #endregion

    [Header("Camera")]
    public float DiscreteCameraYawAngle = 22.5f;
    public AnimationCurve DiscreteYawCurve;

    public float RootTorquePower = 1f;
    public float AirControlFactor = 1f;
    /// <summary>
    /// The force applied in one step by Jump when the bread is not climbing.
    /// </summary>
    public float JumpForce = 8f;
    public float NudgeForce = 8f;
    public float JumpForceWhenClimbing = 4f;
    public float AirNudgeIntensity = 4f;
    public float MaxBreadSpeedToRock = 8f;
    public float MinSwipeSpeedToRock = 1f;
    public float MinSwipeDurationToRock = 1f;
    /// <summary>
    /// Passed through nothing shown here; the rock impulse itself comes from
    /// BreadControl.ApplyRockForce.
    /// </summary>
    public float RockForce = 1f;
    public float AirRockForce = 1f;

    public float MinAirTimeToRock = 0.1f;

    public float CornerNudgeForce = 1f;

    /// <summary>
    /// Upper end of RootSpeed: the curve-shaped drag speed is lerped from MinSwipeSpeed to
    /// MaxSwipeSpeed. With 0.1 and 2 and a curve output of 0.5, RootSpeed is 1.05.
    /// </summary>
    [Tooltip("Inches per second")]
    public float MaxSwipeSpeed = 2f;
    [Tooltip("Inches per second")]
    public float MinSwipeSpeed = 0.1f;
    /// <summary>
    /// Used as a fraction added to the drag speed when more than one finger is moving: 0.1 turns a
    /// 3 in/s drag into 3.3.
    /// </summary>
    [Tooltip("Inches per second")]
    public float SecondFingerSwipeBoostPct = 0.1f;

    /// <summary>
    /// Drag speed that maps to 1 before the swipe speed curve; with 8, a 4 in/s drag gives 0.5.
    /// </summary>
    [SerializeField]
    private float _maxInchesPerSecond = 8f;

    public float MinSpeedToPushOverEdge = 2f;

    public float MinSpeedToDiscardEdgePivot = 1f;

    /// <summary>
    /// How long BreakPivotRoutine holds BrokePivots true.
    /// </summary>
    public float BrokenPivotCooloffSec = 0.1f;
    /// <summary>
    /// Angular speed (rad/s) at which the lift curve input reaches 1; faster spins are clamped.
    /// </summary>
    [SerializeField]
    private float _maxAngularSpeedForLift = 8f;
    [SerializeField]
    private AnimationCurve _angularVelocityLiftCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField]
    private float _maxLiftContribution = 1f;
    /// <summary>
    /// Multiplies deltaTime to form the SmoothDamp time for the smoothed angular speed that scales
    /// lift.
    /// </summary>
    private float _angularVelocitySmoothRate = 10f;

    /// <summary>
    /// During an edge flip, a swipe whose absolute swivel dot falls below this counts as sliding
    /// along the axle, and can tear the pivot away from the edge onto one corner.
    /// </summary>
    public float EdgeSwipeToSwivelDotThreshold = 0.5f;

    [SerializeField]
    private float _maxFocalOffsetDueToZoom = 1f;
    /// <summary>
    /// Holds either no corners or the two corners of the current edge pivot; code that sees a
    /// non-zero count indexes [0] and [1].
    /// </summary>
    private List<BreadControl.BreadCorner> _pivotCorners = new List<BreadControl.BreadCorner>();

    public float SwipeThreshold = 0.03f;

    /// <summary>
    /// Both tolerances are compared against absolute dot products of unit vectors when Update
    /// decides between an edge flip and a corner flip.
    /// </summary>
    public float SwipeAngleToCornerTolerance = 5f;
    public float SwipeAngleToEdgeTolerance = 5f;

    public float EdgeFlipSwipeDotThreshold = 5f;

    public bool EnableEdgeTearway = true;

    [SerializeField]
    private AnimationCurve _swipeSpeedCurve;
    [SerializeField]
    private float _swipeSpeedSmoothingRate = 1f;
    /// <summary>
    /// Smoothed angular speed of the root body and its SmoothDamp velocity, kept across frames.
    /// </summary>
    private float _dampenedAngularSpeed;
    private float _dampenedAngularVelocity;

    public bool NinjaBreadOnGround = false;
    public bool NinjaBreadOnWalls = false;

    public float MaxSwipeToAxelDot = 0.5f;

    public bool InvertCameraX = false;
    public bool InvertCameraY = false;

    [Header("Camera")]
    public float CameraSpeedX = 100f;
    public float CameraSpeedY = 100f;

    public float CameraPitchVerticalDot = 0.8f;

    /// <summary>
    /// A finger held longer than _timeToFingerIdle without travelling this far has its touch start
    /// reset, so a resting finger that then drags is judged from where it rested.
    /// </summary>
    [SerializeField]
    private float _minDragDistanceInches = 0.1f;
    /// <summary>
    /// Maps how far a finger moved this frame (inches) to how far it must have travelled since
    /// touch start before it counts as moving.
    /// </summary>
    [SerializeField]
    private AnimationCurve _dragDeadzoneBySpeed = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    /// <summary>
    /// Grace period before the edge lock starts checking whether it should break.
    /// </summary>
    [SerializeField]
    private float _minCornerLockTime = 0.1f;

    /// <summary>
    /// Drag and angular drag used while gravity is off, so the gripped bread settles; 0.05 is used
    /// when gravity is on.
    /// </summary>
    [SerializeField]
    private float _stableDrag = 22f;

    /// <summary>
    /// Sets how fast SwipeForce eases toward a smaller drag; with 1 at 60 fps it closes one
    /// sixtieth of the gap per frame.
    /// </summary>
    [SerializeField]
    private float _swipeSpeedDampening = 1f;
    [SerializeField]
    private float _timeToFingerIdle = 1f;
    public BreadFingers Fingers;

    /// <summary>
    /// Raised by BreakPivotRoutine; while set, no corner is kept attached as an active pivot.
    /// </summary>
    public bool BrokePivots;

    [Header("Bread")]
    [SerializeField]
    private BreadControl _bread;

    [Header("Touch")]
    [SerializeField]
    private bool _nudgeTowardsFinger;
    [SerializeField]
    private ParticleSystem _nudgeImpactParticlePrefab;
    public TouchHUD HudUI;

    public float MinSpeedForGravity = 1f;

    [Edit.Debug(false)]
    public bool NoApplyForce;
    [Edit.Debug(true)]
    public bool CameraMode;

    [Edit.Debug(false)]
    public Vector3 SwipeForce;
    [Edit.Debug(false)]
    public bool BlockEdgeFlip;
    [Edit.Debug(false)]
    public bool BlockCornerFlip;
    [Edit.Debug(false)]
    public bool BlockCornerSwivel;
    [Edit.Debug(false)]
    public bool HackSide;

    public float MinTiltAngleToSwivel = 15f;

    [Edit.Debug(false)]
    private SwipeStyles _swipeStyle;
    [Edit.Debug(false)]
    private SwipeStyles _swipeDirection;
    [Edit.Debug(false)]
    public bool NoFlip;
    [Edit.Debug(false)]
    public bool NoSwivel;
    [Edit.Debug(false)]
    private Ray2D d_ray;
    [Edit.Debug(false)]
    private Line2D d_line;
    [Edit.Debug(false)]
    private Line2D d_line2;
    [Edit.Debug(false)]
    private Line2D d_line3;
    [Edit.Debug(false)]
    private Line2D d_line4;

    [Edit.Debug(false)]
    [SerializeField]
    private bool d_debugEdgeFlip;
    [SerializeField]
    [Edit.Debug(false)]
    private bool d_debugCornerFlip;
    [Edit.Debug(false)]
    [SerializeField]
    private bool d_debugCornerSwivel;

    /// <summary>
    /// The finger steering the look analog; cleared when it lifts or the game pauses.
    /// </summary>
    private FingerState _lookFinger;

    [SerializeField]
    private AnimationCurve _focalOffsetYByZoom;

    /// <summary>
    /// The finger dragging the camera-turn slider; cleared in Update once it lifts.
    /// </summary>
    private FingerState DPadCameraFinger;
    private FingerState LookCameraFinger;
    private AccelerometerJerkSensor _jerkSensor;

    /// <summary>
    /// The single corner used as the pivot. It is kept across frames so a corner flip continues on
    /// the same corner while that corner can still pivot.
    /// </summary>
    private BreadControl.BreadCorner _pivotCorner;

    [SerializeField]
    [Edit.Debug(false)]
    private bool Debug2DLines;

    /// <summary>
    /// Set by OnSimpleTap and cleared at the end of the same Update that handles it.
    /// </summary>
    private bool _tappedScreen;
    private Vector2 _tappedPosition;

    #region IBreadController Implementation

    private Vector2 _swipeSmoothVelocity;

    private Vector3 _cornerFlipAxelAxis;
    private Vector3 _pivotAxis;
    private Vector2 _pivotInputDirection;
    private Vector3 _pivotUpDirection;

    /// <summary>
    /// Only OnBreadTeleported writes this flag; Update's dynamic grab logic fires only when it is
    /// true.
    /// </summary>
    private bool _isGrabbing;
    private bool _isJumping;

    private void EnableAutolock() {
        if (_autoGripEnabled)
            return;

        StopCoroutine("DisableAutolockRoutine");

        _autoGripEnabled = true;
    }

    /// <summary>
    /// Auto-grip is switched off only after SwipeForce has decayed to zero, and restarting the
    /// routine keeps a single waiter. Update also assigns _autoGripEnabled directly each frame.
    /// </summary>
    private void DisableAutolock() {
        if (!_autoGripEnabled)
            return;

        StopCoroutine("DisableAutolockRoutine");
        StartCoroutine(DisableAutolockRoutine());
    }

    private IEnumerator DisableAutolockRoutine() {
        while (SwipeForce.sqrMagnitude > 0f) {
            yield return null;
        }

        _autoGripEnabled = false;
    }

    private Manouvers _lastManouver;

    /// <summary>
    /// Draws the chosen pivot corners in the scene view, one colour for each debug flag and
    /// manoeuvre: blue for a corner flip, green for a corner swivel and cyan for both edge corners.
    /// </summary>
    private void OnDrawGizmos() {
        if (d_debugCornerFlip && _lastManouver == Manouvers.CornerFlip && _swipeStyle == SwipeStyles.Flip) {
            Gizmos.color = new Color(0f, 0f, 1f, 0.4f);

            if (_pivotCorner != null)
                Gizmos.DrawSphere(_pivotCorner.attachPosition, 0.2f);
        }

        if (d_debugCornerSwivel && _lastManouver == Manouvers.CornerFlip && _swipeStyle == SwipeStyles.Swivel) {
            Gizmos.color = new Color(0f, 1f, 0f, 0.4f);

            if (_pivotCorner != null)
                Gizmos.DrawSphere(_pivotCorner.attachPosition, 0.2f);
        }

        if (d_debugEdgeFlip && _lastManouver == Manouvers.EdgeFlip) {
            Gizmos.color = new Color(0f, 1f, 1f, 0.4f);

            if (_pivotCorners.Count != 0) {
                Gizmos.DrawSphere(_pivotCorners[0].attachPosition, 0.2f);
                Gizmos.DrawSphere(_pivotCorners[1].attachPosition, 0.2f);
            }
        }
    }

    /// <summary>
    /// Rock force goes to one corner at a time; Update calls this for both corners of the leading
    /// edge.
    /// </summary>
    private void ApplyRockForce(BreadControl.BreadCorner corner) {
		_bread.ApplyRockForce(corner);
    }

    #endregion

    public int TouchCount {
        get { return Fingers.TouchCount; }
    }

    /// <summary>
    /// Returns the four edges of the bread in viewport space
    /// </summary>
    public Line2D[] GetEdgesVS() {
        BreadControl.BreadCorner[] corners = _bread.corners;

        Vector2 onePos = Camera.main.WorldToViewportPoint(corners[0].attachPosition).XY();
        Vector2 twoPos = Camera.main.WorldToViewportPoint(corners[1].attachPosition).XY();
        Vector2 threePos = Camera.main.WorldToViewportPoint(corners[2].attachPosition).XY();
        Vector2 fourPos = Camera.main.WorldToViewportPoint(corners[3].attachPosition).XY();

        Line2D edgeOne = new Line2D(onePos, twoPos);
        Line2D edgeTwo = new Line2D(twoPos, threePos);
        Line2D edgeThree = new Line2D(threePos, fourPos);
        Line2D edgeFour = new Line2D(fourPos, onePos);

        return new Line2D[] { edgeOne, edgeTwo, edgeThree, edgeFour };
    }

    /// <summary>
    /// Rotates the jerk onto the ground plane by the camera's yaw only, with x negated. At yaw 0 a
    /// jerkiness of (1, 0) gives a nudge direction of (-1, 0, 0).
    /// </summary>
    private void HandleJerked(AccelerometerJerkSensor sensor) {
        if (!GameManager.Instance.Playable)
            return;

        Quaternion cameraRootRotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);
        Vector3 nudgeDirection2D = cameraRootRotation * new Vector3(-sensor.Jerkiness.x, 0f, sensor.Jerkiness.y);

        AttemptNudge(nudgeDirection2D);
    }

    /// <summary>
    /// Returns false while jumping or when the bread reports it cannot bump; otherwise it starts a
    /// nudge and returns true.
    /// </summary>
    public bool AttemptNudge(Vector3 nudgeDirection2D) {
        if (_isJumping || !_bread.CanBump()) {
            return false;
        }

        StopCoroutine("NudgeRoutine");
        StartCoroutine(NudgeRoutine(nudgeDirection2D));
        return true;
    }

    /// <summary>
    /// The vertical component is fixed at 1 before scaling, so every nudge also lifts: direction
    /// (0.6, 0, 0.8) with NudgeForce 8 gives (4.8, 8, 6.4). After adding the force the routine only
    /// waits bumpGap.
    /// </summary>
    private IEnumerator NudgeRoutine(Vector3 nudgeDirection2D) {
        Vector3 nudgeForce = new Vector3(nudgeDirection2D.x, 1f, nudgeDirection2D.z) * NudgeForce;

        if (nudgeForce.sqrMagnitude > 0f) {
            _bread.BumpForce += nudgeForce;
        }

        yield return new WaitForSeconds(_bread.bumpGap);
    }

    /// <summary>
    /// Finds the leading edge of the swipe. It takes the corner furthest along the swipe on screen
    /// and then picks the neighbour whose screen direction from it lines up best, by absolute dot,
    /// with the rotated swipe direction. A neighbour lying straight across the swipe scores 1 and
    /// wins over one lying behind along the swipe, which scores 0. Returns false with both outputs
    /// null only for a zero swipe.
    /// </summary>
    private bool DetectFurthestEdge(BreadControl.BreadCorner[] corners, Vector2 swipeDirectionVS, out BreadControl.BreadCorner out_edgeCorner1, out BreadControl.BreadCorner out_edgeCorner2) {
        if (swipeDirectionVS.sqrMagnitude == 0f) {
            out_edgeCorner1 = null;
            out_edgeCorner2 = null;
            return false;
        }

        BreadControl.BreadCorner furthestCorner = DetectFurthestCornerScreenSpace(corners, swipeDirectionVS);
        BreadControl.BreadCorner[] adjacentCorners = Bread.AdjacentCorners(furthestCorner);

        Vector2 furthestCornerPosVS = Camera.main.WorldToViewportPoint(furthestCorner.attachPosition).XY();
        Vector2 cornerOnePosVS = Camera.main.WorldToViewportPoint(adjacentCorners[0].attachPosition).XY();
        Vector2 cornerTwoPosVS = Camera.main.WorldToViewportPoint(adjacentCorners[1].attachPosition).XY();

        Vector2 cornerOneDirection = (cornerOnePosVS -furthestCornerPosVS).normalized;
        Vector2 cornerTwoDirection = (cornerTwoPosVS -furthestCornerPosVS).normalized;

        Vector2 swipeDirectionVSPerpendicular = swipeDirectionVS.RotatedCW90();

        float cornerOneDot = Vector2.Dot(swipeDirectionVSPerpendicular, cornerOneDirection);
        float cornerTwoDot = Vector2.Dot(swipeDirectionVSPerpendicular, cornerTwoDirection);

        BreadControl.BreadCorner edgeCorner = Mathf.Abs(cornerOneDot) > Mathf.Abs(cornerTwoDot) ? adjacentCorners[0] : adjacentCorners[1];
        
        out_edgeCorner1 = furthestCorner;
        out_edgeCorner2 = edgeCorner;

        return true;
    }

	/// <summary>
	/// For each corner, builds a viewport line through it across the swipe and accepts the corner
	/// if no other corner lies on the negative side of that line. The first accepted corner in
	/// array order is returned, so ties go to the lower index. Returns null without a main camera
	/// or when no corner qualifies.
	/// </summary>
	private BreadControl.BreadCorner DetectFurthestCornerScreenSpace(BreadControl.BreadCorner[] corners, Vector2 swipeDirectionVS) {

		if(Camera.main == null) {
			return null;
		}

        Vector2 crossSwipeVS = swipeDirectionVS.RotatedCW90();

        foreach (BreadControl.BreadCorner corner in corners) {
            Vector3 attachPositionWS = corner.attachPosition;
            Vector2 attachPositionVS = Camera.main.WorldToViewportPoint(attachPositionWS).XY();

            Line2D axisLeft = new Line2D(attachPositionVS -crossSwipeVS.normalized, attachPositionVS +crossSwipeVS.normalized);

            bool isFurthestCorner = true;
            foreach (BreadControl.BreadCorner otherCorner in corners.Where((otherCorner, i) => otherCorner != null && !(otherCorner == corner)))
            {
                Vector2 otherPositionVS = Camera.main.WorldToViewportPoint(otherCorner.attachPosition).XY();

                int side = axisLeft.Side(otherPositionVS);

                if (side < 0f) {
                    isFurthestCorner = false;
                    break;
                }
            }

            if (isFurthestCorner) {
                return corner;
            }
        }

        return null;
    }

    /// <summary>
    /// Projects the axis into camera space and drops depth, then takes the dot with the rotated
    /// swipe. A value near ±1 means the swipe crosses the axis on screen, which Update treats as a
    /// flip; near 0 means the swipe runs along it. An axis pointing straight at the camera
    /// normalises to zero and gives 0.
    /// </summary>
    private float CalcSwipeToSwivelDot(Vector3 flipAxisWS, Vector2 inputDirection) {
        Vector3 axisViewSpace = Camera.main.transform.InverseTransformDirection(flipAxisWS);
        axisViewSpace.z = 0f;
        Vector2 flipInputTargetPerpendicular2D = inputDirection.RotatedCW90(); // now parrallel

        Vector3 flipInputTargetPerpendicular = new Vector3(flipInputTargetPerpendicular2D.x, flipInputTargetPerpendicular2D.y, 0f);

        float dot = Vector3.Dot(axisViewSpace.normalized, flipInputTargetPerpendicular.normalized);

        return dot;
    }

    private float CalcSwipeToFlipDot(Vector3 flipAxisWS, Vector2 inputDirection) {
        Vector3 axisViewSpace = Camera.main.transform.InverseTransformDirection(flipAxisWS);
        axisViewSpace.z = 0f;
        Vector3 flipInputTarget = new Vector3(inputDirection.x, inputDirection.y, 0f);

        Vector3 flipInputTargetVS = flipInputTarget.normalized;

        float dot = Vector3.Dot(axisViewSpace.normalized, flipInputTargetVS);

        return dot;
    }

    /// <summary>
    /// Returns the given push direction with its sign taken from which side of the screen axis the
    /// swipe passes. Mathf.Sign returns 1 for 0, so an exactly degenerate swipe keeps the positive
    /// direction. Returns zero when NoFlip is set.
    /// </summary>
    private Vector3 CalcFlipDirection(Vector3 flipAxisWS, Vector2 inputDirection, Vector3 flopDirectionWS) {
        if (NoFlip)
            return Vector3.zero;

        Vector3 axisViewSpace = Camera.main.transform.InverseTransformDirection(flipAxisWS);
        axisViewSpace.z = 0f;
        Vector2 flipInputTargetPerpendicular2D = inputDirection.RotatedCW90(); // now parrallel

        Vector3 flipInputTargetPerpendicular = new Vector3(flipInputTargetPerpendicular2D.x, flipInputTargetPerpendicular2D.y, 0f);

        float dot = Vector3.Dot(axisViewSpace.normalized, flipInputTargetPerpendicular.normalized);

        Vector3 flipDir = flopDirectionWS;

        flipDir *= Mathf.Sign(dot);
        return flipDir;
    }

    /// <summary>
    /// Like CalcFlipDirection, but dots the axis with the swipe itself and uses the negated sign.
    /// Returns zero when NoSwivel is set.
    /// </summary>
    private Vector3 CalcSwivelDirection(Vector3 flipAxisWS, Vector2 inputDirection, Vector3 swivelDirectionWS) {
        if (NoSwivel)
            return Vector3.zero;

        Vector3 axisViewSpace = Camera.main.transform.InverseTransformDirection(flipAxisWS);
        axisViewSpace.z = 0f;

        Vector3 flipInputTarget = new Vector3(inputDirection.x, inputDirection.y, 0f);

        float dot = Vector3.Dot(axisViewSpace.normalized, flipInputTarget.normalized);

        swivelDirectionWS *= -Mathf.Sign(dot);

        return swivelDirectionWS;
    }

    /// <summary>
    /// The edge vector is the screen axis, and the face normal, the cross of the edge with the
    /// other neighbour of corner1, is the push direction. The result is scaled by swipe speed,
    /// RootTorquePower and deltaTime. First() throws if corner1 has no neighbour other than
    /// corner2.
    /// </summary>
    private Vector3 CalcEdgeFlipForce(BreadControl.BreadCorner pivottingCorner1, BreadControl.BreadCorner pivottingCorner2, Vector2 inputDirection, float speed) {
        Vector3 edgeDirectionWS = pivottingCorner2.attachPosition -pivottingCorner1.attachPosition;
        BreadControl.BreadCorner nonPivotCorner = _bread.AdjacentCorners(pivottingCorner1).Where((corner, i) => corner != pivottingCorner2).First();
        Vector3 nonPivotCornerPosWS = nonPivotCorner.attachPosition;
        Vector3 nonPivotCornerDirection = nonPivotCornerPosWS -pivottingCorner1.attachPosition;
        Vector3 flipAxisWS = Vector3.Cross(edgeDirectionWS, nonPivotCornerDirection).normalized;

        Vector3 flipDirection = CalcFlipDirection(edgeDirectionWS, inputDirection, flipAxisWS);

        return flipDirection * speed * RootTorquePower * Time.deltaTime;
    }

    /// <summary>
    /// The axis is the pivot joint's right vector flattened onto the grip plane, and the push uses
    /// the opposite corner's right vector, signed by the swipe. Debug rays are drawn only when the
    /// swivel debug flag is set.
    /// </summary>
    private Vector3 CalcSingleCornerSwivelForce(BreadControl.BreadCorner pivottingCorner, Vector2 inputDirection, float speed) {
        Vector3 gripNormal = pivottingCorner.gripNormal;
        Vector3 perpendicularToGripNormal = Vector3.ProjectOnPlane(pivottingCorner.attachJointTransform.right, gripNormal).normalized;

        BreadControl.BreadCorner nonPivotCorner = _bread.OppositeCorner(pivottingCorner);
        Vector3 nonPivotCornerPosWS = nonPivotCorner.attachJointTransform.right;
        Vector3 swivelDirection = CalcSwivelDirection(perpendicularToGripNormal, inputDirection, nonPivotCornerPosWS);

        if (d_debugCornerSwivel) {
            Debug.DrawRay(pivottingCorner.attachPosition, pivottingCorner.gripNormal, Color.red, 1f);
            Debug.DrawRay(pivottingCorner.attachPosition, perpendicularToGripNormal, Color.yellow, 1f);
            Debug.DrawRay(pivottingCorner.attachPosition, pivottingCorner.attachJointTransform.right, Color.Lerp(Color.red, Color.yellow, 0.7f), 1f);
        }
        return swivelDirection * speed * RootTorquePower * Time.deltaTime;
    }

    /// <summary>
    /// The screen axis is the pivot joint's right vector and the push is the opposite corner's up
    /// vector, signed by the swipe. The grip-normal fallback to world up feeds only the debug ray.
    /// </summary>
    private Vector3 CalcSingleCornerFlipForce(BreadControl.BreadCorner pivottingCorner, Vector2 inputDirection, float speed) {
        Vector3 gripNormal = pivottingCorner.gripNormal.sqrMagnitude != 0f ? pivottingCorner.gripNormal : Vector3.up;
        Vector3 perpendicularToGripNormal = Vector3.ProjectOnPlane(pivottingCorner.attachJointTransform.right, gripNormal).normalized;

        BreadControl.BreadCorner nonPivotCorner = _bread.OppositeCorner(pivottingCorner);
        Vector3 nonPivotCornerPosWS = nonPivotCorner.attachJointTransform.up;
        Vector3 flipDirection = CalcFlipDirection(pivottingCorner.attachJointTransform.right, inputDirection, nonPivotCornerPosWS);

        if (d_debugCornerFlip) {
            Debug.DrawRay(pivottingCorner.attachPosition, perpendicularToGripNormal, Color.white, 1f);
            Debug.DrawRay(nonPivotCorner.attachPosition, -nonPivotCornerPosWS, Color.green, 1f);
            Debug.DrawRay(nonPivotCorner.attachPosition, -flipDirection, Color.magenta, 1f);
        }
        return flipDirection * speed * RootTorquePower * Time.deltaTime;
    }

    /// <summary>
    /// Same flattened joint axis as the swivel force; Update converts it to screen space to compare
    /// it with the drag.
    /// </summary>
    private Vector3 CalcCornerPivotAxisWS(BreadControl.BreadCorner corner) {
        if (corner == null) {
            throw new NullReferenceException("corner was null");
        }

        return Vector3.ProjectOnPlane(corner.attachJointTransform.right, corner.gripNormal).normalized;
    }

    private Vector3 EdgePivotAxelWS(BreadControl.BreadCorner corner1, BreadControl.BreadCorner corner2) {
        return (corner2.attachPosition -corner1.attachPosition).normalized;
    }

    /// <summary>
    /// Compares viewport positions, so the point must be in viewport units rather than pixels.
    /// Excluded corners are skipped, and null comes back when all corners are excluded.
    /// </summary>
    private BreadControl.BreadCorner PickClosestCornerToPoint(Vector2 point, params BreadControl.BreadCorner[] exclusions) {
        BreadControl.BreadCorner closest = null;
        float prevDist = float.MaxValue;

        foreach (BreadControl.BreadCorner aCorner in _bread.corners) {
            if (exclusions.Contains(aCorner))
                continue;

            Vector3 worldSpace = Camera.main.WorldToViewportPoint(aCorner.attachPosition);

            float screenDistance = Vector2.Distance(worldSpace, point);

            if (screenDistance < prevDist) {
                prevDist = screenDistance;
                closest = aCorner;
            }
        }

        return closest;
    }

    /// <summary>
    /// Keeps _pivotCorner set until the lock breaks, or until other code clears it. After
    /// minLockTime, the lock breaks when no fingers touch, or when another corner that could not
    /// pivot at the start, or has since lost that ability, becomes able to pivot again. For
    /// example, a neighbour that was gripping, lets go and grips again breaks the lock. The
    /// snapshot reads indexes 0 to 3, so at least four corners are needed.
    /// </summary>
    private IEnumerator LockPivotUntilOtherCornerAttatched(BreadControl.BreadCorner corner, float minLockTime = 0.1f) {
        bool corner1WasPivot = _bread.corners[0].CanPivot;
        bool corner2WasPivot = _bread.corners[1].CanPivot;
        bool corner3WasPivot = _bread.corners[2].CanPivot;
        bool corner4WasPivot = _bread.corners[3].CanPivot;

        bool[] initialPivotStates = new bool[] { corner1WasPivot, corner2WasPivot, corner3WasPivot, corner4WasPivot };

        float elapsedTime = 0f;

        _pivotCorner = corner;

        bool isLockBroken = false;

        while (_pivotCorner != null) {
            if (elapsedTime > minLockTime) {
                if (Fingers.TouchCount == 0) {
                    isLockBroken = true;
                }

                for (int i = 0; i < _bread.corners.Length; ++i) {
                    BreadControl.BreadCorner aCorner = _bread.corners[i];

                    if (aCorner != corner) {
                        if (!aCorner.CanPivot && initialPivotStates[i] == true) {
                            initialPivotStates[i] = false;
                        }
                        if (aCorner.CanPivot && !initialPivotStates[i]) {
                            isLockBroken = true;
                        }
                    }
                }

                if (isLockBroken) {
                    _pivotCorner = null;
                    yield break;
                }
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Same rule as the corner lock for the pair in _pivotCorners, using _minCornerLockTime. The
    /// lock also breaks when either corner has lost its attach joint.
    /// </summary>
    private IEnumerator LockEdgeUntilOtherCornerAttatched(BreadControl.BreadCorner corner1, BreadControl.BreadCorner corner2) {
        _pivotCorners.Clear();
        _pivotCorners.Add(corner1);
        _pivotCorners.Add(corner2);

        bool corner1WasPivot = _bread.corners[0].CanPivot;
        bool corner2WasPivot = _bread.corners[1].CanPivot;
        bool corner3WasPivot = _bread.corners[2].CanPivot;
        bool corner4WasPivot = _bread.corners[3].CanPivot;

        bool[] initialPivotStates = new bool[] { corner1WasPivot, corner2WasPivot, corner3WasPivot, corner4WasPivot };

        float elapsedTime = 0f;

        bool isLockBroken = false;

        while (_pivotCorners.Count != 0) {
            if (elapsedTime > _minCornerLockTime) {
                if (corner1.attachJoint == null || corner2.attachJoint == null) {
                    isLockBroken = true;
                }

                if (Fingers.TouchCount == 0) {
                    isLockBroken = true;
                }

                for (int i = 0; i < _bread.corners.Length; ++i) {
                    BreadControl.BreadCorner aCorner = _bread.corners[i];

                    if (aCorner != corner1 && aCorner != corner2) {
                        if (!aCorner.CanPivot && initialPivotStates[i]) {
                            initialPivotStates[i] = false;
                        }
                        if (aCorner.CanPivot && !initialPivotStates[i]) {
                            isLockBroken = true;
                        }
                    }
                }

                if (isLockBroken) {
                    _pivotCorners.Clear();
                    yield break;
                }
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Hides the camera slider and look analog in the Epilogue venue. The stick drawing is clamped
    /// to the disc, but pitch and yaw use the raw offset: with a disc radius of 100 and a stick
    /// radius of 30 the range is 70, so a finger 140 px right draws the stick at 70 while yaw
    /// becomes 140 × CameraSpeedX.
    /// </summary>
    private void UpdateUI() {
        HudUI.CameraTurnUI.gameObject.SetActive(true);
        bool isClimbingLevel = ZenriVik.LTGame.Instance.CurrentLevel.Venue == LTVenue.Epilogue;
        HudUI.CameraTurnUI.IsVisible = !isClimbingLevel;
        HudUI.LookAnalog.Visible = GameManager.Instance.Playable && !isClimbingLevel;

        PivotCameraModifier cameraModifier = PlayerCamera.GetModifier<PivotCameraModifier>();

        if (cameraModifier != null) {
            if (_lookFinger != null) {
                if (!_lookFinger.IsTouching || GameManager.Instance.Paused) {
                    _lookFinger = null;
                }
                else {
                    Vector2 stickVector = _lookFinger.Position -HudUI.LookAnalog.Centre;

                    float range = HudUI.LookAnalog.DiscRadius -HudUI.LookAnalog.StickRadius;
                    Vector2 stickNormalizedVector = stickVector.magnitude > range ? stickVector.normalized * range : stickVector;

                    HudUI.LookAnalog.UpdateStickPosition(stickNormalizedVector);

                    cameraModifier.Pitch = (stickVector.y *CameraSpeedY) *(!InvertCameraY ? 1f : -1f);
                    cameraModifier.Yaw = (stickVector.x *CameraSpeedX) *(!InvertCameraX ? 1f : -1f);
                }
            }
            else {
                HudUI.LookAnalog.UpdateStickPosition(Vector2.zero);
                cameraModifier.Pitch = 0f;
                cameraModifier.Yaw = 0f;
            }
        }
    }

    private void DiscreteRotateCamera(float angle) {
    }

    private void FixedUpdate() {
        if (!GameManager.Instance.Playable)
            return;

        if (_bread == null)
            return;
    }

    #region UpdateState

    /// <summary>
    /// Fingers that may steer the bread this frame, and the subset that has moved past the drag
    /// deadzone; both are cleared and refilled each Update.
    /// </summary>
    private List<FingerState> _motionFingers = new List<FingerState>(4);
    private List<FingerState> _movingFingers = new List<FingerState>(4);

    [SerializeField]
    private bool _autoGripEnabled;

    /// <summary>
    /// Seconds of continuous non-zero drag; reset to 0 on any frame without drag, and used by the
    /// rock test.
    /// </summary>
    private float _swipingDuration;

    /// <summary>
    /// Drag speed in inches per second, smoothed with SmoothDamp; it decides gravity, and
    /// _swipeInchesPerSecondVelocity carries the damping state.
    /// </summary>
    private float _swipeInchesPerSecond;
    private float _swipeInchesPerSecondVelocity;

    private void Update() {
        if (!GameManager.Instance.Playable)
            return;

        if (Camera.main == null)
            return;

        // The bread is fetched from the game every frame, and assigning it through the property
        // keeps the teleport handler on the current bread.
        BreadControl breadRef = ZenriVik.LTGame.Instance.Bread;
        if (breadRef == null)
            return;

        Bread = breadRef;

        UpdateUI();

        if (_bread.HandlesUI) {
            _bread.HandlesUI.ActiveStyle = BreadCornerUIStyles.Touch;
            _bread.HandlesUI.IsVisible = true;
        }

        // Candidate corners for a dynamic grab; the first one found is used.
        List<BreadControl.BreadCorner> attachableCorners = _bread.FindCorners((corner) => corner.CanGrabSomething);
        bool anyAttachableCorners = attachableCorners.Count != 0;
        bool isGrabbing = _bread.IsGrabbing;

        BreadControl.BreadCorner closestAttachableCorner = attachableCorners.Count == 0 ? null : attachableCorners[0];
        // Indexing [0] relies on at least one corner having dynamicAttach whenever the bread
        // reports it is grabbing.
        BreadControl.BreadCorner attachedCorner = !isGrabbing ? null : _bread.FindCorners((corner) => corner.dynamicAttach)[0];

        bool detach = !isGrabbing && anyAttachableCorners && _isGrabbing == true;
        bool standby = isGrabbing && _isGrabbing == true;

        // A dynamic grab is tried only when the bread is not grabbing, some corner can grab and
        // _isGrabbing is set; when already grabbing with that flag set, the attached corner is
        // released instead.
        if (detach) {
            _bread.AttemptGrabDynamic(closestAttachableCorner, closestAttachableCorner.gripPoint);
        }
        else if (standby) {
            attachedCorner.DetachDynamic();
        }

        if (DPadCameraFinger != null && !DPadCameraFinger.IsTouching)
            DPadCameraFinger = null;

        CameraMode = DPadCameraFinger != null && DPadCameraFinger.IsTouching;
        // Maps the slider's 0..1 value to -1..1; 0.25 becomes -0.5.
        float dragPercentFromCentre = (HudUI.CameraTurnUI.Slider.Percent -0.5f) * 2f;

        if (PlayerCamera != null) {
            TrackingCamera trackingCamera = PlayerCamera.PlayCamera as TrackingCamera;

            if (trackingCamera != null && trackingCamera.enabled) {
                CameraPanModifier panModifier = PlayerCamera.GetModifier<CameraPanModifier>();
                OrbitCameraCollision zoomLevelOffsets = PlayerCamera.GetModifier<OrbitCameraCollision>();

                // Blocker avoidance stays on only inside a dead band of ±0.1 around the slider
                // centre.
                if (dragPercentFromCentre < -0.1f) {
                    trackingCamera.AvoidBlockers = false;
                }
                else if (dragPercentFromCentre > 0.1f) {
                    trackingCamera.AvoidBlockers = false;
                }
                else {
                    trackingCamera.AvoidBlockers = true;
                }

                // A closer camera gives a higher zoom level: distance 3 with an ideal distance of
                // 6 gives 0.5. The pan and collision modifiers are used without null checks.
                float zoomPercent = Mathf.Clamp01(zoomLevelOffsets.Distance / trackingCamera.IdealDistance);
                float zoomLevel = 1f - zoomPercent;

                float targetFocalOffsetY = _focalOffsetYByZoom.Evaluate(zoomLevel) * _maxFocalOffsetDueToZoom;
                panModifier.Offset.y = targetFocalOffsetY;

                if (DPadCameraFinger != null) {
                    HudUI.CameraTurnUI.SetHandlePosition(DPadCameraFinger.Position);
                }
                else {
                    HudUI.CameraTurnUI.ResetHandle();
                }

                // Shapes the slider value through the curve while keeping its sign, then turns it
                // into a per-frame angle: 22.5 × 0.5 × 0.016 ≈ 0.18 degrees.
                dragPercentFromCentre = Mathf.Sign(dragPercentFromCentre) *DiscreteYawCurve.Evaluate(Mathf.Abs(dragPercentFromCentre));
                float angleX = DiscreteCameraYawAngle * dragPercentFromCentre * Time.deltaTime;

                angleX *= InvertCameraX.AsFloat(-1f, 1f);

                trackingCamera.angleY = angleX;
            }
        }

        HUDStatsBar statusBarUI = ZenriVik.LTGame.Instance.HUDView.StatsBar;

        // A resting finger's travel, duration and start point are reset, so the HUD and deadzone
        // checks below use where it rested rather than where it first landed.
        foreach (FingerState finger in Fingers) {
            if (finger.TouchDuration > _timeToFingerIdle && finger.InchesTravelledSinceTouch < _minDragDistanceInches) {
                finger.InchesTravelledSinceTouch = 0f;
                finger.TouchDuration = 0f;
                finger.LastTouchStartPos = finger.Position;
            }
        }

        _motionFingers.Clear();
        _movingFingers.Clear();

        // Steering fingers are those still touching whose touch began outside the camera slider
        // bar, the look analog, and the pause and share buttons; the slider and look fingers are
        // passed in as well.
        Fingers.FindAll(
            (finger) => finger.IsTouching 
               && !HudUI.CameraTurnUI.Slider.BarContainsPoint(finger.LastTouchStartPos) 
               && !HudUI.LookAnalog.ContainsPoint(finger.LastTouchStartPos)
               && !finger.TouchStartedInsideRect(statusBarUI.PauseButton.RectTransform)
               && !finger.TouchStartedInsideRect(statusBarUI.ShareButton.RectTransform), 
            ref _motionFingers,
            DPadCameraFinger,
            _lookFinger
        );

        int fingerCount = _motionFingers.Count;

        // The deadzone grows or shrinks with this frame's movement through the curve, and a finger
        // counts as moving once its travel since touch start exceeds it.
        _motionFingers.FindAll(
            (finger) => {
                float fingerIPS = finger.DeltaPositionInches.magnitude;
                float dragDeadzone = _dragDeadzoneBySpeed.Evaluate(fingerIPS);

                return finger.InchesTravelledSinceTouch > dragDeadzone;
            },
            ref _movingFingers
        );

        int movingFingerCount = _movingFingers.Count;

        Vector2 combinedDragDelta = Vector2.zero;
        Vector2 combinedSwipeForce = Vector2.zero;
        float combinedDragMagnitude = 0f;

        // Deltas are summed over every steering finger but divided by the number of moving
        // fingers. Two fingers, one moving 30 px and one still, at 300 dpi give a 0.1-inch drag.
        // When no finger is moving the drag stays zero.
        foreach (FingerState finger in _motionFingers) {
            combinedSwipeForce += finger.DeltaPosition;
            combinedDragMagnitude += finger.DeltaPosition.magnitude;
        }

        if (movingFingerCount > 0) {
            combinedDragMagnitude /= movingFingerCount;
            combinedDragMagnitude /= TouchscreenExtensions.Dpi;

            combinedDragDelta = (combinedSwipeForce / TouchscreenExtensions.Dpi) / movingFingerCount;
        }

        // SwipeForce jumps straight up to a larger drag but only eases down toward a smaller one;
        // only x and y are set.
        if(combinedDragDelta.sqrMagnitude > SwipeForce.sqrMagnitude) {
            SwipeForce = combinedDragDelta;
        }
        else  {
            SwipeForce = Vector2.Lerp(SwipeForce, combinedDragDelta, Time.deltaTime *_swipeSpeedDampening);
        }

        bool isSwiping = combinedDragDelta.sqrMagnitude > 0f;

        if (isSwiping) {
            _swipingDuration += Time.deltaTime;
        }
        else {
            _swipingDuration = 0f;
        }

        Vector2 dragDirection = combinedDragDelta.normalized;
        Vector2 dragCrossDirection = dragDirection.RotatedCW90();

        float drag_IPS = combinedDragMagnitude;
        // Per-frame inches divided by deltaTime gives inches per second: 0.05 in over 0.0167 s is
        // about 3 in/s.
        float drag_IPS_PerFrame = drag_IPS /Time.deltaTime;

        if (movingFingerCount > 1) {
            drag_IPS_PerFrame *= 1f + SecondFingerSwipeBoostPct;
        }

        // 3 in/s over a maximum of 8 gives 0.375; with a linear curve and speeds 0.1 to 2,
        // RootSpeed is about 0.81. RootSpeed is 0 whenever nothing is dragging.
        float desired_UnitDragSpeed = Mathf.Clamp01(drag_IPS_PerFrame /_maxInchesPerSecond);
        float desired_DragSpeed = _swipeSpeedCurve.Evaluate(desired_UnitDragSpeed);

        float RootSpeed = (!isSwiping ? 0f : Mathf.Lerp(MinSwipeSpeed, MaxSwipeSpeed, desired_DragSpeed));

        bool brokenPivot = BrokePivots;

        Vector3 rotationalForce = Vector3.zero;
        Vector3 liftForce = Vector3.zero;
        Manouvers manouver = Manouvers.Undefined;

        _swipeInchesPerSecond = Mathf.SmoothDamp(_swipeInchesPerSecond, drag_IPS_PerFrame, ref _swipeInchesPerSecondVelocity, Time.deltaTime * _swipeSpeedSmoothingRate);

        float swipeInchesPerSecond = _swipeInchesPerSecond;

        List<BreadControl.BreadCorner> pivotableCorners = _bread.FindCorners((corner) => corner.CanPivot);
        // A lone pivotable corner is used only while a finger is down; a stored pivot corner that
        // can still pivot takes priority over it.
        BreadControl.BreadCorner onlyCornerAvailable = pivotableCorners.Count == 1 && fingerCount > 0 ? pivotableCorners[0] : null;

        BreadControl.BreadCorner nextComparablePivotCorner = (_pivotCorner == null || !_pivotCorner.CanPivot) ? onlyCornerAvailable : _pivotCorner;

        bool isContinuingLastPivot = nextComparablePivotCorner != null && fingerCount > 0;
        
        // Corner furthest along the drag, and the leading edge found from it;
        // allCornersAlongDragDirectionOnEdgeOk needs both corners of that edge able to pivot.
        BreadControl.BreadCorner furthestCornerAlongDragDirection = DetectFurthestCornerScreenSpace(_bread.corners, combinedDragDelta);

        BreadControl.BreadCorner furthestFromHalfwayCornerOnEdgeAlongSwipeDirection = null;
        BreadControl.BreadCorner furtherCornerOnEdge = null;

        // True when more than two corners can pivot, and it blocks the fallback to an attached
        // edge below.
        bool isTouchingLockedCornerAlongDragDirection = fingerCount != 0 && _bread.FindCorners((corner) => corner.CanPivot).Count > 2;
        bool furthestCornerAlongDragDirectionOnEdgeOk = DetectFurthestEdge(_bread.corners, combinedDragDelta.normalized, out furthestFromHalfwayCornerOnEdgeAlongSwipeDirection, out furtherCornerOnEdge);
        bool allCornersAlongDragDirectionOnEdgeOk = furthestCornerAlongDragDirectionOnEdgeOk && furthestFromHalfwayCornerOnEdgeAlongSwipeDirection.CanPivot && furtherCornerOnEdge.CanPivot;

        // The first attached edge whose two corners can both pivot, or null if there is none.
        BreadControl.Edge pivotableEdge = _bread.AttatchedEdges.Find((edge) => edge.Corner1.CanPivot && edge.Corner2.CanPivot);

        bool isOntoLockedAdjacentCornerAlongDragDirection = fingerCount != 0 && pivotableEdge != null && !isTouchingLockedCornerAlongDragDirection;

        //Is actively tearing away from locked edge
        bool isOntoLockedEdge = fingerCount != 0 && (_pivotCorners.Count == 2 && _pivotCorners[0].CanPivot && _pivotCorners[1].CanPivot);

        bool edgeOK = isOntoLockedEdge || allCornersAlongDragDirectionOnEdgeOk || isOntoLockedAdjacentCornerAlongDragDirection;
        // A rock is chosen outright when the player is swiping and no corner can pivot.
        bool cornerOk = isSwiping && pivotableCorners.Count == 0;

        BreadControl.BreadCorner reComparablePivotCorner = furthestCornerAlongDragDirection;

        //Pick less aggressively
        if (reComparablePivotCorner != null) {
            if(furthestCornerAlongDragDirectionOnEdgeOk && movingFingerCount != 0 && !reComparablePivotCorner.CanPivot) {
                if(furthestFromHalfwayCornerOnEdgeAlongSwipeDirection.CanPivot) {
                    reComparablePivotCorner = furthestFromHalfwayCornerOnEdgeAlongSwipeDirection;
                }
                else if(furtherCornerOnEdge.CanPivot) {
                    reComparablePivotCorner = furtherCornerOnEdge;
                }
            }
        }

        bool isTouchingLockedCornerNotAlongLockedEdge = reComparablePivotCorner != null && movingFingerCount > 0 && reComparablePivotCorner.CanPivot;

        BreadControl.BreadCorner cornerToPivot = reComparablePivotCorner;
        bool touchedPivotableCorner = isContinuingLastPivot || isTouchingLockedCornerNotAlongLockedEdge;

        // After an edge flip, swiping along the axle faster than MinSpeedToDiscardEdgePivot drops
        // the edge and pivots on the corner the swipe points toward: a negative axle dot means the
        // swipe runs from corner 1 toward corner 0, so corner 0 is chosen. Positions here are
        // screen pixels.
        if (EnableEdgeTearway && _pivotCorners.Count == 2 && _lastManouver == Manouvers.EdgeFlip) {

            Vector3 axelWS = EdgePivotAxelWS(_pivotCorners[0], _pivotCorners[1]);
            float swipeToSwivelDot = CalcSwipeToSwivelDot(axelWS, dragDirection);

            Vector2 corner1PosVS = Camera.main.WorldToScreenPoint(_pivotCorners[0].attachPosition).XY();
            Vector2 corner2PosVS = Camera.main.WorldToScreenPoint(_pivotCorners[1].attachPosition).XY();

            Vector2 axelVS = corner2PosVS - corner1PosVS;
            Vector2 axelNormVS = axelVS.normalized;

            float axelToSwipeDot = Vector2.Dot(axelNormVS, dragDirection);

            bool dotShowsTearway = Mathf.Abs(swipeToSwivelDot) < EdgeSwipeToSwivelDotThreshold;

            if (dotShowsTearway && drag_IPS_PerFrame > MinSpeedToDiscardEdgePivot) {
                edgeOK = false;
                cornerToPivot = axelToSwipeDot < 0f ? _pivotCorners[0] : _pivotCorners[1];
                isTouchingLockedCornerNotAlongLockedEdge = cornerToPivot != null && movingFingerCount > 0 && cornerToPivot.CanPivot;
                touchedPivotableCorner = isTouchingLockedCornerNotAlongLockedEdge;
            }
        }

        {
            Vector3 breadVelocityVector = _bread.Model.RootRigidbody.velocity;
            float breadSpeed = breadVelocityVector.magnitude;

            // A rock is also chosen when the bread is slower than MaxBreadSpeedToRock, the
            // curve-shaped drag speed exceeds MinSwipeSpeedToRock, and the swipe has lasted longer
            // than MinSwipeDurationToRock.
            if (!cornerOk) {
                if (breadSpeed < MaxBreadSpeedToRock) {
                    if (desired_DragSpeed > MinSwipeSpeedToRock) {
                        if (_swipingDuration > MinSwipeDurationToRock) {
                            cornerOk = true;
                        }
                    }
                }
            }
        }

        // When both an edge flip and a corner flip qualify, the choice compares the swipe with the
        // edge and with the corner's axle. If the edge-to-cross alignment exceeds the edge
        // tolerance, the corner is dropped; otherwise, if the drag-to-axle alignment is below the
        // corner tolerance, the edge is dropped; otherwise the corner is dropped.
        if (edgeOK && touchedPivotableCorner && isSwiping && allCornersAlongDragDirectionOnEdgeOk) {
            Vector2 firstPivotVS = Camera.main.WorldToScreenPoint(furthestFromHalfwayCornerOnEdgeAlongSwipeDirection.attachPosition).XY();
            Vector2 secondPivotVS = Camera.main.WorldToScreenPoint(furtherCornerOnEdge.attachPosition).XY();
            Vector2 edgeVS = (secondPivotVS -firstPivotVS).normalized;

            float flipPullFactor = Vector2.Dot(edgeVS, dragCrossDirection);

            // Debug lines for the leading edge and the drag cross direction, 300 px long.
            d_line = new Line2D(firstPivotVS, secondPivotVS);
            d_line2 = new Line2D(firstPivotVS, firstPivotVS +(dragCrossDirection *300f));

            float dragToPivotAngle = 0f;
            BreadControl.BreadCorner cornerForAngle = isTouchingLockedCornerNotAlongLockedEdge ? cornerToPivot : nextComparablePivotCorner;

            if(cornerForAngle != null) {

                Vector3 pivotAxelWS = CalcCornerPivotAxisWS(cornerForAngle);
                Vector3 pivotAxelEndPointWS = cornerForAngle.attachPosition +pivotAxelWS.normalized *100f;

                Vector2 pivotAxelStartPosVS = Camera.main.WorldToScreenPoint(cornerForAngle.attachPosition).XY();
                Vector2 pivottAxelendPosVS = Camera.main.WorldToScreenPoint(pivotAxelEndPointWS).XY();

                Vector2 pivotAxelVS = pivottAxelendPosVS - pivotAxelStartPosVS;

                dragToPivotAngle = Vector2.Dot(combinedDragDelta.normalized, pivotAxelVS.normalized);
            }

            if(Mathf.Abs(flipPullFactor) > SwipeAngleToEdgeTolerance) {
                touchedPivotableCorner = false;
            }
            else if(Mathf.Abs(dragToPivotAngle) < SwipeAngleToCornerTolerance) {
                edgeOK = false;
            }
            else {
                touchedPivotableCorner = false;
            }
        }

        touchedPivotableCorner &= !BlockCornerFlip;
        edgeOK &= !BlockEdgeFlip;

        List<BreadControl.BreadCorner> activeCorners = new List<BreadControl.BreadCorner>();

        _bread.forcePosition = _bread.Model.RootRigidbody.position;

        // Rock is set first, and an edge or corner choice below overrides it. Rock survives only
        // if neither applies, or if the edge is allowed but none of its three sources matches.
        if (cornerOk) {
            manouver = Manouvers.Rock;
        }

        // Edge sources in priority order: the leading edge of the drag, the edge locked last
        // frame, then any attached edge whose corners can both pivot.
        if (edgeOK) {
            if (allCornersAlongDragDirectionOnEdgeOk) {
                activeCorners.Add(furthestFromHalfwayCornerOnEdgeAlongSwipeDirection);
                activeCorners.Add(furtherCornerOnEdge);
                manouver = Manouvers.EdgeFlip;
            }
            else if (isOntoLockedEdge) {
                activeCorners.Add(_pivotCorners[0]);
                activeCorners.Add(_pivotCorners[1]);
                manouver = Manouvers.EdgeFlip;
            }
            else if (isOntoLockedAdjacentCornerAlongDragDirection) {
                activeCorners.Add(pivotableEdge.Corner1);
                activeCorners.Add(pivotableEdge.Corner2);
                manouver = Manouvers.EdgeFlip;
            }
        }
        else if (touchedPivotableCorner) {
            BreadControl.BreadCorner cornerPivot = isTouchingLockedCornerNotAlongLockedEdge ? cornerToPivot : nextComparablePivotCorner;
            activeCorners.Add(cornerPivot);
            manouver = Manouvers.CornerFlip;
        }

        // Rock pushes through both corners of the leading edge.
        if (manouver == Manouvers.Rock) {
            ApplyRockForce(furthestFromHalfwayCornerOnEdgeAlongSwipeDirection);
            ApplyRockForce(furtherCornerOnEdge);
        }

        if (manouver == Manouvers.CornerFlip) {
            BreadControl.BreadCorner attachedCornerPivot = activeCorners[0];

            // The chosen corner becomes the stored pivot, so the next frame can continue on it
            // while it can still pivot.
            if (_pivotCorner != attachedCornerPivot) {
                _pivotCorner = attachedCornerPivot;
            }

            if (isSwiping) {
                if (attachedCornerPivot.attachJointTransform != null) {
                    BreadControl.BreadCorner activeCorner = activeCorners[0];
                    Vector3 activeAxelWS = CalcCornerPivotAxisWS(attachedCornerPivot);
                    Vector3 activeAxelEndPointPoint = activeCorner.attachPosition +activeAxelWS.normalized *100f;

                    Debug.DrawRay(activeCorner.attachPosition, activeAxelEndPointPoint, Color.green, 1f);
                    Debug.DrawRay(activeCorner.attachPosition, activeAxelWS, Color.yellow, 1f);

                    Vector2 pivotAxelStartPosVS = Camera.main.WorldToScreenPoint(activeCorner.attachPosition).XY();
                    Vector2 pivottAxelendPosVS = Camera.main.WorldToScreenPoint(activeAxelEndPointPoint).XY();

                    Vector2 pivotAxelVS = pivottAxelendPosVS - pivotAxelStartPosVS;

                    float dragToPivotAngle = Vector2.Dot(combinedDragDelta.normalized, pivotAxelVS.normalized);

                    // Thresholds differ with last frame's style and act as hysteresis. With
                    // MaxSwipeToAxelDot 0.3, staying in swivel needs |dot| > 0.3 but switching
                    // into it needs > 0.7; with 0.5 both thresholds are the same.
                    bool isSwivling = _swipeStyle == SwipeStyles.Swivel;
                    bool swipeAligneToAxel;

                    if (isSwivling) {
                        bool isSwipingRightWay = Mathf.Abs(dragToPivotAngle) > MaxSwipeToAxelDot;
                        swipeAligneToAxel = isSwipingRightWay;
                    }
                    else {
                        bool isSwipingRightWay = Mathf.Abs(dragToPivotAngle) > Mathf.Clamp01((1f - MaxSwipeToAxelDot));
                        swipeAligneToAxel = isSwipingRightWay;
                    }

                    // Measures how far the joint's forward vector is from lying flat on the grip
                    // surface: forward at 60° from the grip normal gives a tilt of 30, which
                    // passes the default MinTiltAngleToSwivel of 15.
                    float tiltAngle = Mathf.Abs(90f -Vector3.Angle(activeCorner.attachJointTransform.forward, activeCorner.gripNormal));

                    if (swipeAligneToAxel && tiltAngle > MinTiltAngleToSwivel) {
                        rotationalForce = CalcSingleCornerSwivelForce(activeCorner, combinedDragDelta.normalized, RootSpeed);
                        // Lift points from the pivot corner toward the body's root; it is scaled
                        // later by angular speed.
                        liftForce = Vector3.Normalize(_bread.rootRb.position - activeCorner.attachPosition);
                        _swipeStyle = SwipeStyles.Swivel;
                    }
                    else {
                        rotationalForce = CalcSingleCornerFlipForce(activeCorner, combinedDragDelta.normalized, RootSpeed);
                        liftForce = Vector3.Normalize(_bread.rootRb.position - activeCorner.attachPosition);
                        _swipeStyle = SwipeStyles.Flip;
                    }
                }
            }
        }
        else if (manouver == Manouvers.EdgeFlip) {
            // An absolute swivel dot above 0.5 means the swipe crosses the axle, and the flip
            // force is scaled by that dot; otherwise there is no rotation but lift still applies.
            // The edge is stored for the next frame's tear-away and locked-edge checks.
            Vector3 axelWS = EdgePivotAxelWS(activeCorners[0], activeCorners[1]);

            float swipeToSwivelDot = CalcSwipeToSwivelDot(axelWS, combinedDragDelta.normalized);
            float absSwipeToSwivelDot = Mathf.Abs(swipeToSwivelDot);

            bool isFliping = absSwipeToSwivelDot > 0.5;

            Vector3 middle = (activeCorners[0].attachPosition + activeCorners[1].attachPosition) / 2f;
            liftForce = Vector3.Normalize(_bread.rootRb.position -middle);

            rotationalForce = isFliping != true ? Vector3.zero : CalcEdgeFlipForce(activeCorners[0], activeCorners[1], combinedDragDelta, RootSpeed) *absSwipeToSwivelDot;

            _pivotCorners.Clear();
            _pivotCorners.Add(activeCorners[0]);
            _pivotCorners.Add(activeCorners[1]);

            _swipeStyle = SwipeStyles.Flip;
        }
        
        {
            // In the air the drag steers directly: it is rotated by the camera's yaw onto the
            // ground plane and added, normalised, to AirForce. A zero drag adds nothing.
            // rotationalForce keeps this value for SteeringForce below.
            if (_bread.IsAirborne && _bread.IsAirborne) {
                Quaternion cameraRootRotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);
                rotationalForce = cameraRootRotation * new Vector3(combinedDragDelta.x, 0f, combinedDragDelta.y);
                _bread.AirForce += rotationalForce.normalized * AirControlFactor;
            }

            if (_tappedScreen) {
                // An airborne tap adds an upward explosive push of AirNudgeIntensity.
                if (_bread.IsAirborne) {
                    Vector3 lookDir = Camera.main.LookDirection();
                    lookDir = Engine.Constants.Vector3.Up;
                    _bread.ExplosiveForce += lookDir * AirNudgeIntensity;
                }
                else {
                    int numAttachedCorners = Bread.AttatchedCorners.Count;

                    // On the ground, a tap on the bread jumps. Otherwise, with one corner
                    // attached, the adjacent corner nearest the tap in screen pixels gets an
                    // impulse; with two attached, each free corner gets one; with none attached,
                    // the whole bread is nudged.
                    if (OverlapsBread(_tappedPosition)) {
                        Jump();
                    }
                    else if (!_isJumping) {
                        if (numAttachedCorners == 1) {
                            BreadControl.BreadCorner onlyAttachedCorner = _bread.FindCorner((corner) => corner.attached);
                            BreadControl.BreadCorner[] otherCorners = _bread.AdjacentCorners(onlyAttachedCorner);
                            BreadControl.BreadCorner otherCorner = otherCorners.OrderBy((x) => (_tappedPosition - Camera.main.WorldToScreenPoint(x.attachPosition).XY()).sqrMagnitude).First();
                            Vector3 toTarget = otherCorner.attachJointTransform.up.AlongDirection(Camera.main.transform.forward);
                            otherCorner.rb.AddForce(toTarget * CornerNudgeForce, ForceMode.Impulse);
                        }
                        if (numAttachedCorners == 2) {
                            foreach (BreadControl.BreadCorner corner in Bread.corners) {
                                if (!corner.attached) {
                                    Vector3 toTarget = corner.attachJointTransform.up.AlongDirection(Camera.main.transform.forward);
                                    corner.rb.AddForce(toTarget * CornerNudgeForce, ForceMode.Impulse);
                                }
                            }
                        }
                        else if (numAttachedCorners == 0) {
                            Plane plane = _bread.CalcSurfacePlane();
                            // A horizontal plane through the root body. Plane.Raycast reports a
                            // negative distance when the plane lies behind the ray, and Abs still
                            // yields a point; a parallel ray gives 0 and the camera position.
                            plane = new Plane(Engine.Constants.Vector3.Up, _bread.Model.RootRigidbody.position);
                            Ray ray = Camera.main.ScreenPointToRay((Vector3)_tappedPosition);
                            float distance = 0;
                            plane.Raycast(ray, out distance);
                            Vector3 tappedPosWS = ray.GetPoint(Mathf.Abs(distance));
                            // Pushes away from the tapped point unless _nudgeTowardsFinger is set:
                            // root (0,0,0) and tap (2,0,0) give direction (-1,0,0), to which
                            // AttemptNudge adds its lift.
                            Vector3 nudgeDirection = _bread.Model.RootRigidbody.position -tappedPosWS;
                            nudgeDirection *= !_nudgeTowardsFinger ? 1f : -1f;
                            AttemptNudge(nudgeDirection.normalized);
                            ShowNudgeParticle(tappedPosWS);
                        }
                    }
                }
            }

            // Jumping or bumping cancels every pivot this frame, so the loop below detaches all
            // corners.
            if (_isJumping || IsNudging) {
                brokenPivot = true;
                _pivotCorner = null;
                _pivotCorners.Clear();
                activeCorners.Clear();
            }

            bool isRock = manouver == Manouvers.Rock;

            // Holding fingers still grips every pivotable corner. While swiping, rocking, jumping
            // or nudging, only the active pivot corners stay attached, unless pivots are broken,
            // and every other corner is detached.
            _autoGripEnabled = !IsNudging && !isRock && !_isJumping && fingerCount != 0 && !isSwiping;

            if(_autoGripEnabled) {
                foreach (var aCorner in _bread.corners) {
                    if (aCorner.CanPivot) {
                        _bread.AttemptAttach(aCorner, aCorner.gripPoint);
                    }
                }
            }
            else {
                foreach (var aCorner in _bread.corners) {
                    if (!brokenPivot && activeCorners.Contains(aCorner)) {
                        _bread.AttemptAttach(aCorner, aCorner.gripPoint);
                    }
                    else {
                        aCorner.Detach();
                    }
                }
            }

            bool addGravity = _bread.IsAirborne || fingerCount == 0 || drag_IPS_PerFrame > MinSpeedForGravity;
            // Gravity is on with no attached corners, after more than 0.1 s airborne, with no
            // fingers, or when the smoothed swipe speed exceeds MinSpeedForGravity; && binds
            // tighter than ||. While climbing, only lifting every finger turns it on.
            addGravity = _bread.AttatchedCorners.Count == 0 || (_bread.IsAirborne && _bread.Airtime > 0.1f || fingerCount == 0 || swipeInchesPerSecond > MinSpeedForGravity);

            if(_bread.IsClimbing) {
                addGravity = fingerCount == 0;
            }

            _bread.Model.HasGravity = addGravity;
            // With gravity off, the high stable drag holds the bread still around its grip.
            _bread.Model.RootRigidbody.angularDrag = !addGravity ? _stableDrag : 0.05f;
            _bread.Model.RootRigidbody.drag = !addGravity ? _stableDrag : 0.05f;

            if (!NoApplyForce) {
                // Lift grows with the smoothed spin: 4 rad/s against a maximum of 8 gives 0.5, and
                // a linear curve with _maxLiftContribution 1 adds half the lift vector.
                float breadAngularSpeed = _bread.Model.RootRigidbody.angularVelocity.magnitude;

                _dampenedAngularSpeed = Mathf.SmoothDamp(_dampenedAngularSpeed, breadAngularSpeed, ref _dampenedAngularVelocity, Time.deltaTime * _angularVelocitySmoothRate);

                float angularSpeedUnit = Mathf.Clamp01(_dampenedAngularSpeed / _maxAngularSpeedForLift);
                float liftContribution = _angularVelocityLiftCurve.Evaluate(angularSpeedUnit) * _maxLiftContribution;

                _bread.SteeringForce += rotationalForce + liftForce * liftContribution;
            }

            // The tap is consumed and the manoeuvre saved for the next frame's tear-away check and
            // gizmos.
            _tappedScreen = false;

            _lastManouver = manouver;
        }
    }

    #endregion

	void Start () {
        HudUI.CameraTurnUI.ResetHandle();
	}

    /// <summary>
    /// Subscribes to the jerk sensor, so shaking the device can nudge the bread outside of Update.
    /// </summary>
    private void Awake() {
        _jerkSensor = GetComponent<AccelerometerJerkSensor>();
        _jerkSensor.Jerked += HandleJerked;
    }
}
