/*
 * Simulates a slice of bread as one root rigidbody plus up to four corner rigidbodies. Each corner
 * can pin itself to a surface with a joint (attach) or hold a loose rigidbody with a second joint
 * (grab). Update runs every frame: it refreshes which corners are attached, builds edges between
 * adjacent attached corners, checks for wall contact, scans every corner for a grip point, tracks
 * grounded and airborne state, and drains or refills a grab-time budget that detaches everything
 * when it runs out. FixedUpdate runs each corner's joint upkeep, then applies the forces other
 * code queued in SteeringForce, BumpForce, AirForce and ExplosiveForce, clearing them as it goes,
 * and tracks falling. Changing the model rebinds every corner through OnModelChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Input;
using System;
using Engine.Input.Devices.Generic;
using ZenriVik;
using LTBreadGame;
using UniLinq;
using ExposedMethodAttribute = ExposedMethodsService.ExposedMethodAttribute;

/// <summary>
/// Awake spawns the handles UI before OnModelChanged, because OnModelChanged registers each corner
/// with that UI. Start depends on rootRb and sections, which OnModelChanged fills during Awake.
/// </summary>
public class BreadControl : MonoBehaviour
{
	/// <summary>
	/// OnModelChanged clears this list and refills it from the model's BreadSection children. Start
	/// adds one collision counter per entry, so the count at Start sets the length of
	/// _collisionsCounters.
	/// </summary>
	public List<BreadSection> sections = new List<BreadSection>();
	public Transform BreadTransform;
    
    [SerializeField] private InputInterface _input;
	public int PlayerIndex;

    [SerializeField] private BreadModel _model;

    [SerializeField] private GameObject _invincibilityParticleSystemParent;

    public LayerMask BreadMask;
    public LayerMask NonBreadMask;
	public GameCamera Camera;
    public BreadDistanceTracker Distance;
    public BreadHealth health;
    /// <summary>
    /// Per-corner settings. OnModelChanged fills in each corner's transforms and rigidbody from the
    /// model and indexes the corners by type. A corner whose model rigidbody is null is marked
    /// disabled.
    /// </summary>
    public BreadCorner[] corners;
    /// <summary>
    /// Radius of each corner's grip-point sphere check. DetectAttatchedSurface casts its wall rays
    /// to twice this distance.
    /// </summary>
    public float attachRadius;
    /// <summary>
    /// Rate, scaled by Time.deltaTime, at which an unattached corner's target rotation is lerped
    /// toward its dummy's rotation in Update.
    /// </summary>
    public float smoothing;
    
    public BreadModel Model {
        get{return _model;}
        set{
            // The old model is made kinematic and deactivated before its root pose is read and it
            // is destroyed. If there was no previous model, the new one is placed at the world
            // origin with identity rotation.
            BreadModel oldModel = _model;
            Vector3 oldModelRootPosition = Vector3.zero;
            Quaternion oldModelRootRotation = Quaternion.identity;
            if (_model != null)
            {
                _model.IsKinematic = true;
                _model.gameObject.SetActive(false);
                oldModelRootPosition = oldModel.RootRigidbody.transform.position;
                oldModelRootRotation = oldModel.RootRigidbody.transform.rotation;
                _model.gameObject.SafeDestroy();
            }
            _model = value;
            if (_model != null)
            {
                // Activated before OnModelChanged, because GetComponentsInChildren skips inactive
                // objects by default and would otherwise miss the sections. Kinematic is turned
                // off only after the old pose is copied over, so physics starts from that pose.
                _model.gameObject.SetActive(true);
                OnModelChanged(_model);

                _model.RootRigidbody.transform.position = oldModelRootPosition;
                _model.RootRigidbody.transform.rotation = oldModelRootRotation;
                _model.IsKinematic = false;
                Camera.PlayCamera.target = _model.RootRigidbody.transform;
            }
        }
    }
	
    /// <summary>
    /// One corner with two independent joint slots, both added to the corner's rigidbody with
    /// position locked and rotation free. attachJoint pins the corner to a surface or to a helper
    /// body. carryJoint holds a loose rigidbody.
    /// </summary>
    [Serializable]
    public class BreadCorner
    {
        /// <summary>
        /// Unity removes a joint whose force exceeds its breakForce. OnFixedUpdate then finds the
        /// joint null and clears the matching state. A carry joint breaks at half the force of a
        /// pivot joint.
        /// </summary>
        const float CarryJointBreakForce = 400;
        const float PivotJointBreakForce = 800;

        public event Action<BreadCorner> Attached;
        public event Action<BreadCorner> Detached;
        public event Action<BreadCorner> Grabbed;
        public event Action<BreadCorner> Released;

        public BreadCorners CornerType;
        public Transform jointPosition;
        public Transform cornerCenter;
        /// <summary>
        /// Refreshed from jointPosition in OnFixedUpdate, so attachPosition reflects the last
        /// physics step. It is zero before the first step and whenever jointPosition is null.
        /// </summary>
        private Vector3 m_cachedAttachPosition;
        public Vector3 attachPosition{
            get {
                return m_cachedAttachPosition;
            }
        }
        public Rigidbody rb;
        public Quaternion target;
        [HideInInspector]
        public Transform dummy;
	
        public bool enabled = true;
		
        public Buttons genericGamepadGrabButton, genericGamepadPivotButton;
        public TraversalKeyBindings.Actions pivotAction, holdAction;
        public KeyCode inputKey, holdKey;
        public bool attached;
        public bool thrusterActive;
        public ConfigurableJoint attachJoint;
        public ConfigurableJoint carryJoint;
        public bool dynamicAttach;
        public Collider gripPoint;
        public Vector3 gripNormal;
        public TraversalInputContext.Gestures attachGesture;
        public TraversalInputContext.Gestures gripGesture;
        /// <summary>
        /// Set only when Attach created its own anchor body, so Detach destroys that helper and
        /// never a rigidbody that belongs to the scene.
        /// </summary>
        bool destroyRigidbodyOnDetach;
        public ZeroGCornerThruster ZeroGCornerThruster;
        /// <summary>
        /// The body attachJoint connects to: either the collider's own rigidbody or a helper made
        /// in Attach. Detach clears it only when it was a helper.
        /// </summary>
        private Rigidbody attachmentRb;
        public Transform attachJointTransform{
            get {
                return rb == null ? null : rb.transform;
            }
        }
        public float maxXAmount;
        public float maxDistanceFromBreadRoot;
        /// <summary>
        /// Magnitude of the corner rigidbody's angular velocity. It requires rb to be set.
        /// </summary>
        public float angularMomementum{
            get {
                return rb.angularVelocity.magnitude;
            }
        }
        [SerializeField]
        private bool _applyCounterForce = true;

        public override string ToString ()
        {
            return string.Format ("[BreadCorner {0}: attachPosition={1}, attachJointTransform={2}, IsAttatched={3}, IsGrabbing={4}, CanPivot={5}, CanGrabSomething={6}]", CornerType, attachPosition, attachJointTransform, IsAttatched, IsGrabbing, CanPivot, CanGrabSomething);
        }

        /// <summary>
        /// Returns the connected body's position whenever attachmentRb is set, including after
        /// detaching from a scene rigidbody. Otherwise it returns the joint point.
        /// </summary>
        public Vector3 GetAttachedPositon()
        {
            if (attachmentRb != null)
            {
                return attachmentRb.position;
            }
            else
            {
                return jointPosition.position;
            }
        }

        public bool IsAttatched{
            get {
                return attached;
            }
        }

        /// <summary>
        /// Reads the joint itself, not the dynamicAttach flag. The two can disagree until
        /// OnFixedUpdate notices a broken or disconnected carry joint.
        /// </summary>
        public bool IsGrabbing{
            get{
                return carryJoint != null && carryJoint.connectedBody != null;
            }
        }

        /// <summary>
        /// Compares the carry joint's body with otherTransform's Rigidbody. With includeChildren,
        /// the result is ORed with a non-recursive check of each child that EnumerateChildren
        /// visits.
        /// </summary>
        public bool IsGrabbingOn(Transform otherTransform, bool includeChildren = false)
        {
            var found = carryJoint != null && carryJoint.connectedBody != null && carryJoint.connectedBody== otherTransform.GetComponent<Rigidbody>();
                if(!includeChildren)
                    return found;

                otherTransform.EnumerateChildren(delegate(GameObject child){
                    found |= IsGrabbingOn(child.transform);
                }, true);

            return found;
        }

        /// <summary>
        /// Matches when the parent of attachmentRb's transform is otherTransform. For a helper body
        /// this parent is the attached collider's transform.
        /// </summary>
        public bool IsAttatchedTo(Transform otherTransform, bool includeChildren = false)
        {
            var found = attachmentRb != null && attachmentRb.transform.parent != null && attachmentRb.transform.parent == otherTransform;
            if(!includeChildren)
                return found;
            
            otherTransform.EnumerateChildren(delegate(GameObject child){
                found |= IsAttatchedTo(child.transform);
            }, true);
            
            return found;
        }

        /// <summary>
        /// Clears dynamicAttach before destroying the carry joint, and raises Released only when a
        /// grab was active. A repeated call therefore raises nothing.
        /// </summary>
        public void DetachDynamic()
        {
            var wasDynamicAttached = dynamicAttach;
            dynamicAttach = false;

            carryJoint.SafeDestroy();
            carryJoint = null;

            if(wasDynamicAttached && Released != null) Released(this);
        }

		/// <summary>
		/// Returns at once when not attached. The helper body is destroyed only if Attach made it.
		/// Detached is raised after the state is cleared, so handlers already see IsAttatched as
		/// false.
		/// </summary>
		public void Detach()
		{
			if(!attached)
				return;

            var wasAttached = attached;
            
			attached = false;

            if(destroyRigidbodyOnDetach && attachmentRb != null)
            {
                GameObject.Destroy(attachmentRb.gameObject);
                attachmentRb = null;
            }
            
            attachJoint.SafeDestroy();
			attachJoint = null;

            if (wasAttached && Detached != null) Detached(this);
		}
		
		public void Attach(Collider attachmentTransform)
		{
            // Skips only when already pinned to this collider's own rigidbody.
            if(attached && attachmentRb != null && attachmentRb == attachmentTransform.attachedRigidbody)
                return;

			attached = true;
			
			// Tilts the dummy by maxXAmount degrees about its local X axis. Update resets the
			// dummy to identity on the next frame.
			dummy.Rotate(maxXAmount, 0, 0);


            // Position axes locked and all rotation axes free make the corner a ball pivot about
            // its anchor. enableCollision keeps the corner colliding with the body it is pinned
            // to.
            attachJoint = rb.gameObject.AddComponent<ConfigurableJoint>();
            attachJoint.breakForce = PivotJointBreakForce;

			attachJoint.xMotion = ConfigurableJointMotion.Locked;
			attachJoint.yMotion = ConfigurableJointMotion.Locked;
			attachJoint.zMotion = ConfigurableJointMotion.Locked;
			attachJoint.angularXMotion = ConfigurableJointMotion.Free;
			attachJoint.angularYMotion = ConfigurableJointMotion.Free;
			attachJoint.angularZMotion = ConfigurableJointMotion.Free;
			attachJoint.enableCollision = true;
			
            destroyRigidbodyOnDetach = false;

			attachmentRb = attachmentTransform.attachedRigidbody;

            // Used for colliders without a rigidbody, or when counter force is off. The helper is
            // kinematic with every position and rotation frozen, has a mass of 100, and is
            // parented at the collider's origin so it follows the collider.
            if(attachmentRb == null || !_applyCounterForce)
            {
                attachmentRb = new GameObject().AddComponent<Rigidbody>();
                attachmentRb.mass = 100;
                attachmentRb.drag = 0;
                attachmentRb.angularDrag = 0.05f;
                attachmentRb.useGravity = true;
				attachmentRb.isKinematic = true;
				attachmentRb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition |  RigidbodyConstraints.FreezeRotationZ;
                attachmentRb.transform.parent = attachmentTransform.transform;
                attachmentRb.transform.localPosition = Engine.Constants.Vector3.Zero;
                attachmentRb.transform.localRotation = Engine.Constants.Quaternion.Identity;

                destroyRigidbodyOnDetach = true;
            }
			attachJoint.connectedBody = attachmentRb;
			
			// Auto-configure works out the connected anchor from the current relative pose. The
			// anchor uses jointPosition's local position.
			attachJoint.autoConfigureConnectedAnchor = true;
			attachJoint.anchor = jointPosition.localPosition;
            
            if(Attached != null) Attached(this);
		}
		public bool ApplyCounterForce
		{
			get
			{ 
				return _applyCounterForce;
			}
			set
			{
				_applyCounterForce = value;
			}
		}
		/// <summary>
		/// Does not check for an existing carry joint. AttemptGrabDynamic refuses corners whose
		/// dynamicAttach is already set. Grabbed is raised after the joint is connected.
		/// </summary>
		public void GrabDynamic(Rigidbody otherRb)
		{
			dummy.Rotate(maxXAmount, 0, 0);
			
			carryJoint = rb.gameObject.AddComponent<ConfigurableJoint>();
            carryJoint.breakForce = CarryJointBreakForce;
			carryJoint.enableCollision = true;

            GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("BreadAttachDynamic", cornerCenter);

			carryJoint.xMotion = ConfigurableJointMotion.Locked;
			carryJoint.yMotion = ConfigurableJointMotion.Locked;
			carryJoint.zMotion = ConfigurableJointMotion.Locked;
			carryJoint.angularXMotion = ConfigurableJointMotion.Free;
			carryJoint.angularYMotion = ConfigurableJointMotion.Free;
			carryJoint.angularZMotion = ConfigurableJointMotion.Free;
			dynamicAttach = true;
			carryJoint.connectedBody = otherRb;
			
			carryJoint.autoConfigureConnectedAnchor = true;
			carryJoint.anchor = jointPosition.localPosition;

            if(Grabbed!=null) Grabbed(this);
		}

		/// <summary>
		/// Rotates the dummy by maxXAmount degrees about rotateVector in its own local space.
		/// </summary>
		public void Bend(Vector3 rotateVector)
		{
			dummy.Rotate(rotateVector, maxXAmount, Space.Self);

		}
        /// <summary>
        /// gripPoint is cleared first, so a corner with nothing in range loses its grip point on
        /// every scan. The cheap CheckSphere runs before the ray scan. The scan keeps the first hit
        /// that is neither a trigger nor tagged with a name containing "NoGrip".
        /// </summary>
        public void DetectNearbyAttachments(float attachRadius, LayerMask mask)
        {
            gripPoint = null;
            if (Physics.CheckSphere(attachPosition, attachRadius, mask.value)) 
            {
                // s_hitInfos is static and shared by all corners and controllers, so it is cleared
                // before every scan.
                s_hitInfos.Clear ();
                if (CollisionSensor.AxialRaycastAll (attachPosition, attachRadius, mask, ref s_hitInfos) && s_hitInfos.Count > 0) {
                    foreach(RadialRayHitInfo hit in s_hitInfos)
                    {
                        if(hit.collider.isTrigger || hit.collider.tag.Contains("NoGrip"))
                        {
                            continue;
                        }
                        gripPoint = hit.collider;
                        gripNormal = hit.normal;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True when pinned, or when a grip point is in range and the corner is not holding a loose
        /// body.
        /// </summary>
        public bool CanPivot
        {
            get
            {
                // must not be attached as a dynamic attachment
                return (IsAttatched || (!dynamicAttach && gripPoint != null));
            }
        }

        /// <summary>
        /// Needs an unattached corner whose grip collider has a rigidbody on a non-static object
        /// whose tag does not contain "NoHold". For example, a crate with its own rigidbody
        /// qualifies, but a wall with no rigidbody does not.
        /// </summary>
        public bool CanGrabSomething
        {
            get
            {
                return (!IsAttatched && gripPoint != null
                    && gripPoint.attachedRigidbody != null
                        && !gripPoint.attachedRigidbody.gameObject.isStatic
                        && !gripPoint.attachedRigidbody.tag.Contains("NoHold"));
            }
        }
        
        /// <summary>
        /// Called by BreadControl.FixedUpdate only for enabled corners that have a rigidbody.
        /// </summary>
        public void OnFixedUpdate()
        {
            m_cachedAttachPosition = jointPosition == null ? Vector3.zero : jointPosition.position;
            // detach if joints broke off or something
            if(attached)
            {
                // A null attachmentRb or attachJoint means the anchor was destroyed or the joint
                // broke, so the attached state is cleared.
                if(attachmentRb == null || attachJoint == null)
                {
                    Detach();
                }
            }

            // auto-adjust connected anchor pos if a bug/event/etc causes our joint to break
            if(attachJoint!=null)
            {
                var p1 = jointPosition.TransformPoint(jointPosition.localPosition);
                var p2 = attachJoint.connectedBody.transform.TransformPoint(attachJoint.connectedAnchor);
                // Compared squared: a gap over 0.5 units (0.25 squared) between the two anchor
                // points counts as a misplaced anchor and triggers the re-derive below.
                var sqrMag = (p2-p1).sqrMagnitude;
                if(sqrMag > 0.5f*0.5f)
                {
                    // configure the connected anchor if it was calculated incorrectly
                    attachJoint.autoConfigureConnectedAnchor = false;
                    attachJoint.autoConfigureConnectedAnchor = true;
                }
            }

            if(dynamicAttach)
            {
                // A broken carry joint or a destroyed held body ends the grab and raises Released.
                if(carryJoint == null || carryJoint.connectedBody == null)
                {
                    DetachDynamic();
                }
            }
        }
    }
	
	/// <summary>
	/// Editor-only drawing: a translucent yellow sphere at forcePosition when it is non-zero, and a
	/// red sphere at each grabbing corner's joint point.
	/// </summary>
	void OnDrawGizmos()
	{
		if(forcePosition != Vector3.zero)
		{
			Gizmos.color = new Color(1, 1, 0, 0.25f);
			Gizmos.DrawSphere(forcePosition, 0.2f);
		}
		
		for(var i=0; i < corners.Length; i++)
		{
			if(corners[i].dynamicAttach)
			{
				Gizmos.color = new Color(1, 0, 0, 0.4f);
				Gizmos.DrawSphere(corners[i].jointPosition.position, 0.1f);
			}
		}
	}
	
	public BreadEdge GetEdge(params BreadCorner[] corners)
	{
		// Uses only the first two arguments. Any extra arguments are ignored, and fewer than two
		// throws IndexOutOfRangeException.
		return new BreadEdge(corners[0], corners[1]);
    }

    public BreadCorner GetCorner(BreadCorners cornerType)
    {
        BreadCorner corner;
        // Returns null for a type that is not registered, including every type before
        // OnModelChanged has run.
        m_cornersByType.TryGetValue(cornerType, out corner);
        return corner;
    }

    public float maxXAmount, maxZAmount;
    public LayerMask everythingButBread;
    
    /// <summary>
    /// Magnitude of both pushes in ApplyRockForce.
    /// </summary>
    public float RockForceInfluence;

    public Rigidbody rootRb;

	public float rootTorquePower;
    public float maxAngularVelocity;
	
    public bool RotateDriveActive{
        get;
        private set;
    }

    public bool DynamicDriveActive{
        get;
        private set;
    }

    /// <summary>
    /// World point at which FixedUpdate applies steering to the root rigidbody. OnDrawGizmos marks
    /// it when it is non-zero.
    /// </summary>
    public Vector3 forcePosition;
	
	//For bumping
	private bool bumped;
	public float bumpOn = 0.25f;
	public float bumpPower;
	public ForceMode bumpForceMode = ForceMode.Impulse;
	/// <summary>
	/// Per-axis mask in the root's local space. A zero component removes that axis from a bump's
	/// direction.
	/// </summary>
	public Vector3 bumpAxis = Vector3.one;
	
	public float xAngle, zAngle;

	/// <summary>
	/// Cooldown in seconds between accepted bumps. It also sets how long IsBumping stays true.
	/// </summary>
	public float bumpGap;
	private float lastBump = 0.0f;
	
	public float dynamicDriveMultiplier;

    /// <summary>
    /// Where is lazy, so the predicate runs once to fill out_corners and again for Count. Results
    /// are appended without clearing out_corners. All registered corners are checked, enabled or
    /// not.
    /// </summary>
    public bool IsGrabbingOn(Transform otherTransform, ref List<BreadCorner> out_corners, bool includeChildren = false)
    {
        var enumerator = m_cornersByType.Where(corner=>corner.Value.IsGrabbingOn(otherTransform, includeChildren));
        if(out_corners != null)
        {
            foreach(var corner in enumerator)
            {
                out_corners.Add(corner.Value);
            }
        }

        return enumerator.Count() != 0;
    }

    public bool IsGrabbingOn(Transform otherTransform, bool includeChildren = false)
    {
        var enumerator = m_cornersByType.Where(corner=>corner.Value.IsGrabbingOn(otherTransform, includeChildren));
        return enumerator.Count() != 0;
    }

    public bool IsAttatchedTo(Transform otherTransform, bool includeChildren = false)
    {
        // Any stops at the first corner that matches.
        return m_cornersByType.Any(corner=>corner.Value.IsAttatchedTo(otherTransform, includeChildren));
    }

    /// <summary>
    /// Counts only enabled corners. AreAnyAttached checks every corner.
    /// </summary>
    public bool IsAttatched()
    {
        return m_cornersByType.Values.Any(corner=>(corner.enabled && corner.attached));
    }

    public bool IsGrabbing
    {
        get{return m_cornersByType.Values.Any(corner=>(corner.enabled && corner.dynamicAttach));}
    }

	/// <summary>
	/// Static, so every controller and corner shares one buffer with capacity 64. Callers clear it
	/// before each scan.
	/// </summary>
	static List<RadialRayHitInfo> s_hitInfos = new List<RadialRayHitInfo>(64);
    public bool LockSingleCornerJointZ;
    private BreadHandlesUI _handlesUI;
    public BreadHandlesUI HandlesUIPrefab;

    private Player _owner;

    public BreadHandlesUI HandlesUI {
        get {
            return _handlesUI;
        }
    }

    public Vector3 ExplosiveForce;

    /// <summary>
    /// Indexes the game's player list by PlayerIndex, and throws when the index is out of range.
    /// This is separate from Owner.
    /// </summary>
    public Player Player { get { return LTGame.Instance.Players.PlayerList[PlayerIndex]; } }

    public float LastTimeAirborne { get { return m_lastTimeAirborne; } }
    public float LastTimeGrounded { get { return m_lastTimeGrounded; } }

    [SerializeField] private BreadModel _simplifiedModel;

    public bool IsClimbing;
    public Vector3 AttatchedSurfaceNormal;
    public enum ForceTypes {Directional, Angular}
    public ForceTypes AirForceType;

    /// <summary>
    /// Copied into every corner's ApplyCounterForce each Update. It also decides whether
    /// FixedUpdate pushes attached corners against the steering force.
    /// </summary>
    [SerializeField] private bool _applyCornerCounterForces = true;

    public float MinAirtimeToAirControl = 0.1f;
    public float MinSpeedToConsiderAirborne = 1;

    /// <summary>
    /// Write-only. Toggles every collider on this object and its active children, including those
    /// on the current model.
    /// </summary>
    public bool CollidersEnabled
    {
        set
        {
            var colliders = gameObject.GetComponentsInChildren<Collider>();
            foreach (var c in colliders)
            {
                c.enabled = value;
            }
        }
    }

    public BreadRocket[] ZeroGCentreThrusters { get; set; }

	/// <summary>
	/// Must receive a non-null model, with _handlesUI already spawned. Each call adds a BreadBody
	/// to the new root and points every section found under it at that body.
	/// </summary>
	private void OnModelChanged(BreadModel newModel)
	{
        BreadBody bb = newModel.RootRigidbody.AddComponent <BreadBody>();
        bb.Controller = this;

        sections.Clear();
        BreadSection[] breadSectionObjects = newModel.RootRigidbody.GetComponentsInChildren<BreadSection>();
        if (breadSectionObjects.Length > 0)
        {
            foreach (BreadSection bso in breadSectionObjects)
            {
                bso.Body = bb;
                sections.Add(bso);
            }
        }
        
		rootRb = newModel.RootRigidbody;
        // Put to sleep here; Start wakes it again.
        rootRb.Sleep();

        // Disabled corners are still registered, so AdjacentCorners and OppositeCorner can find
        // all four types. Each CornerType must appear only once in corners, because Dictionary.Add
        // throws on a repeat.
        m_cornersByType.Clear();
        foreach (BreadCorner corner in this.corners)
        {
            BreadModel.Corner bc = newModel.GetCorner(corner.CornerType);
            corner.cornerCenter = bc.CornerCenter;
            corner.jointPosition = bc.JointPosition;
            corner.rb = bc.Rigidbody;
			corner.enabled = bc.Rigidbody != null;
            if (corner.rb != null)
            {
                // Only corners with a rigidbody get a dummy, and Update scans only corners that
                // have one. target starts at identity.
                corner.dummy = new GameObject("dummyCorner").transform;
                corner.dummy.transform.parent = corner.rb.transform;
                corner.dummy.transform.localPosition = Vector3.zero;
                corner.dummy.transform.localRotation = Quaternion.identity;
                corner.dummy.transform.localScale = Vector3.one;
                corner.target = new Quaternion(0, 0, 0, 1);
            }
            m_cornersByType.Add(corner.CornerType, corner);
            _handlesUI.SetCorner(corner.CornerType, corner, HandleScale);
        }
	}

    /// <summary>
    /// The attribute names UseSimplifiedPhysicsRig as a string, so renaming that method means
    /// updating this string too.
    /// </summary>
    [ExposedMethod("UseSimplifiedPhysicsRig")]
    public string TestSimpleModel = "Use Simple Model";
    
	/// <summary>
	/// A pair of attached, adjacent corners. Update adds every adjacent pair twice, once in each
	/// order.
	/// </summary>
	public class Edge
	{
		public BreadCorner Corner1;
		public BreadCorner Corner2;
		
		public Edge(BreadCorner corner1, BreadCorner corner2)
		{
			Corner1 = corner1;
			Corner2 = corner2;
		}
	}

	/// <summary>
	/// Rebuilt each Update. With BottomLeft, BottomRight and TopLeft attached it holds (BL,BR),
	/// (BL,TL), (BR,BL) and (TL,BL): four edges.
	/// </summary>
	private List<Edge> _attachedEdges = new List<Edge>(4);
	public List<Edge> AttatchedEdges{
		get{return _attachedEdges;}
	}
	private List<BreadCorner> _attachedCorners = new List<BreadCorner>(4);

    /// <summary>
    /// Replaced with a new list every Update. Awake sets an empty list so reads before the first
    /// Update are safe.
    /// </summary>
    public List<BreadCorner> AttatchedCorners { get; private set; }

    public List<BreadCorner> ActiveCorners
    {
        get
        {
            // Builds a new list on every read.
            return corners.Where(corner => corner!=null && corner.enabled).ToList();
        }
    }

    public List<BreadCorner> UnattatchedCorners
    {
        get
        {
            return corners.Where(corner => corner!=null && corner.enabled && !corner.attached).ToList();

        }
    }


    
    /// <summary>
    /// Adjacency follows the rectangle's sides, so diagonal corners are not adjacent. BottomLeft is
    /// adjacent to BottomRight and TopLeft, not TopRight. Null arguments and a corner compared with
    /// itself give false.
    /// </summary>
    public bool AreAdjacent(BreadCorner cornerA, BreadCorner cornerB)
    {
        if(cornerA == null || cornerB == null || cornerA == cornerB)
            return false;
        
        var adjacentCorners = AdjacentCorners(cornerA);
        return adjacentCorners[0] == cornerB || adjacentCorners[1] == cornerB;
    }

    /// <summary>
    /// Throws for a type outside the four listed. It also throws KeyNotFoundException if the
    /// dictionary has not been filled yet.
    /// </summary>
    public BreadCorner[] AdjacentCorners(BreadCorner corner)
    {
        if(corner.CornerType == BreadCorners.BottomLeft)
            return new[]{m_cornersByType[BreadCorners.BottomRight], m_cornersByType[BreadCorners.TopLeft]};
        
        if(corner.CornerType == BreadCorners.BottomRight)
            return new[]{m_cornersByType[BreadCorners.BottomLeft], m_cornersByType[BreadCorners.TopRight]};
        
        if(corner.CornerType == BreadCorners.TopLeft)
            return new[]{m_cornersByType[BreadCorners.TopRight], m_cornersByType[BreadCorners.BottomLeft]};
        
        if(corner.CornerType == BreadCorners.TopRight)
            return new[]{m_cornersByType[BreadCorners.TopLeft], m_cornersByType[BreadCorners.BottomRight]};

        throw new Exception("Unable to find corner.");
    }

    /// <summary>
    /// Returns null for an unknown type instead of throwing, so ApplyRockForce would then fail on
    /// the returned corner.
    /// </summary>
    public BreadCorner OppositeCorner(BreadCorner corner)
    {
        if(corner.CornerType == BreadCorners.BottomLeft)
            return m_cornersByType[BreadCorners.TopRight];

        if(corner.CornerType == BreadCorners.BottomRight)
            return m_cornersByType[BreadCorners.TopLeft];

        if(corner.CornerType == BreadCorners.TopLeft)
            return m_cornersByType[BreadCorners.BottomRight];
        
        if(corner.CornerType == BreadCorners.TopRight)
            return m_cornersByType[BreadCorners.BottomLeft];
        
        return null;
        
    }
	
	/// <summary>
	/// Corners without a rigidbody are ignored, so the result is true when no corner has one.
	/// </summary>
	public bool AreAllAttached
	{
		get
		{
			for(var i = 0; i < corners.Length; i++)
			{
				if(corners[i].rb != null && !corners[i].attached)
				{
					return false;
				}
			}
			
			return true;
		}
	}
	
	public bool AreAnyAttached
	{
		get
		{
			for(var i = 0; i < corners.Length; i++)
			{
				if(corners[i].attached)
				{
					return true;
				}
			}
			
			return false;
		}
	}
	
    /// <summary>
    /// Counts grabs as well as pins, and includes disabled corners. Update drains the grab budget
    /// while this is true.
    /// </summary>
    protected bool IsAnythingAttached
    {
		get
		{
			for(var i = 0; i < corners.Length; i++)
			{
				if(corners[i].attached || corners[i].dynamicAttach)
				{
					return true;
				}
			}
			
			return false;
		}
	}

    /// <summary>
    /// Starts from GripDecayRateMultiplier and raises it to the largest SlippySurface multiplier
    /// under any corner's grip point, even a corner only near that surface. With a base of 1 and a
    /// corner near a surface of 3, the budget drains three times as fast. Infinite-grip mode
    /// returns 0, which stops the drain.
    /// </summary>
    private float HighestGripDecay
    {
        get
        {
            if (InfiniteGripToggleConsoleCommand.IsInInfiniteGripMode)
            {
                return 0;
            }

			float highestGripDecay = GripDecayRateMultiplier;
            for (int i = 0; i < corners.Length; i++)
            {
                // corners without a grip point are skipped
                if (corners[i].gripPoint == null)
                {
                    continue;
                }

                // find slippy surfaces too
                var slipperyComponent = corners[i].gripPoint.transform.GetComponent<SlippySurface>();
                if (slipperyComponent != null)
                {
                    if(slipperyComponent.gripDecayMultiplier > highestGripDecay)
                    {
                        highestGripDecay = slipperyComponent.gripDecayMultiplier;
                    }
                }
            }

            return highestGripDecay;
        }
    }

    public bool CanGrabSomething
    {
        get
        {
            // AllowGrabs gates every corner, and disabled corners are included in Any.
            return AllowGrabs && corners.Any((corner) => corner.CanGrabSomething);
        }
    }

    bool m_isAirborne;
    bool m_isGrounded;

    float m_airTime;
    float m_fallTime;

    bool m_isFalling;

    float m_lastTimeAirborne;
    float m_lastTimeGrounded;
    float m_groundedDuration;

    public float Airtime{
        get{
            return m_airTime;
        }
    }

    public bool IsFalling
    {
        get
        {
            return m_isFalling;
        }
    }

    public float FallTime
    {
        get
        {
            return m_fallTime;
        }
    }

    public Vector3 GroundNormal
    {
        get
        {
            var forceNormal = Engine.Constants.Vector3.Zero;
            foreach (var section in sections)
            {
                if (section.grounded)
                {
                    forceNormal += section.hitSurfaceNormal;
                }
            }
            // Sum of the grounded sections' normals, left unnormalised. It is zero when nothing is
            // grounded, and its length grows with the number of grounded sections.
            return forceNormal;
        }
    }
    
	
    public bool IsGrounded{
        get
        {
            return m_isGrounded;
        }
        private set
        {
            // Only a change counts, and m_groundedDuration is reset only on the change to
            // grounded.
            if(m_isGrounded != value)
            {
                m_isGrounded = value;
                if(value)
                {
                    m_groundedDuration = 0;
                }
            }
        }
    }
    public bool IsAirborne{
        get{
            return m_isAirborne;
        }
        private set
        {
            if(m_isAirborne != value)
            {
                // Entering the air resets m_airTime and stamps LastTimeAirborne. Leaving it stamps
                // LastTimeGrounded. Both stamps use realtimeSinceStartup, which ignores timeScale,
                // while m_airTime adds up scaled deltaTime.
                if(value)
                {
                    m_airTime = 0;
                    m_lastTimeAirborne = Time.realtimeSinceStartup;
                }
                else
                {
                    m_lastTimeGrounded = Time.realtimeSinceStartup;
                }
                m_isAirborne = value;
            }
        }
    }
	
	public Plane CalcSurfacePlane()
	{
        // Uses the first three entries of corners in array order, attached or not. The winding of
        // those points sets which way the plane's normal faces. Fewer than three corners makes
        // GetRange throw.
        var cornersList = corners.ToList().GetRange(0, 3);
        return new Plane(cornersList[0].attachPosition, cornersList[1].attachPosition, cornersList[2].attachPosition);
	}
	
	/// <summary>
	/// Casts eight horizontal rays from the attach point: four axes and four diagonals. Every hit
	/// along each ray adds its normal, so one wall crossed by three rays adds three normals.
	/// Results are appended to out_surfaceNormals without clearing it.
	/// </summary>
	private bool DetectVerticalSurfaces(BreadCorner corner, float maxRadius, ref List<Vector3> out_surfaceNormals)
	{
		var origin = corner.attachPosition;
		var horizontalDirections = new Vector3[]{
			new Vector3(1.0f, 0.0f, 0.0f).normalized,
			new Vector3(0.0f, 0.0f,-1.0f).normalized,
			new Vector3(-1.0f,0.0f, 0.0f).normalized,
			new Vector3(0.0f, 0.0f, 1.0f).normalized,
			new Vector3(1.0f, 0.0f, 1.0f).normalized,
			new Vector3(1.0f, 0.0f,-1.0f).normalized,
			new Vector3(-1.0f,0.0f, 1.0f).normalized,
			new Vector3(-1.0f,0.0f,-1.0f).normalized
		};
		
		bool anyHits  = false;
		
		foreach(var direction in horizontalDirections)
		{
			var rayHits = Physics.RaycastAll(origin, direction, maxRadius, NonBreadMask.value);
			foreach(var hit in rayHits)
			{
				anyHits= true;
				out_surfaceNormals.Add(hit.normal);
			}
		}
		
		return anyHits;
	}

    public bool AllowGrabs = true;
    public bool NudgeOnGroundOnly = true;
    
    /// <summary>
    /// Visits enabled corners only.
    /// </summary>
    public void EnumerateCorners(Action<BreadCorner> action)
    {
        foreach(var corner in corners)
        {
            if(corner.enabled)
                action.SafeInvoke(corner);
        }
    }

    /// <summary>
    /// FindCorners runs the predicate on every corner, disabled ones included, and AnyCorners
    /// builds the full list rather than stopping at the first match.
    /// </summary>
    public int CountCorners(Predicate<BreadCorner> predicate)
    {
        return FindCorners(predicate).Count;
    }

    public bool AnyCorners(Predicate<BreadCorner> predicate)
    {
        return FindCorners(predicate).Count > 0;
    }

    public List<BreadCorner> FindCorners(Predicate<BreadCorner> predicate)
    {
        var list = new List<BreadCorner>();
        foreach(var corner in corners)
        {
            if(predicate(corner))
            {
                list.Add(corner);
            }
        }
        return list;
    }
    
    public BreadCorner FindCorner(Predicate<BreadCorner> predicate)
    {
        foreach(var corner in corners)
        {
            if(predicate(corner))
            {
                return corner;
            }
        }
        return null;
    }

	/// <summary>
	/// Baseline drain rate for the grab budget. Slippy surfaces can only raise it.
	/// </summary>
	public float GripDecayRateMultiplier = 1;
    public float totalGrabTime;
    public float GrabTime{get; private set;}
    public float grabTimeIncreaseRate;
    public float delayBeforeGrabRegenerates;
    private float regenerateGrabTimer;
	/// <summary>
	/// A totalGrabTime of zero gives NaN or infinity.
	/// </summary>
	public float GrabTimePercentage
	{
		get{
            return GrabTime / totalGrabTime;
        }
	}
	
	public BreadSectionCollisionCounter[] _collisionsCounters;

    public bool GrabTimeEnabled = true;
    
    /// <summary>
    /// Set when the budget hits zero. It is cleared only on a frame that begins with the budget
    /// already full and nothing held.
    /// </summary>
    private bool _preventGrabUntilGrabTimeIsFull;

    public bool AttemptGrabDynamic(BreadCorner corner, Collider surfaceCollider)
    {

		// Grabs the grip point's rigidbody. surfaceCollider is only checked for being a trigger,
		// and it must not be null. Pinned corners are not excluded here.
		if(AllowGrabs && !corner.dynamicAttach && !_preventGrabUntilGrabTimeIsFull && corner.gripPoint != null && corner.gripPoint.attachedRigidbody != null && !corner.gripPoint.attachedRigidbody.gameObject.isStatic && !surfaceCollider.isTrigger){
            corner.GrabDynamic(corner.gripPoint.attachedRigidbody);
            return true;
		}
        return false;
    }

    public bool AttemptAttach(BreadCorner corner)
    {
        return AttemptAttach(corner, corner.gripPoint);
    }

    public bool AttemptAttach(BreadCorner corner, Collider surfaceCollider)
    {
		// Returns true only when Attach is called. With no grip point the corner is released. With
		// a grip point but a blocked attempt, the state is left as it is.
		if(corner.gripPoint != null && !corner.attached && !_preventGrabUntilGrabTimeIsFull && !corner.dynamicAttach)
        {
			if(surfaceCollider != null && !surfaceCollider.isTrigger)
            {
				corner.Attach(surfaceCollider);
                return true;
			}
		}
        else if(corner.gripPoint == null)
        {
            corner.Detach();
        }
        return false;
    }

    public float UprightFactor
    {
        get
        {
            // Turns the root's right axis 45 degrees about its up axis and measures how far that
            // diagonal points to world up. A level slice gives 0; with its right axis pointing
            // straight up it gives about 0.707.
            var diagonal = Quaternion.AngleAxis(45, rootRb.transform.up) * rootRb.transform.right;
            return Vector3.Dot(diagonal, Vector3.up);
        }
    }

    /// <summary>
    /// Releases both joints on every corner, enabled or not. Update calls this when the grab budget
    /// runs out.
    /// </summary>
    private void DetachAll()
    {
        for(var i =0; i<corners.Length; i++)
        {
            corners[i].Detach();
            corners[i].DetachDynamic();
        }
    }

    /// <summary>
    /// Filled by OnModelChanged and empty before Awake calls it. Corner lookups by type all go
    /// through here.
    /// </summary>
    private Dictionary<BreadCorners, BreadCorner> m_cornersByType = new Dictionary<BreadCorners, BreadCorner>(4);

    public float HandleScale = 1;
    /// <summary>
    /// Keeps only labels with the Touch style. The true argument also finds inactive labels.
    /// Destroy is deferred to the end of the frame.
    /// </summary>
    private void SpawnCornerHandles()
    {
        _handlesUI = gameObject.Spawn(HandlesUIPrefab);
		var labels = _handlesUI.GetComponentsInChildren<BreadCornerLabel>(true);
        foreach (var label in labels)
        {
            if (label.Style != BreadCornerUIStyles.Touch)
            {
                GameObject.Destroy(label.gameObject);
            }
        }
        
    }

    Vector3 CalcMoveDirectionCameraRelative(Transform cameraTransform, Vector2 rawInputDirection)
    {
        // Maps stick x to the camera's right axis and stick y to its up axis. A zero input stays
        // zero after normalising, so the result is a zero vector.
        var raw = new Vector3(rawInputDirection.x, rawInputDirection.y, 0);
        var directionNormalized = raw.normalized;
        var rotatedTowardsCamera = cameraTransform.transform.TransformDirection(directionNormalized);
        Debug.DrawRay(cameraTransform.position, rotatedTowardsCamera, Color.magenta);
        rotatedTowardsCamera.Normalize();
        return rotatedTowardsCamera;
    }

    public float AirForceInfluence = 1;
	public Vector3 AirForce = Vector3.zero;
	
    public Vector3 m_bumpImpulse = Vector3.zero;

    public Vector3 BumpForce
	{
		get{
            return m_bumpImpulse;
		}
		// A non-zero bump is stored only once the cooldown has passed, and it stamps lastBump.
		// During the cooldown the request is dropped, not queued. Assigning zero clears the bump
		// without stamping.
		set{
            if(value.sqrMagnitude > 0 && CanBump())
            {
                lastBump = Time.time;
                m_bumpImpulse = value;
            }
            else
            {
                m_bumpImpulse = Engine.Constants.Vector3.Zero;
            }
		}
	}

    /// <summary>
    /// Summed by callers and used up each FixedUpdate, where it is multiplied by rootTorquePower
    /// and then zeroed. Callers therefore supply unscaled values.
    /// </summary>
    public Vector3 SteeringForce = Vector3.zero;
    public Player Owner
    {
        get { return _owner; }
        set { 
            // Hooks fire only on a real change, and the old owner is unpossessed before the new
            // one is possessed.
            if (_owner != value)
            {
                if (_owner != null)
                {
                    OnUnPossessed(_owner);
                }
                _owner = value;
                if (_owner != null)
                {
                    OnPossessed(_owner);
                }
            }
        }
    }

    public void ApplyRockForce(BreadCorner corner)
    {
        var oppositeCorner = OppositeCorner(corner);

		// up is flipped so it never faces toward Camera.main's view direction. The push on the
		// opposite corner therefore points back toward the camera side. The given corner is pushed
		// straight down.
		var up = corner.attachJointTransform.up;
        var dot = Vector3.Dot(up, UnityEngine.Camera.main.transform.forward);
		if(dot < 0)
		{
			up = -up;
		}
		
        corner.rb.AddForce(RockForceInfluence * Vector3.down);
        oppositeCorner.rb.AddForce(RockForceInfluence * -up);

    }
    
    /// <summary>
    /// Sums wall normals from pinned corners that still have a grip point, then normalises the sum.
    /// It returns false when nothing is hit or the normals cancel exactly. Two corners each hitting
    /// a +X wall with three rays sum to 6X, which normalises to +X.
    /// </summary>
    public bool DetectAttatchedSurface(out Vector3 out_surfaceNormal)
    {
        Vector3 positiveSum = Vector3.zero;
        foreach (var corner in AttatchedCorners)
        {
            if (corner.gripPoint)
            {
                var surfaceNormals = new List<Vector3>();
                DetectVerticalSurfaces(corner, attachRadius * 2, ref surfaceNormals);
                if (surfaceNormals.Count != 0)
                {
                    foreach (var normal in surfaceNormals)
                    {
                        positiveSum += normal;
                    }
                }
            }
        }


        out_surfaceNormal = positiveSum.normalized;
        return out_surfaceNormal != Vector3.zero;
    }

    void Update()
    {
        // Skipped outside play and during space battles. FixedUpdate checks only the first
        // condition.
        if (!GameManager.Instance.inGame || LTGame.Instance.InSpaceBattle)
        {
            return;
        }

        // Must be refreshed before DetectAttatchedSurface and the edge loop, both of which read
        // it.
        AttatchedCorners = corners.Where(corner => corner != null && corner.enabled && corner.attached).ToList();

		//attached surface normal estimation: for detecting when we're on a verticalish surface
        Vector3 surfaceNormal;
        bool isOnVerticalSurface = DetectAttatchedSurface(out surfaceNormal);

        _attachedEdges.Clear();
        foreach(var corner in AttatchedCorners)
        {
            foreach(var am in AttatchedCorners.Where(otherCorner=>AreAdjacent(corner, otherCorner)))
            {
                var edge = new Edge(corner, am);
                _attachedEdges.Add(edge);
            }
        }

        AttatchedSurfaceNormal = surfaceNormal;
        IsClimbing = AttatchedSurfaceNormal != Vector3.zero;

        // Each dummy is reset to identity before the grip scan, so target eases back toward
        // identity on corners that are not pinned.
        foreach(var corner in corners)
        {
            if(corner.dummy!= null)
            {
                corner.dummy.rotation = Quaternion.identity;		
                corner.DetectNearbyAttachments(attachRadius, everythingButBread);
                if(!corner.attached)
                {
                    corner.target = Quaternion.Lerp(corner.target, corner.dummy.rotation, smoothing * Time.deltaTime);
                }
            }
            corner.ApplyCounterForce = _applyCornerCounterForces;
        }

        // Either a grounded section or a counter reporting contact is enough.
        IsGrounded = sections.Any(section=>section.grounded) || _collisionsCounters.Any(c=>c.NumberOfCollisions > 0);

        // Any pinned or grabbing corner, enabled or not, keeps the slice out of the airborne
        // state.
        IsAirborne = (IsGrounded == false) && corners.All(corner=>!corner.attached && !corner.dynamicAttach);

        if(IsGrounded){
            m_groundedDuration += Time.deltaTime;
        }

        if(IsAirborne){
            m_airTime += Time.deltaTime;
            // Once airborne time passes 5 seconds outside zero-gravity levels, the unlock is
            // requested every frame until the slice lands.
            if(m_airTime > 5 && LTGame.Instance.CurrentLevel && LTGame.Instance.CurrentLevel.GameMode != LTGameMode.ZeroGravity){
                GameServices.Try<AchievementsService>(delegate(AchievementsService service){
                    service.UnlockAchievement(LTAchievements.AirborneForNSeconds);
                });
            }
        }
			
        // With totalGrabTime 5 and decay 1, holding for 5 seconds empties the budget. That
        // triggers DetachAll, the lockout and a counted grip loss. After release, refill waits
        // delayBeforeGrabRegenerates and then adds grabTimeIncreaseRate per second. The lockout
        // lifts on the frame after the budget is full.
        if(GrabTimeEnabled)
        {
			if(IsAnythingAttached)
			{
				regenerateGrabTimer = 0;
                GrabTime -= Time.deltaTime * HighestGripDecay;

				if(GrabTime <= 0)
				{
					DetachAll();
	                GrabTime = 0;
					_preventGrabUntilGrabTimeIsFull=true;
					GripLosses++;
				}
			} else {
				
                if(GrabTime < totalGrabTime)
				{
					regenerateGrabTimer += Time.deltaTime;
                    if (regenerateGrabTimer >= delayBeforeGrabRegenerates)
                    {
                        GrabTime = Mathf.Min(totalGrabTime, GrabTime + Time.deltaTime*grabTimeIncreaseRate);
                    }
				}
				else
				{
					_preventGrabUntilGrabTimeIsFull = false;
                    GrabTime = totalGrabTime;
				}
			}
		} else {
            // With the budget off, it refills with no delay and the lockout flag is left
            // unchanged.
            GrabTime = Mathf.Min(totalGrabTime, GrabTime + Time.deltaTime*grabTimeIncreaseRate);
		}

        RotateDriveActive = corners.Any(corner=>corner.attached);
        DynamicDriveActive = corners.Any(corner=>corner.dynamicAttach);
    }

    public int GripLosses
    {
        get;
        private set;
    }

    /// <summary>
    /// Ticks every enabled corner's joint upkeep, then uses up and clears the queued forces.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameManager.Instance.inGame)
        {
            return;
        }
        
        // always
        if (_model != null && _model.RootRigidbody.transform != null)
        {
            BreadTransform.AlignTo(_model.RootRigidbody.transform);
        }


		bool isAnythingAttached = false;
		bool isAnythingGrabbed = false;
		bool isEveryAttachRotationFree = true;
		int usedCornerCenters = 0;
        var usedCornerCentersInformation = new List<BreadCorner>();
        
        // Sampled before the corner loop, so a corner that detaches this step does not change this
        // step's drag. Drag is 2 when every corner with a rigidbody is pinned, and 0.05 otherwise.
        bool allAttached = AreAllAttached;
        int attatchedCount = 0;
		foreach(var corner in corners)
		{
            if (corner == null)
            {
                continue;
            }

            if(corner.rb == null || corner.enabled == false)
            {
                continue;
            }

            corner.OnFixedUpdate();
			
			if(corner.dynamicAttach)
			{
				// isEveryAttachRotationFree stays true within this method, so any grabbing corner
				// sets isAnythingGrabbed.
				if(isEveryAttachRotationFree)
				{
					isAnythingGrabbed = true;
				}
			}
            
            if(corner.attached)
            {
                ++attatchedCount;
                isAnythingAttached = true;
            }
            
            if(corner.attached && corner.cornerCenter != null)
			{
				usedCornerCenters++;
                usedCornerCentersInformation.Add(corner);
			}
            
			if(corner.rb!=null)
            {
                corner.rb.angularDrag = !allAttached ? 0.05f : 2;
			}
			
		}

        // With exactly one pinned corner, locking its joint's Z rotation stops it spinning freely
        // about that axis. In every other case the pinned joints keep Z free.
        if(LockSingleCornerJointZ && usedCornerCenters == 1)
        {
            usedCornerCentersInformation[0].attachJoint.angularZMotion = ConfigurableJointMotion.Locked;
        }
        else
        {
            foreach(var corner in usedCornerCentersInformation)
            {
                corner.attachJoint.angularZMotion = ConfigurableJointMotion.Free;
            }
        }


        SteeringForce *= rootTorquePower;

        var steeringForceForThisFrame = SteeringForce;
        if(GameManager.Instance.inGame)
        {
            if (isAnythingAttached)
            {
                rootRb.AddForceAtPosition(steeringForceForThisFrame, forcePosition);

                if (_applyCornerCounterForces)
                {
                    // The scaled force is shared evenly and reversed across the pinned corners, so
                    // all the forces applied sum to zero. For example, 10 on the root and two
                    // pinned corners gives -5 on each. The count is at least 1 inside this branch.
                    var nthCorner = -steeringForceForThisFrame / (float)attatchedCount;
                    foreach (var corner in corners)
                    {
                        if (corner.IsAttatched)
                        {
                            corner.rb.AddForceAtPosition(nthCorner, corner.jointPosition.position);
                        }
                    }
                }
            }
            if (isAnythingGrabbed)
            {
                Debug.DrawRay(forcePosition, SteeringForce.normalized, Color.red);
                // When corners are both pinned and grabbing, the root receives both pushes.
                rootRb.AddForceAtPosition(steeringForceForThisFrame * dynamicDriveMultiplier, forcePosition);
            }
        }
        SteeringForce = Vector3.zero;

		//bumping
		if(BumpForce.sqrMagnitude > 0)
		{
				// Only the masked direction is used. bumpPower is split into n+1 equal shares: one
				// for each enabled corner plus the root. Four corners and a power of 10 give 2 to
				// each of five bodies. A direction masked to zero normalises to zero and applies
				// nothing.
				var localBump = rootRb.transform.InverseTransformVector(BumpForce);
				if(bumpAxis.x == 0) localBump.x = 0;
				if(bumpAxis.y == 0) localBump.y = 0;
				if(bumpAxis.z == 0) localBump.z = 0;
				var worldBump = rootRb.transform.TransformVector(localBump);


                var enabledCorners = FindCorners(corner => corner.enabled);
                foreach (var corner in enabledCorners)
                {
                    if (corner.enabled)
                    {
                        corner.rb.AddForce(worldBump.normalized * bumpPower / (float)(enabledCorners.Count + 1), bumpForceMode);
                    }
                }

                rootRb.AddForce(worldBump.normalized * bumpPower / (float)(enabledCorners.Count + 1), bumpForceMode);

			BumpForce = Vector3.zero;
		}
        
        if(AirForce.sqrMagnitude > 0)
        {
            var forceToApply = AirForce * AirForceInfluence;
            Debug.DrawRay(transform.position, forceToApply, Color.blue);
            // Directional applies the force as a push on the root; any other type applies it as
            // torque.
            if(AirForceType == ForceTypes.Directional){
                rootRb.AddForce(forceToApply);
            }
            else{
                rootRb.AddTorque(forceToApply);
            }


            AirForce = Vector3.zero;
        }

        // One-shot impulse, cleared every step whether or not it was applied.
        if(ExplosiveForce.sqrMagnitude > 0)
        {
            rootRb.AddForce(ExplosiveForce, ForceMode.Impulse);
        }
        ExplosiveForce = Vector3.zero;





        if (m_isFalling == false)
        {
            m_fallTime = 0.0f;
        }
        // Falling means a downward speed above 0.5 units per second. FallTime adds fixedDeltaTime
        // while falling and resets on the first step that is not falling.
        m_isFalling = _model.RootRigidbody.velocity.y < -0.5f;
        if (m_isFalling == true)
        {
            m_fallTime += Time.fixedDeltaTime;
        }
        else
        {
            m_fallTime = 0.0f;
        }

    }

    public bool IsBumping
    {
        get
        {
            // True for bumpGap seconds after an accepted bump. Because lastBump starts at 0, it is
            // false before the first bump.
            return lastBump > 0 && Time.time - lastBump <= bumpGap;
        }
    }

    public bool CanBump()
    {
        // Strictly after the gap. At startup, Time.time must first exceed bumpGap.
        return Time.time > lastBump + bumpGap;
    }

    public void TeleportTo(Transform destination)
    {
        TeleportTo(destination.position, destination.rotation);
    }

    public void TeleportTo(Vector3 position, Quaternion rotation)
    {
        // Releases pins and grip points first. The body is then made kinematic with collisions off
        // while the root pose is written, so the move does not collide along the way, and both are
        // restored afterwards.
        OnTeleportingBread();

        Model.IsKinematic = true;
        Model.IsCollidable = false;
        Model.RootRigidbody.transform.position = position;
        Model.RootRigidbody.transform.rotation = rotation;
        Camera.PlayCamera.FaceDirection(Model.transform.forward);
        Camera.PlayCamera.angleY = -30;
        Model.IsKinematic = false;
        Model.IsCollidable = true;
        AllowGrabs = true;
    }

    /// <summary>
    /// Leaves AllowGrabs off when called on its own; only TeleportTo turns it back on. Grip points
    /// are cleared so nothing re-pins to the old location. Loose-body grabs are not released here.
    /// </summary>
    public void OnTeleportingBread()
    {
        AllowGrabs = false;

        foreach (var breadCorner in corners)
        {
            breadCorner.Detach();
            breadCorner.gripPoint = null;
        }
        foreach (var bsc in _collisionsCounters)
        {
            bsc.OnTeleportingBread();
        }
        Teleported.SafeInvoke();
    }

    public event Action Teleported;

    /// <summary>
    /// Turning off the grab budget makes Update refill it instead of draining it.
    /// </summary>
    public void OnTouchedInvincibilityCheat()
    {
        if(_invincibilityParticleSystemParent)
        {
            foreach(var particleSystem in _invincibilityParticleSystemParent.GetComponentsInChildren<ParticleSystem>())
            {
                particleSystem.gameObject.SetActive(true);
                particleSystem.Play();
            }
        }
        InvincibilityCheat = true;
        GrabTimeEnabled = false;
        health.edibility.OnTouchedInvincibilityCheat();
    }

    public void OnPossessed(Player player)
    {
    }
    public void OnUnPossessed(Player player)
    {
    }

    public bool InvincibilityCheat { get; private set; }

    /// <summary>
    /// The collision mode ends as Discrete. Hinges and every non-root rigidbody are destroyed and
    /// their masses added to the root, keeping the total mass: a root of 1 with four corners of 0.5
    /// becomes 3. Destroy is deferred to the end of the frame.
    /// </summary>
    protected void SimplifyPhysicsRig()
    {
        rootRb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        rootRb.collisionDetectionMode = CollisionDetectionMode.Discrete;

        var hinges = rootRb.gameObject.GetComponentsInChildren<HingeJoint>();
        foreach (      var hinge in hinges       )
        {
            GameObject.Destroy(hinge);
        }


        float rigidMasses = 0;

        var rigidbodies = rootRb.gameObject.GetComponentsInChildren<Rigidbody>();
        foreach (var rb in rigidbodies)
        {
            if (rb != rootRb)
            {
                rigidMasses += rb.mass;
                GameObject.Destroy(rb);
            }
        }
        rootRb.mass += rigidMasses;
    }
	protected void Start()
	{
        // sleepThreshold 0 keeps the section bodies from sleeping. The counters are indexed in
        // step with sections, which Update relies on. The budget starts full, and WakeUp undoes
        // the Sleep from OnModelChanged.
        rootRb.maxAngularVelocity = maxAngularVelocity;
        _collisionsCounters = new BreadSectionCollisionCounter[sections.Count];
        for (int i = 0; i < sections.Count; i++)
        {
            if (sections[i].rigidbody)
            {
                sections[i].rigidbody.sleepThreshold = 0;
            }
            _collisionsCounters[i] = sections[i].gameObject.AddComponent<BreadSectionCollisionCounter>();
            _collisionsCounters[i].LayerMask = everythingButBread;
        }
        GrabTime = totalGrabTime;
        rootRb.WakeUp();
	}
    
    public void UseSimplifiedPhysicsRig()
    {
        // Assigning through Model destroys the current model, copies its root pose to the new one
        // and rebinds the corners.
        BreadModel simpleModel = gameObject.Spawn(_simplifiedModel);
        simpleModel.ParentTo(this, true);
        Model = simpleModel;
    }   
	
    void OnDestroy()
    {
        // Only drops references; nothing is destroyed here.
        _model = null;
        _simplifiedModel = null;
        _owner = null;
        _input = null;
        _handlesUI = null;
        HandlesUIPrefab = null;
    }

    void Awake()
    {
        AttatchedCorners = new List<BreadCorner>(4);
        this._attachedEdges = new List<Edge>(4);

        if(Application.isEditor && MobileDeviceQuality.isInited==false)
        {
            MobileDeviceQuality.Init();
        }

        // Must come before OnModelChanged, which registers each corner with the handles UI.
        // OnModelChanged binds the serialized model directly, without the pose copy or camera
        // change done by the Model setter.
        SpawnCornerHandles();

        var invincibilityBreadParticleSystems = _invincibilityParticleSystemParent.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in invincibilityBreadParticleSystems)
        {
            // Hidden until OnTouchedInvincibilityCheat turns them back on.
            particleSystem.gameObject.SetActive(false);
        }
        OnModelChanged(_model);
    }
	
};
