/*
 * Turns movement and button input into physics forces and corner attachments on the bread, with
 * subclasses supplying the input through the abstract members. FixedUpdate chooses a force path
 * from the level's game mode and a local flag: zero-gravity thrusters, screen-relative flip and
 * swivel, or default camera-relative steering. These paths add to the bread's SteeringForce,
 * BumpForce or AirForce, or hand the input to a thruster component. Update walks the corners each
 * frame to attach, bend, detach or grab them. Both skip work when the game is not playable or
 * there is no bread, and Start must run first so the input context exists.
 */
using System;
using ZenriVik;
using UnityEngine;
using Engine.Input.Devices.Generic;
using UniLinq;

public abstract class BreadGenericController : MonoBehaviour, IBreadController
{
    /// <summary>
    /// The last chosen style changes the threshold used for the next swivel decision, so the choice
    /// has memory.
    /// </summary>
    public enum SwipeStyles
    {
        Flip,
        Swivel,
        Undefined
    }

    protected const float RootTorquePower = 1f;
    protected const float AirControlFactor = 1f;
    [SerializeField]
    private float _stableDrag = 22f;
    [SerializeField]
    private float _maxSwipeToAxelDot = .6f;

    [SerializeField]
    private BreadControl _bread;
    public float BumpOn = .25f;

    [SerializeField]
    private Camera _camera;
    [SerializeField]
    protected UserInputInterface _input;

    [SerializeField]
    private GameObject _zeroGThrusterPrefab;

    /// <summary>
    /// When false, screen-relative mode always keeps gravity on.
    /// </summary>
    [SerializeField]
    private bool _isNinja;

    protected TraversalInputContext m_inputContext;
    /// <summary>
    /// Starts as Flip, the enum's first value.
    /// </summary>
    private SwipeStyles _swipeStyle;

