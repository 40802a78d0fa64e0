/*
 * Lets an object break into a smashed version that is already placed. Update tracks how long and
 * how far the object has been falling. A hard enough collision after a long enough fall, or
 * touching a BreadRoot trigger, marks it dead and queues a smash through SmashingService. Smash
 * then moves and activates the smashed transform at the smash point, plays the sound and passes on
 * velocity or an explosion force. It then broadcasts a SmashableSmashedSignal and destroys this
 * object. The dead flag stops a second hit from queueing another smash.
 */
using System.Runtime.CompilerServices;
using Engine.Exceptions;
using ZenriVik;
using UnityEngine;

public class Smashable : MonoBehaviour, ISmashable
{
    [SerializeField]
    private Transform Root;
    public float smashThreshold;
    public Transform smashPoint;
    public Transform smashedPrefab;
    public bool inheritScale;
    public bool dead;
    public GameObject combinedMeshRoot;

    [SerializeField]
    private string _maSoundFile;
    [SerializeField]
    private bool _isCheckpoint;

    [SerializeField]
    private float _smashScalar = 1f;
    [SerializeField]
    private float _explosionRadius = 1f;

    public Collision Smasher { get; private set; }

    private Vector3 _previousPosition;
    private float _fallingTime = 0;
    private float _fallingDistance = 0;
    [SerializeField]
    private float _minFallTimeToSmash = .5f;
    [SerializeField]
    private float _minFallDistToSmash = 3;

    public void Awake()
    {

    }

    void Start()
    {
        this._previousPosition = transform.position;
    }

    void Update()
    {
        // Falling only counts frames where y decreased. Any frame with no drop, or with a rise,
        // resets both counters, so a bounce restarts the fall. The distance adds up the whole
        // move, including its horizontal part.
        var moveVec = transform.position - this._previousPosition;
        if (transform.position.y < this._previousPosition.y)
        {
            this._fallingTime += Time.deltaTime;
            this._fallingDistance += moveVec.magnitude;
        }
        else
        {
            this._fallingDistance = 0;
            this._fallingTime = 0;
        }

        this._previousPosition = transform.position;
    }

    public void Smash()
    {
        if (smashedPrefab == null)
        {
            // Throws before anything is moved or activated if there is no smashed transform to
            // show.
            throw new System.NullReferenceException("smashedPrefab");
        }
        
        // Without a running game and level, it returns without destroying anything, even though
        // dead may already be set.
        if (LTGame.Instance == null || LTGame.Instance.CurrentLevel == null)
        {

            return;
        }

        // smashedPrefab is used as it stands, not instantiated: the object itself is moved,
        // activated and reparented in place.
        var smashed =
            smashedPrefab;
        smashed.position = this.smashPoint.position;
        smashed.rotation = this.smashPoint.rotation;

        smashed.gameObject.SetActive(true);

        if (this.combinedMeshRoot != null)
        {
            this.combinedMeshRoot.SetActive(true);
        }

        // Playback is skipped only when the sound name equals the empty string.
        if (this._maSoundFile != string.Empty)
        {
            var player = GameServices.Get<IAudioService>();
            player.Play3DSoundAtPosition(this._maSoundFile, this.smashPoint.position);
        }

        if (Root != null)
        {
            smashed.parent = this.Root;
        }
        // Non-checkpoint pieces take this object's current velocity. Checkpoint pieces instead get
        // an explosion force of _smashScalar from the smash point, within _explosionRadius.
        for (int i = 0; i < smashed.GetComponentsInChildren<Rigidbody>().Length; ++i)
        {
            if (!this._isCheckpoint)
            {
                smashed.GetComponentsInChildren<Rigidbody>()[i].velocity = GetComponent<Rigidbody>().velocity;
            }
            else
            {
                smashed.GetComponentsInChildren<Rigidbody>()[i].AddExplosionForce(this._smashScalar, smashPoint.position, this._explosionRadius);
            }
        }

        if (inheritScale)
        {
            smashed.localScale = transform.localScale;
        }

        // Lets any component on this object that has a ShowBlob method react before destruction;
        // no receiver is required.
        gameObject.SendMessage("ShowBlob", SendMessageOptions.DontRequireReceiver);

        // Listeners receive both the original transform and the smashed one.
        LTGame.Broadcast(
            new SmashableSmashedSignal(
                this,
                this.transform,
                smashed.transform));

        // Destroy is deferred to the end of the frame, so the old transform is still readable for
        // the rest of this frame.
        Destroy(gameObject);
    }

    public void QueueSmash()
    {
        GameServices.Try<SmashingService>(service => service.QueueSmash(this, null));
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (LTGame.Instance == null || LTGame.Instance.CurrentMode == LTGameMode.Undefined)
        {
            return;
        }

        // In zero gravity the threshold drops to a tenth; for example, a threshold of 8 becomes
        // 0.8.
        var threshold = LTGame.Instance.CurrentMode != LTGameMode.ZeroGravity ? this.smashThreshold : this.smashThreshold / 10f;
        if (collision.relativeVelocity.magnitude > threshold && !dead && Time.timeSinceLevelLoad > GracePeriodFromLevelLoad)
        {
            // Checkpoints never smash from collisions here. Other objects must have fallen for
            // longer than _minFallTimeToSmash seconds and farther than _minFallDistToSmash units.
            if(!this._isCheckpoint && _fallingTime > _minFallTimeToSmash && _fallingDistance > _minFallDistToSmash)
            {
                dead = true;
                this.Smasher = collision;
                this.QueueSmash();
            }
        }
    }
    protected void OnTriggerEnter(Collider other)
    {
        // A BreadRoot trigger smashes regardless of speed, fall or checkpoint status, and only the
        // dead flag stops it.
        if (other.tag == "BreadRoot" && !dead)
        {
            dead = true;
            this.QueueSmash();
        }
    }

    /// <summary>
    /// Seconds after level load during which no collision can smash.
    /// </summary>
    private const float GracePeriodFromLevelLoad = 3f;
}
