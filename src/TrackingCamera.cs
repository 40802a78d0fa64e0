/*
 * Third-person camera that follows a smoothed focal point near Target. When AvoidBlockers is set,
 * it searches for a clear viewing angle. Each CalculatePOV eases the focal point toward Target
 * plus FocalOffset and aims from it toward the previous pivot, applying angleY and Pitch. If that
 * view stays blocked longer than _minObstructDuration, it tries yaw offsets and then, optionally,
 * pitches until IsObstructedFromAngle reports a clear spot. ViewRotation then turns toward the
 * chosen rotation, and the camera sits IdealDistance out along it. SetPOV, OnPOVSet and InitalPOV
 * place the camera directly without this smoothing.
 */
using UnityEngine;
using Engine;
using Engine.Cameras;

public class TrackingCamera : ThirdPersonCamera {

    public bool AvoidBlockers;
    public Vector3 FocalOffset = Vector3.zero;
    private const int c_feelerCount = 360;
    public Vector3 ViewAngle;
    public float IdealDistance = 10f;
    public float MinDistanceToSurface = 1.0f;
    public float HitRadius = 3f;
    [Tooltip("Angles")]
    public int HorizontalFanStepSize = 1;
    public float YawRayCount = 30;
    public float PitchRayCount = 5;
    public float MinPitch = -40;
    public float MaxPitch = 40;
    public float VerticalPitchBufferAngle = 5f;
    public Vector3 FocalPointTrackingSpeeds = Vector3.one;
    /// <summary>
    /// In CalculatePOV, ViewRotation's forward points from the focal point to the camera, and the
    /// POV receives its inverse.
    /// </summary>
    public Quaternion ViewRotation;
    public BreadControl Bread;
    public AnimationCurve YawRayDistribution;
    public float Pitch = 0;
    public float PitchClampHigh = 90f;
    public float PitchClampLow = -90f;
    [SerializeField] private float _fov = 45.0f;
    [SerializeField] private float _minObstructDuration = .5f;

    /// <summary>
    /// Last camera position. The next frame's look direction is taken from the focal point toward
    /// it, so the camera keeps its bearing as the target moves.
    /// </summary>
    private Vector3 _pivotPosition;
    private Vector3 _desiredPivotPosition;
    public float MaxYawOffset = 180f;
    [SerializeField]
    private AnimationCurve _yawLerpSpeedByDistanceToClearing;
    [SerializeField]
    private float _minYawLerpSpeed;
    [SerializeField]
    private float _maxYawLerpSpeed = 10.0f;
    [SerializeField]
    private float _pivotLerpSpeed = 10.0f;

    public bool PitchCorrection = false;

    /// <summary>
    /// Seconds the straight view has been continuously blocked; it is reset to zero as soon as that
    /// view is clear.
    /// </summary>
    private float _obstructedDuration = 0;
    private Quaternion _desiredLookRotation;

    private Vector3 _focalPoint;

    /// <summary>
    /// The previous frame's focal point, used as the starting value for the per-axis smoothing.
    /// </summary>
    Vector3 m_previousFocalPoint;

    protected override void OnInitialised()
    {
        base.OnInitialised();
        // Seeds the pivot from the initial POV so the first CalculatePOV has a direction to look
        // along.
        _pivotPosition = POV.Position;
    }

    public override float GetIdealDistance()
    {
        return IdealDistance;
    }

    public void CalcFocalPoint()
	{

	}

    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps the angle into the open range (-180, 180) before clamping. For example, 350 with
        // limits -40..40 becomes -10 and stays -10, while 100 clamps to 40.
        while (angle <= -180)
            angle += 360;

        while (angle >= 180)
            angle -= 360;

        angle = Mathf.Clamp(angle, min, max);