    protected abstract Vector2 CurrentMovementInput { get; }
    protected abstract bool IsResetButtonPressed { get; }
    protected abstract bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner);
    protected abstract bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner);
    protected abstract bool HasPresentOnPlateButtonJustBeenPressed { get; }

    public BreadControl Bread
    {
        get { return _bread; }
        set { _bread = value; }
    }

    protected virtual void Start()
    {
        // The context is fetched once, so the abstract input members can only be used after Start.
        m_inputContext = _input.Context<TraversalInputContext>();

        if (_camera == null)
        {
            _camera = Camera.main;
        }
    }

    protected void FixedUpdate()
    {
        // Uses the game's current bread, not the serialized field.
        var bread = LTGame.Instance.Bread;
        if (!bread || !GameManager.Instance.Playable)
        {
            return;
        }

        var isScreenRelativeControlsOn = false;

        if (LTGame.Instance.CurrentLevel && LTGame.Instance.CurrentLevel.GameMode == LTGameMode.ZeroGravity)
        {
            DoZeroGravityFixedUpdate(bread);
        }
        else if (isScreenRelativeControlsOn)
        {
            DoScreenRelativeControlsBreadFixedUpdate(bread);
        }
        else
        {
            DoDefaultBreadFixedUpdate(bread);
        }
    }

    protected virtual void Update()
    {
        if (!GameManager.Instance.Playable)
        {
            return;
        }

        var bread = LTGame.Instance.Bread;
        if (bread == null)
        {
            return;
        }

        // Keeps _bread in step with the game's bread, because the edge-flip and corner-distance
        // code reads _bread rather than the parameter.
        _bread = bread;

        DoDefaultBreadUpdate(bread);
    }

    private void DoZeroGravityFixedUpdate(BreadControl bread)
    {
        var movementInput = CurrentMovementInput;

        // thresholding
        var movementInputMagnitude = new Vector2(Mathf.Abs(movementInput.x), Mathf.Abs(movementInput.y));
        // Per-axis sign; an exactly zero axis gives NaN here, but the dead zone below replaces it
        // with 0.
        var movementDirection = new Vector2(movementInput.x / movementInputMagnitude.x, movementInput.y / movementInputMagnitude.y);

        // Per-axis dead zone of 0.3, rescaled to 0–1: 0.3 maps to 0, 0.65 to 0.5 and 1 to 1.
        movementInput.x = movementInputMagnitude.x < 0.3f ? 0 : movementDirection.x * (movementInputMagnitude.x - 0.3f) / 0.7f;
        movementInput.y = movementInputMagnitude.y < 0.3f ? 0 : movementDirection.y * (movementInputMagnitude.y - 0.3f) / 0.7f;

        // The thruster controller is added and initialized with the prefab on the first
        // zero-gravity step, then reused.
        var thrusters = bread.GetComponent<BreadZeroGThrustersController>();
        if (thrusters == null)
        {
            thrusters = bread.AddComponent<BreadZeroGThrustersController>();
            thrusters.TryInit(bread, _zeroGThrusterPrefab);
        }

        thrusters.DoFixedUpdate(bread, movementInput, IsAttemptingPivotOnCorner);
    }

    private void DoDefaultBreadFixedUpdate(BreadControl bread)
    {
        var movementInput = CurrentMovementInput;

        var moveDirection = Vector3.zero;
        // Skips zero input, so the direction stays zero rather than normalizing nothing.
        if (movementInput.magnitude > 0)
        {
            moveDirection = CalcMoveDirectionCameraRelative(_camera.transform, movementInput);
            // The helper returns a unit vector, so stick magnitude is applied back here.
            moveDirection *= movementInput.magnitude;
        }

        if (GameManager.Instance.inGame)
        {
            // Yaw-only camera rotation, so stick forward means horizontal camera forward
            // regardless of pitch.
            var rot = Quaternion.Euler(0f, ZenriVik.LTGame.Instance.MainCamera.transform.eulerAngles.y, 0f);

            var worldSpaceMovement = rot * new Vector3(movementInput.x, 0f, movementInput.y);

            if (bread.RotateDriveActive || bread.DynamicDriveActive)
            {
                bread.SteeringForce += moveDirection * RootTorquePower;
            }

            // Bump uses the yaw-rotated stick and needs ground contact, input beyond the bread's
            // bumpOn and at least one free corner; air control instead uses the camera-relative
            // direction, after a minimum airtime.
            if (bread.IsGrounded && worldSpaceMovement.magnitude > bread.bumpOn && !bread.AreAllAttached)
            {
                bread.BumpForce += worldSpaceMovement.normalized;
            }
            else if (bread.IsAirborne && bread.Airtime > bread.MinAirtimeToAirControl)
            {
                bread.AirForce += moveDirection * AirControlFactor;
            }
        }
    }

    private void DoScreenRelativeControlsBreadFixedUpdate(BreadControl bread)
    {
        var movementInput = CurrentMovementInput;
        var moveDirection = Vector3.zero;

        // Enabled attached corners act as pivots, and enabled free corners hang under gravity.
        var movementPivots = bread.corners.Where((corner, i) => corner.enabled && corner.attached).ToList();
        var gravityPivots = bread.corners.Where((corner, i) => corner.enabled && !corner.attached).ToList();

        if (movementInput.magnitude > 0)
        {

            Vector3 flipAxisWS = gravityPivots.Aggregate(Vector3.zero, (vector3, corner) => vector3 + corner.rb.transform.up);
            flipAxisWS /= gravityPivots.Count;
            flipAxisWS.Normalize();

            // An edge flip needs exactly two pivots and more than two active corners.
            if (movementPivots.Count == 2 && bread.ActiveCorners.Count > 2)
            {
                if (Camera.main != null)
                {
                    // Ordering by distance from the camera fixes which pivot comes first, and that
                    // order sets the sign of the edge's cross product.
                    var cameraToCorner = movementPivots.OrderBy(corner => (Camera.main.transform.position - corner.attachPosition).sqrMagnitude).ToList();
                    flipAxisWS = CalcEdgeFlipForce(cameraToCorner[0], cameraToCorner[1], movementInput, movementInput.magnitude);
                    _swipeStyle = SwipeStyles.Flip;
                    moveDirection = flipAxisWS;
                }
            }
            else if (movementPivots.Count == 1)
            {
                var corner = movementPivots[0];

                var tentativeFlipAxisWS = CalcCornerPivotAxisWS(corner);
                // Projects two world points 100 units apart on the pivot axis to get the axis's
                // direction on screen.
                var tentativeFlipAxisEndPoint = corner.attachPosition + tentativeFlipAxisWS.normalized * 100f;
                var tentativeFlipAxisStartSS = Camera.main.WorldToScreenPoint(corner.attachPosition).XY();
                var tentativeFlipAxisEndSS = Camera.main.WorldToScreenPoint(tentativeFlipAxisEndPoint).XY();
                var tentativeFlipAxisSS = tentativeFlipAxisEndSS - tentativeFlipAxisStartSS;
                
                var shouldSwivel = _swipeStyle == SwipeStyles.Swivel;
                // With the default 0.6, a swipe whose absolute dot is 0.5 switches from flip to
                // swivel, and from swivel the same 0.5 goes back to flip.
                shouldSwivel = shouldSwivel ? Mathf.Abs(Vector2.Dot(movementInput.normalized, tentativeFlipAxisSS.normalized)) > _maxSwipeToAxelDot :
                                              Mathf.Abs(Vector2.Dot(movementInput.normalized, tentativeFlipAxisSS.normalized)) > Mathf.Clamp01(1f - _maxSwipeToAxelDot);

                if(shouldSwivel)
                {
                    flipAxisWS = CalcSingleCornerSwivelForce(corner, movementInput.normalized, movementInput.magnitude);
                    _swipeStyle = SwipeStyles.Swivel;
                }
                else
                {
                    flipAxisWS = CalcSingleCornerFlipForce(corner, movementInput.normalized, movementInput.magnitude);
                    _swipeStyle = SwipeStyles.Flip;
                }

                moveDirection = flipAxisWS;
            }
            else
            {
                // Any other pivot count falls back to plain camera-relative movement.
                moveDirection = CalcMoveDirectionCameraRelative(_camera.transform, movementInput);
            }

            // The flip and swivel helpers already multiplied by the magnitude, so those results
            // end up scaled by its square.
            moveDirection *= movementInput.magnitude;
        }

        var hasMovmentPivots = movementInput.sqrMagnitude > 0;

        // Non-ninja bread always has gravity. A ninja keeps gravity when no corner hangs, when
        // there is input, or after 0.1 s airborne; otherwise it hovers.
        var hasGravity = !_isNinja || (gravityPivots.Count == 0 || (hasMovmentPivots || (bread.IsAirborne && (bread.Airtime > 0.1f))));
        bread.Model.HasGravity = hasGravity;
        // Near-zero drag with gravity; _stableDrag holds the hovering bread still.
        bread.Model.RootRigidbody.angularDrag = hasGravity ? 0.05f : _stableDrag;
        bread.Model.RootRigidbody.drag = hasGravity ? 0.05f : _stableDrag;

        if (GameManager.Instance.inGame)
        {
            var rot = Quaternion.Euler(0f, ZenriVik.LTGame.Instance.MainCamera.transform.eulerAngles.y, 0f);

            var worldSpaceMovement = rot * new Vector3(movementInput.x, 0f, movementInput.y);

            if (bread.RotateDriveActive || bread.DynamicDriveActive)
            {
                bread.SteeringForce += moveDirection * RootTorquePower;
            }

            if (bread.IsGrounded && worldSpaceMovement.magnitude > bread.bumpOn && !bread.AreAllAttached)
            {
                bread.BumpForce += worldSpaceMovement.normalized;
            }
            else if (bread.IsAirborne && bread.Airtime > bread.MinAirtimeToAirControl)
            {
                bread.AirForce += moveDirection * AirControlFactor;
            }
        }
    }

    /// <summary>
    /// Maps stick x and y onto the camera's local right and up axes in world space and returns a
    /// unit vector; zero input normalizes to zero.
    /// </summary>
    public static Vector3 CalcMoveDirectionCameraRelative(Transform cameraTransform, Vector2 rawInputDirection)
    {
        var input = new Vector3(rawInputDirection.x, rawInputDirection.y, 0);

        // Calculate the look direction relative to the camera
        var lookVector = input.normalized;
        var cameraRelativeMoveDir = cameraTransform.transform.TransformDirection(lookVector);

        Debug.DrawRay(cameraTransform.position, cameraRelativeMoveDir, Color.magenta);
        cameraRelativeMoveDir.Normalize();
        return cameraRelativeMoveDir;
    }

    private float CalcSwipeToSwivelDot(Vector3 flipAxisWS, Vector2 inputDirection)
    {
        // Moves the axis into camera space and drops depth to compare it on the screen plane.
        var flipAxisSS = Camera.main.transform.InverseTransformDirection(flipAxisWS);
        flipAxisSS.z = 0;

        // Compares the axis with the direction perpendicular to the swipe rather than the swipe
        // itself.
        var direction = inputDirection.RotatedCW90();
        var desiredSSDirection = new Vector3(direction.x, direction.y, 0);

        var swipeToFlipDot = Vector3.Dot(flipAxisSS.normalized, desiredSSDirection.normalized);

        return swipeToFlipDot;
    }

    private Vector3 CalcFlipDirection(Vector3 flipAxisWS, Vector2 inputDirection, Vector3 flopDirectionWS)
    {
        var flipAxisSS = Camera.main.transform.InverseTransformDirection(flipAxisWS).XY();



        // The axis is compared with the swipe turned 90° clockwise; only the sign of that dot is
        // used below.
        var direction = inputDirection.RotatedCW90();
        var desiredSSDirection = direction;

        var swipeToFlipDot = Vector2.Dot(flipAxisSS.normalized, desiredSSDirection.normalized);



        var outSSDirection = flopDirectionWS;

        var isCameraOverTop = 1f;

        // Only the sign matters, so the result keeps the flop direction's length; Unity's
        // Mathf.Sign returns 1 for a dot of 0.
        outSSDirection *= Mathf.Sign(swipeToFlipDot) * isCameraOverTop;
        

        return outSSDirection;
    }

    private Vector3 CalcEdgeFlipForce(BreadControl.BreadCorner pivottingCorner1, BreadControl.BreadCorner pivottingCorner2, Vector2 inputDirection, float speed)
    {
        var pivottingEdge = pivottingCorner2.attachPosition - pivottingCorner1.attachPosition;
        // First throws unless some other enabled corner exists besides the two pivots.
        var unengagedCorner = _bread.corners.Where((corner, i) => corner != null && corner.enabled && corner != pivottingCorner1 && corner != pivottingCorner2).First();
        var unengagedCornerPosition = unengagedCorner.attachPosition;
        var otherEdge = unengagedCornerPosition - pivottingCorner1.attachPosition;
        // Normal of the bread plane through both pivots and the free corner; swapping the pivots
        // reverses it.
        var flopDirectionWS = Vector3.Cross(pivottingEdge, otherEdge).normalized;

        var flipDirection = CalcFlipDirection(pivottingEdge, inputDirection, flopDirectionWS);

        return flipDirection * speed;
    }

    private Vector3 CalcSwivelDirection(Vector3 flipAxisWS, Vector2 inputDirection, Vector3 swivelDirectionWS)
    {
        var flipAxisSS = Camera.main.transform.InverseTransformDirection(flipAxisWS);
        flipAxisSS.z = 0;

        var desiredSSDirection = new Vector3(inputDirection.x, inputDirection.y, 0);

        var swipeToFlipDot = Vector3.Dot(flipAxisSS.normalized, desiredSSDirection.normalized);

        // With swivel direction −right, a positive dot gives +right and a negative dot gives
        // −right.
        swivelDirectionWS *= -Mathf.Sign(swipeToFlipDot);

        return swivelDirectionWS;
    }

    private Vector3 CalcSingleCornerSwivelForce(BreadControl.BreadCorner pivottingCorner, Vector2 inputDirection, float speed)
    {
        var surfaceNormal = pivottingCorner.gripNormal;
        // The joint's right axis flattened onto the gripped surface.
        var flipAxisWS = Vector3.ProjectOnPlane(pivottingCorner.attachJointTransform.right, surfaceNormal).normalized;

        var swivelDirectionWS = -pivottingCorner.attachJointTransform.right;
        var swivelDirection = CalcSwivelDirection(flipAxisWS, inputDirection, swivelDirectionWS);

        Debug.DrawRay(pivottingCorner.attachPosition, pivottingCorner.gripNormal, Color.red, 1f);
        Debug.DrawRay(pivottingCorner.attachPosition, flipAxisWS, Color.yellow, 1f);
        Debug.DrawRay(pivottingCorner.attachPosition, pivottingCorner.attachJointTransform.right, Color.Lerp(Color.red, Color.yellow, 0.7f), 1f);

        return swivelDirection * speed;
    }

    private Vector3 CalcSingleCornerFlipForce(BreadControl.BreadCorner pivottingCorner, Vector2 inputDirection, float speed)
    {
        var flopDirectionWS = pivottingCorner.attachJointTransform.up;

        // A single-corner flip turns about the joint's right axis and pushes along its up axis.
        var flipDirection = CalcFlipDirection(pivottingCorner.attachJointTransform.right, inputDirection, flopDirectionWS);

        return flipDirection * speed;
    }

    private Vector3 CalcCornerPivotAxisWS(BreadControl.BreadCorner corner)
    {
        if (corner == null)
        {
            throw new NullReferenceException("corner was null");
        }

        return Vector3.ProjectOnPlane(corner.attachJointTransform.right, corner.gripNormal).normalized;
    }

    private void DoGrabUpdate(BreadControl bread, BreadControl.BreadCorner corner)
    {
        var cornerWasAttached = corner.dynamicAttach;
        var grabButtonIsPressed = HasGrabButtonJustBeenPressedForCorner(corner);

        // The grab button toggles: it releases a dynamic attachment if there is one, and otherwise
        // grabs when the corner can.
        if (grabButtonIsPressed && cornerWasAttached != false)
        {
            corner.DetachDynamic();
        }
        else if (grabButtonIsPressed && corner.CanGrabSomething)
        {
            bread.AttemptGrabDynamic(corner, corner.gripPoint);
        }
    }

    private void DoDefaultBreadUpdate(BreadControl bread)
    {
        foreach (var corner in bread.corners)
        {
            if (corner.dummy)
            {
                // Keeps the dummy's world rotation fixed.
                corner.dummy.rotation = Quaternion.identity;
            }

            var distanceFromRoot = Vector3.Distance(corner.attachPosition, _bread.rootRb.transform.position);
            // A corner stretched beyond its maximum distance from the root drops both its static
            // and its dynamic attachment.
            if (distanceFromRoot > corner.maxDistanceFromBreadRoot)
            {
                corner.Detach();
                corner.DetachDynamic();
            }
            else if (IsAttemptingPivotOnCorner(corner) && corner.CanPivot)
            {
                // While pivot is held, the corner tries to attach at its grip point; if that
                // fails, it bends instead.
                bread.AttemptAttach(corner, corner.gripPoint);

                if (!corner.attached && corner.rb != null)
                {
                    var camLook = ZenriVik.LTGame.Instance.MainCamera.transform.rotation;
                    var flipVector = camLook * Vector3.forward;

                    var cur = corner.rb.rotation * Vector3.forward;
                    var up = corner.rb.rotation * Vector3.up;

                    // A positive d means the corner's up points along the camera's forward, away
                    // from the viewer, so the bend is reversed to keep it consistent on screen.
                    var d = Vector3.Dot(up, flipVector);

                    if (d > 0)
                    {
                        cur = -cur;
                    }

                    corner.Bend(cur);
                }
            }
            else
            {
                corner.Detach();
            }

            // Grabbing is not handled in Circuit mode.
            if (LTGame.Instance.CurrentMode != LTGameMode.Circuit)
            {
                DoGrabUpdate(bread, corner);
            }
        }
    }
}
