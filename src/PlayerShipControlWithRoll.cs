/*
 * Flies the player's ship. Each Update reads gamepad or keyboard input, chosen by
 * Preferences.ControlScheme, into the yaw, pitch, roll, bank and speed fields. Each FixedUpdate
 * applies those fields to the transform, the rigidbody velocity, the model's bank, debris
 * emission, trail widths and booster power. Thrust also drives camera shake and engine volume
 * through SmoothFollow2 and PlayerEngineNoise. Damage lowers the percentage on LTGame's Bread,
 * shakes the camera and restarts a coroutine that fades the vignette image back to transparent.
 * Counters for shots, hits and kills feed the public accuracy and kill statistics.
 */
using System.Collections;
using InControl;
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShipControlWithRoll : MonoBehaviour
{
    /// <summary>
    /// Ratio of hits to shots fired, clamped to 0..1. It is zero before any shot, which also avoids
    /// a division by zero. For example, 3 hits from 12 shots gives 0.25.
    /// </summary>
    public float Accuracy { get { return _shotsFired > 0 ?  Mathf.Clamp01(_shotsConnected/(float)_shotsFired) : 0f; } }
    public int TurretsKilled { get; private set; }
    public int RyeFightersKilled { get; private set; }

    /// <summary>
    /// Length of the vignette fade after a hit, in seconds. It is also the denominator of the fade
    /// fraction in DamageVignette, so it must stay above zero.
    /// </summary>
    [SerializeField] private float _vignetteAddPerHit = 0.5f;

    private Rigidbody _thisRigidbody;

    /// <summary>
    /// Banked on its own in FixedUpdate. Velocity follows this object's forward, not the model's,
    /// so the bank does not change the flight direction.
    /// </summary>
    [SerializeField] private Transform _shipModel;

    //Speed
    [SerializeField]
    [Header("Speed Settings")]
    private float _minSpeed;
    /// <summary>
    /// Speed with neither thrust nor brake. Thrust lerps from here toward _maxSpeed and brake
    /// toward _minSpeed.
    /// </summary>
    [SerializeField] private float _defaultSpeed;
    [SerializeField] private float _maxSpeed;

    //Turn Speed
    [Header("Turn Speed Settings")]
    [SerializeField] private float _maxYawSpeed;
    [SerializeField] private float _maxPitchSpeed;
    [SerializeField] private float _maxRollSpeed;
    /// <summary>
    /// Bank in degrees at full yaw input. It is negated with the yaw, so a full right yaw of 1
    /// gives -_maxBankAngle about the forward axis.
    /// </summary>
    [SerializeField] private float _maxBankAngle;

    //Controls
    [SerializeField]
    [Header("Keyboard Controls")]
    private FighterKeys _keys;

    /// <summary>
    /// Control state written by GamePadInput or KeyboardInput in Update and read by FixedUpdate.
    /// Yaw, pitch and roll stay within -1..1, bank is in degrees and speed is in world units per
    /// second.
    /// </summary>
    private float _bankAmount;
    private float _yawAmount;
    private float _pitchAmount;
    private float _rollAmount;
    private float _speedAmount;

    [SerializeField] private RawImage _vignette;
    /// <summary>
    /// Remaining fade time. Each hit resets it to _vignetteAddPerHit, and DamageVignette counts it
    /// down.
    /// </summary>
    private float damageVignetteAmount;
    /// <summary>
    /// Kept so a new hit can stop the running fade before starting another.
    /// </summary>
    private Coroutine _vignetteRoutine;
    /// <summary>
    /// Scene colour of the vignette, captured in Start before its alpha is zeroed. Every fade
    /// starts from it.
    /// </summary>
    private Color vinStartingCol;

    private TrailRenderer[] trails;
    /// <summary>
    /// Widths of the first trail only. They serve as the base for scaling every trail.
    /// </summary>
    private float initialTrailStart, initialTrailEnd;
    [SerializeField] private float _trailMultiplierMin = 0.2f;
    [SerializeField] private float _trailMultiplierMax = 1.5f;

    [SerializeField] private BoosterRocket[] _boosters;

    [SerializeField] private SmoothFollow2 _followCamera;
    [SerializeField] private PlayerEngineNoise _enginenoise;

    public void KillFighter()
    {
        // Spawns the explosion, silences the engine, then deactivates the ship. SmoothFollow2
        // stops following once its target is inactive.
        Instantiate(_explosionParticle, transform.position, Quaternion.identity);
        _enginenoise.KillEngineSound();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Divisor for keyboard steering. Each frame, yaw, pitch and roll move
    /// deltaTime/_arrowKeySmoothing of the way toward the key target.
    /// </summary>
    [SerializeField] private float _arrowKeySmoothing = 2f;

    public void AddShakeOnHit(float time)
    {
        _followCamera.AddShakeTime(time);
    }

    public void DamageFighter(float damage)
    {
        // Damage comes straight off the percentage, so it uses that percentage's units. The same
        // value becomes shake time, which SmoothFollow2 divides by 40.
        LTGame.Instance.Bread.health.edibility.Percent -= damage;

        _followCamera.AddShakeTime(damage);
        // A new hit restarts the fade at full strength rather than adding to what remains.
        damageVignetteAmount = _vignetteAddPerHit;
        // Stopping the old coroutine keeps two fades from writing the vignette colour at once.
        if (_vignetteRoutine != null) StopCoroutine(_vignetteRoutine);
        _vignetteRoutine = StartCoroutine(DamageVignette());
    }

    private IEnumerator DamageVignette()
    {
        _vignette.color = vinStartingCol;

        while (damageVignetteAmount > 0)
        {
            yield return null;
            // The fraction rises from 0 to 1 as time runs out, fading the alpha to transparent.
            // For example, with 0.5 per hit and 0.25 left, the lerp sits at 0.5.
            _vignette.color = Color.Lerp(vinStartingCol, new Color(vinStartingCol.r, vinStartingCol.g, vinStartingCol.b, 0f), 1 - (damageVignetteAmount/_vignetteAddPerHit));
            damageVignetteAmount -= Time.deltaTime;
        }
    }

    private void GamePadInput()
    {
        var device = InputManager.ActiveDevice;
            
        // Stick values are used directly, with none of the smoothing KeyboardInput applies.
        var yawInput = device.LeftStick.X;
        var pitchInput = device.LeftStick.Y;

        var rollInput = 0f;

        if (InputManager.ActiveDevice.LeftBumper.IsPressed)
        {
            rollInput--;
        }
        if (InputManager.ActiveDevice.RightBumper.IsPressed)
        {
            rollInput++;
        }

        // The stored preference is read every frame, and any non-zero value inverts the pitch.
        bool invert = PlayerPrefs.GetInt("InvertYGamepadMay4", 0) != 0;

        _yawAmount = yawInput;
        _pitchAmount = pitchInput * (invert ? -1 : 1);
        _rollAmount = rollInput;

        var rightTriggerValue = device.RightTrigger.Value;
        var leftTriggerValue = device.LeftTrigger.Value;

        _bankAmount = -_maxBankAngle * yawInput;

        //Thrust and brake
        var accelerate = rightTriggerValue - leftTriggerValue;

        // The net trigger value picks the range. A positive value lerps from default toward max
        // speed and a negative one from default toward min. For example, right trigger 1 with left
        // 0.5 gives 0.5, halfway from default to max.
        var speed = accelerate > 0 ? Mathf.Lerp(_defaultSpeed, _maxSpeed, accelerate) : Mathf.Lerp(_defaultSpeed, _minSpeed, -accelerate);

        _speedAmount = speed;
    }

    private void KeyboardInput()
    {

        //Get YAW
        var turnInput = 0f;

        // Pressing both opposing keys cancels to 0, and the same holds for the pitch, roll and
        // thrust pairs.
        if (Input.GetKey(_keys._turnLeftKey))
        {
            turnInput--;
        }

        if (Input.GetKey(_keys._turnRightKey))
        {
            turnInput++;
        }

        //Get Pitch
        var pitchInput = 0f;

        if (Input.GetKey(_keys._pitchDownKey))
        {
            pitchInput--;
        }

        if (Input.GetKey(_keys._pitchUpKey))
        {
            pitchInput++;
        }

        //invert mouse settings
        pitchInput = PlayerPrefs.GetInt("InvertYMouseMay4", 0) != 0 ? pitchInput*-1 : pitchInput;

        //get the roll
        var rollInput = 0f;

        if (Input.GetKey(_keys._rollLeftKey))
        {
            rollInput--;
        }

        if (Input.GetKey(_keys._rollRightKey))
        {
            rollInput++;
        }

        // Releasing both keys of an axis snaps it to zero at once. While a key is held, the value
        // eases toward ±1. With smoothing 2 at 60 fps, each frame closes 1/120 of the gap.
        // Reversing direction eases through the old value instead of snapping.
        _yawAmount = turnInput == 0f ? 0f : Mathf.Lerp(_yawAmount, turnInput, Time.deltaTime/_arrowKeySmoothing);
        _pitchAmount = pitchInput == 0f ? 0f : Mathf.Lerp(_pitchAmount, pitchInput, Time.deltaTime / _arrowKeySmoothing);
        _rollAmount = rollInput == 0f ? 0f : Mathf.Lerp(_rollAmount, rollInput, Time.deltaTime / _arrowKeySmoothing);

        // Bank uses the raw key value, so it jumps to the full angle. The lerp on the model in
        // FixedUpdate smooths it visually.
        _bankAmount = -_maxBankAngle * turnInput;

        //Thrust and brake
        var accelerate = 0;

        if (Input.GetKey(_keys._thrustKey))
        {
            accelerate++;
        }

        if (Input.GetKey(_keys._brakeKey))
        {
            accelerate--;
        }

        // Here accelerate is only -1, 0 or 1, so the speed is exactly min, default or max.
        var speed = accelerate > 0 ? Mathf.Lerp(_defaultSpeed, _maxSpeed, accelerate) : Mathf.Lerp(_defaultSpeed, _minSpeed, -accelerate);

        _speedAmount = speed;
    }

    private void SetThrustShake()
    {
        // Recomputes raw thrust from the same inputs as the steering methods, so shake and engine
        // volume follow the triggers or keys with no smoothing.
        float thrust = 0;
        switch (Preferences.ControlScheme)
        {
            case ControlSchemes.Gamepad:

                var device = InputManager.ActiveDevice;
                var rightTriggerValue = device.RightTrigger.Value; //thrust
                var leftTriggerValue = device.LeftTrigger.Value; //brake

                thrust = rightTriggerValue - leftTriggerValue;
                break;
            case ControlSchemes.KeyboardAndMouse:

                //Thrust and brake
                if (Input.GetKey(_keys._thrustKey))
                {
                    thrust++;
                }

                if (Input.GetKey(_keys._brakeKey))
                {
                    thrust--;
                }
                break;

        }

        // Camera shake drops braking by clamping at zero, while the engine volume gets the signed
        // value.
        _followCamera.SetThrustShakeMag(thrust > 0 ? thrust : 0);
        _enginenoise.SetThrustVolume(thrust);
    }

    [SerializeField] private GameObject _explosionParticle;

    void Start ()
	{
	    _thisRigidbody = GetComponent<Rigidbody>();
	    // The first velocity uses _minSpeed. After that, FixedUpdate sets velocity from
	    // _speedAmount.
	    _thisRigidbody.velocity = transform.forward*_minSpeed;

	    //Damage vinette
        trails = GetComponentsInChildren<TrailRenderer>();
	    // Needs at least one TrailRenderer among the children.
	    initialTrailStart = trails[0].startWidth;
	    initialTrailEnd = trails[0].endWidth;
        vinStartingCol = _vignette.color;
	    // Keeps the vignette hidden until the first hit.
	    _vignette.color = new Color(vinStartingCol.r, vinStartingCol.g, vinStartingCol.b, 0f);

    }
	
	void Update ()
	{
		// Only one input path runs per frame. Any other scheme leaves the previous amounts
		// unchanged.
		switch (Preferences.ControlScheme)
		{
		    case ControlSchemes.Gamepad:
		        GamePadInput();
		        break;
            case ControlSchemes.KeyboardAndMouse:
		        KeyboardInput();
		        break;
		}
        SetThrustShake();
	}

    private void FixedUpdate()
    {
        //Set Rotation
        transform.localRotation *= Quaternion.AngleAxis(_pitchAmount * _maxPitchSpeed * Time.deltaTime, Vector3.right);
        // Rotations compose in local space, pitch then yaw then roll, each scaled to degrees per
        // second. Roll is negated, so positive input turns the other way about forward.
        transform.localRotation *= Quaternion.AngleAxis(_yawAmount * _maxYawSpeed * Time.deltaTime, Vector3.up);
        transform.localRotation *= Quaternion.AngleAxis(_rollAmount * -_maxRollSpeed * Time.deltaTime, Vector3.forward);

        //Set bank
        _shipModel.transform.localRotation = Quaternion.Lerp(_shipModel.transform.localRotation, Quaternion.AngleAxis(_bankAmount, Vector3.forward), 5f * Time.deltaTime);

        //Set Speed
        _thisRigidbody.velocity = transform.forward*_speedAmount;

        // Debris emission remaps speed from the min..max speed range onto min..max debris. At
        // exactly default speed, the separate normal rate is used instead.
        if (_debrisFlyThrough)
        {
            if (_speedAmount != _defaultSpeed)
            {
                _debrisFlyThrough.emissionRate = _speedAmount.Remap(_minSpeed, _maxSpeed, _minSpeedDebris,_maxSpeedDebris);
            }
            else
            {
                _debrisFlyThrough.emissionRate = _normalSpeedDebris;
            }

        }

        //Set trails width
        foreach (var trail in trails)
        {
            // With the default multipliers, each width is its base times 0.2 at _minSpeed and
            // times 1.5 at _maxSpeed.
            trail.startWidth = _speedAmount.Remap(_minSpeed, _maxSpeed, initialTrailStart * _trailMultiplierMin, initialTrailStart * _trailMultiplierMax);
            trail.endWidth = _speedAmount.Remap(_minSpeed, _maxSpeed, initialTrailEnd * _trailMultiplierMin, initialTrailEnd * _trailMultiplierMax);
        }

        //Set booster power
        foreach (var booster in _boosters)
        {
            // Booster power runs from 0 at minimum speed to 1 at maximum.
            booster.EnginePower = _speedAmount.Remap(_minSpeed, _maxSpeed, 0, 1);
        }
    }

    [SerializeField] private int _minSpeedDebris;
    [SerializeField] private int _normalSpeedDebris = 3;
    [SerializeField] private int _maxSpeedDebris = 50;
    [SerializeField] private ParticleSystem _debrisFlyThrough;

    /// <summary>
    /// Outside callers raise these counts through OnShotFired and OnTargetHit. They only feed
    /// Accuracy.
    /// </summary>
    private int _shotsFired;
    private int _shotsConnected;

    public void OnTargetHit()
    {
        _shotsConnected++;
    }


    public void OnShotFired()
    {
        _shotsFired++;
    }

    public void OnTurretKilled()
    {
        TurretsKilled++;
    }

    public void OnRyeFighterKilled()
    {
        RyeFightersKilled++;
    }
}