        return angle;
    }

    public bool HasLineOfSight(Vector3 focalPoint, Vector3 direction)
    {
        // Every hit within IdealDistance on cullingMask counts as a blocker unless HasTags reports
        // the IgnoreCamera tag on its collider.
        var raysHit = Physics.RaycastAll(focalPoint, direction, IdealDistance, cullingMask);
        foreach (var rayHit in raysHit)
        {
            if(!rayHit.collider.HasTags(new[] { "IgnoreCamera" }))
                return false;
        }
        return true;
    }

    private bool IsObstructedFromAngle(Vector3 focalPoint, Quaternion viewRotation, float yawAngle, float pitchAngle, out Vector3 out_point, out Quaternion out_rotation)
    {
        // Yaw turns about world up before the view rotation, and pitch turns about the local right
        // axis. The forward vector of the result points from the focal point toward the candidate
        // camera spot.
        var rot = Quaternion.AngleAxis(yawAngle, Vector3.up) * viewRotation * Quaternion.AngleAxis(pitchAngle, Vector3.right);
        var direction = rot * Vector3.forward;
        RaycastHit hit;

        //  Bread Checks
        Vector3 bottomLeftBread = Bread.Model.BottomLeftCorner.JointPosition.position;
        Vector3 bottomRightBread = Bread.Model.BottomRightCorner.JointPosition.position;
        Vector3 topLeftBread = Bread.Model.TopLeftCorner.JointPosition.position;
        Vector3 topRightBread = Bread.Model.TopRightCorner.JointPosition.position;

        // The candidate needs a clear line from the focal point and from each of the four Bread
        // corner joints, all cast along the same direction.
        if (HasLineOfSight(focalPoint, direction) && HasLineOfSight(bottomLeftBread, direction) 
            && HasLineOfSight(bottomRightBread, direction) && HasLineOfSight(topLeftBread, direction) 
            && HasLineOfSight(topRightBread, direction))
        {
            Vector3 _rayOrigin = focalPoint + direction * IdealDistance;
            Vector3 _rayDirection = rot * Constants.Vector3.Right;
            Debug.DrawRay(_rayOrigin, _rayDirection, Color.blue, 1f);
            Debug.DrawRay(_rayOrigin, -_rayDirection, Color.yellow, 1f);
            // At the candidate camera spot, sideways rays of length MinDistanceToSurface must miss
            // on both sides before the spot is accepted.
            var rayRight = Physics.Raycast(_rayOrigin, _rayDirection, out hit, MinDistanceToSurface, cullingMask);
            if (!rayRight)
            {
                var rayLeft = Physics.Raycast(_rayOrigin, -_rayDirection, out hit, MinDistanceToSurface, cullingMask);
                
                if(!rayLeft)
                {
                    Debug.DrawRay(_rayOrigin, Vector3.up, Color.green, 1f);
                    out_point = _rayOrigin;
                    out_rotation = rot;
                    return false;
                }
            }

        }

        // Returning true means obstructed; the out values are then zeroed and are not a usable
        // placement.
        out_point = Vector3.zero;
        out_rotation = Quaternion.identity;

        return true;
    }

    public void Yaw(float angle)
    {
        angleY += angle;
    }

    public bool CanTurn(float yawDegree)
    {
        Vector3 focalPoint = _focalPoint;
        var fromViewPositionToPivot = _pivotPosition - focalPoint;
        // The test yaw is applied with its sign flipped. The method returns true only when
        // IsObstructedFromAngle finds that rotation clear.
        Quaternion lookRotation = Quaternion.Euler(0, -yawDegree, 0) * Quaternion.LookRotation(fromViewPositionToPivot.normalized, Constants.Vector3.Up);
        var rot = lookRotation;
        Vector3 pos;
        if (IsObstructedFromAngle(focalPoint, lookRotation, 0, 0, out pos, out rot))
        {
            return false;
        }

        return true;
    }

    protected override POV CalculatePOV()
    {
        Vector3 idealFocalPoint = CalcIdealFocalPoint();
        Vector3 focalPoint = m_previousFocalPoint;
        // Each axis closes deltaTime times its tracking speed of the remaining gap, so speed 2 at
        // 50 fps closes 4% per frame. Lerp clamps t, so a large enough speed snaps to the ideal
        // point.
        focalPoint.x = Mathf.Lerp(m_previousFocalPoint.x, idealFocalPoint.x, Time.deltaTime * FocalPointTrackingSpeeds.x);
        focalPoint.y = Mathf.Lerp(m_previousFocalPoint.y, idealFocalPoint.y, Time.deltaTime * FocalPointTrackingSpeeds.y);
        focalPoint.z = Mathf.Lerp(m_previousFocalPoint.z, idealFocalPoint.z, Time.deltaTime * FocalPointTrackingSpeeds.z);
        _focalPoint = focalPoint;

        var fromViewPositionToPivot = _pivotPosition - focalPoint;
        Quaternion lookRotation = Quaternion.Euler(0, angleY, 0) * Quaternion.LookRotation(fromViewPositionToPivot.normalized, Constants.Vector3.Up);
        var eulerAngles = lookRotation.eulerAngles;
        // The x Euler angle is replaced with -Pitch, so pitch always comes from the field rather
        // than from the direction to the previous pivot.
        eulerAngles.x = -Pitch;
        lookRotation = Quaternion.Euler(eulerAngles);
        Quaternion originalLookRotation = lookRotation;
        var rot = lookRotation;
        var bestRot = lookRotation;

        bool failure = false;


        if(AvoidBlockers)
        {
            Vector3 pos;
            bool foundSolution = false;
            // The straight-on angle is tested first. The search only starts after it has been
            // blocked for more than _minObstructDuration seconds, 0.5 by default, so shorter
            // occlusions leave bestRot at the straight view.
            if (IsObstructedFromAngle(focalPoint, lookRotation, 0, 0, out pos, out rot))
            {
                _obstructedDuration += Time.deltaTime;
                if (_obstructedDuration > _minObstructDuration)
                {
                    failure = true;
                    //  Horizontal Pivotting
                    for (int i = 1; i < YawRayCount; i++)
                    {
                        // The loop starts at i = 1 because offset zero was just tested. With
                        // YawRayCount 30, i = 15 gives an index of 0.5; the curve value there
                        // times 360 is tried as a positive yaw first, then negated.
                        var index = i / YawRayCount;
                        var pct = YawRayDistribution.Evaluate(index) * 360f;
                        var angle = pct;
                        var reverse = -pct;
                        if (!IsObstructedFromAngle(focalPoint, lookRotation, angle, 0, out pos, out rot))
                        {
                            bestRot = rot;
                            foundSolution = true;
                            break;
                        }
                        else if (!IsObstructedFromAngle(focalPoint, lookRotation, reverse, 0, out pos, out rot))
                        {
                            bestRot = rot;
                            foundSolution = true;
                            break;
                        }
                    }

                    //  Vertical Pivotting
                    if (PitchCorrection && !foundSolution)
                    {
                        // Candidates run from MaxPitch toward MinPitch in PitchRayCount steps; 5
                        // steps over 40..-40 give 40, 24, 8, -8 and -24. Each must also be clear
                        // VerticalPitchBufferAngle degrees lower.
                        for (int i = 0; i < PitchRayCount; i++)
                        {
                            var pct = i / PitchRayCount;
                            var angle = Mathf.Lerp(MaxPitch, MinPitch, pct);
                            if (!IsObstructedFromAngle(focalPoint, bestRot, 0, angle, out pos, out rot)
                                && !IsObstructedFromAngle(focalPoint, bestRot, 0, angle - VerticalPitchBufferAngle, out pos, out rot))
                            {
                                bestRot = rot;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                _obstructedDuration = 0;
            }
        }

        // The angle between the current and target rotations is normalised by MaxYawOffset; 90
        // degrees with 180 gives 0.5, which RemapPctToRange receives along with the min and max
        // yaw lerp speeds. When no search ran, the fixed _pivotLerpSpeed is used instead.
        float deltaPitch = Quaternion.Angle(ViewRotation, bestRot);
        float yawPct = Mathf.Clamp01(deltaPitch / MaxYawOffset);
        float yawLerpSpeed = MathExtensions.RemapPctToRange(yawPct, _minYawLerpSpeed, _maxYawLerpSpeed);
        if (!failure)
        {
            yawLerpSpeed = _pivotLerpSpeed;
        }
        // The step per frame is at least |angleY| degrees, so a nonzero angleY moves ViewRotation
        // by at least that much in one frame.
        Quaternion viewRotation = Quaternion.RotateTowards(ViewRotation, bestRot, Mathf.Max(Mathf.Abs(angleY), (Game.deltaTime * yawLerpSpeed)));

        Vector3 pivotPosition = focalPoint + viewRotation * Constants.Vector3.Forward * IdealDistance;
        ViewRotation = viewRotation;
        _pivotPosition = pivotPosition;

        m_previousFocalPoint = focalPoint;

        Quaternion worldRotation = viewRotation.Invert();

        return new POV(pivotPosition, worldRotation, _fov);
    }

    protected override void OnPOVSet(POV pov)
    {
        base.OnPOVSet(pov);
        Vector3 focalPoint = CalcIdealFocalPoint();
        _focalPoint = focalPoint;

        var rot = POV.Orientation;

        var euler = rot.eulerAngles;
        // Here the x Euler angle is set to +Pitch. The camera is then placed IdealDistance behind
        // the focal point along rot's forward, with ViewRotation taken as rot's inverse.
        euler.x = Pitch;
        rot = Quaternion.Euler(euler);
        POV.Orientation = rot;

        Quaternion viewRotation = rot.Invert();
        Vector3 pivotPosition = focalPoint - (rot * Constants.Vector3.Forward) * IdealDistance;
        _pivotPosition = pivotPosition;

        POV.Position = _pivotPosition;
        ViewRotation = viewRotation;
        Debug.DrawRay(_pivotPosition, rot * Vector3.forward, Color.red, 5f);
    }

    public void SetPOV(float yAngle)
    {
        Vector3 focalPoint = CalcIdealFocalPoint();
        _focalPoint = focalPoint;

        var rot = Quaternion.Euler(Pitch, yAngle, 0); //  Relative to focus.

        Vector3 viewPosition = focalPoint - (rot * (Vector3.forward * IdealDistance));
        // Resetting m_previousFocalPoint and angleY lets the next CalculatePOV start from this
        // placement with no focal lag and no extra yaw.
        m_previousFocalPoint = focalPoint;
        _pivotPosition = viewPosition;
        ViewRotation = rot;
        angleY = 0;
        POV = new POV(viewPosition, rot, _fov);
    }

    protected override POV InitalPOV()
    {
        Vector3 focalPoint = CalcIdealFocalPoint();
        _focalPoint = focalPoint;
        Quaternion viewRotation = Quaternion.Euler(Pitch, angleY, 0);
        Vector3 pivotPosition = focalPoint - (viewRotation * (Vector3.forward * IdealDistance));
        return new POV(pivotPosition, viewRotation, _fov);
    }

    public Vector3 CalcIdealFocalPoint()
    {
        // Reads Target.position directly, so Target must be assigned before any placement or
        // CalculatePOV call.
        return Target.position + FocalOffset;
    }

    public override void FaceDirection(Vector3 direction)
    {

    }

    public override Vector3 GetFocalPoint()
    {
        // Returns the focal point stored by the last placement or CalculatePOV; after CalculatePOV
        // that is the smoothed value rather than the ideal one.
        return _focalPoint;
    }
}
