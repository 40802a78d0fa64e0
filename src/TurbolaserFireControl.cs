/*
 * Turret that acts while its target is within _attackRange. It turns its base horizontally toward
 * the target, pitches its barrels to match and fires its child Gun components when the barrels
 * point close enough. With no target assigned, it defaults to the rigidbody root of LTGame's
 * Bread. A countdown timer spaces the shots. Linked fire shoots every gun at once and waits a full
 * interval. Alternating fire shoots one gun at a time and divides the interval by the gun count.
 * Each shot starts a recoil coroutine on the gun's parent and plays a positional laser sound.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class TurbolaserFireControl : MonoBehaviour {
	
	[SerializeField] private float _fireInterval = 1f;
	[SerializeField] private float _fireIntervalRandomness;
	[SerializeField] private float _attackRange = 60f;
	[SerializeField] private float _rotateSpeed = 10f;
	/// <summary>
	/// Minimum dot product between the barrel forward and the target direction. At 0.7, the target
	/// may be about 45.6 degrees off axis.
	/// </summary>
	[SerializeField] private float _inSightsThreshold = 0.7f;
	[SerializeField] private bool _linkedFire = true;
	[SerializeField] private Transform _target, _barrels;
	[SerializeField] private bool _ignoreXLimit;
	private float _fireTimer;
	private Gun[] _guns;
    private int _gunIndex;

    [SerializeField] private float _recoilAmount;
    [SerializeField] private AnimationCurve _barrelRecoilCurve;

    private bool CheckForTargetInRange()
	{
	    // With no Bread, the turret neither turns nor fires.
	    if (!LTGame.Instance.Bread)
	    {
	        return false;
	    }

	    if (!_target)
	    {
	        _target = LTGame.Instance.Bread.rootRb.transform;
	    }

		if(Vector3.Distance(transform.position, _target.position) < _attackRange)
		{
			return true;
		}
		
		return false;
	}
	
	private void TurnToTargetIfInRange()
	{
		if(CheckForTargetInRange())
		{
			//calc where fighter is, not where it will be
            var targetPos = new Vector3(_target.position.x, transform.position.y, _target.position.z);
            // The target's height is flattened to the turret's own, so the base only yaws and the
            // barrels handle pitch.
            var targetDir = targetPos - transform.position;

			//Look towards desired position and lerp
			var desiredRotQ = Quaternion.LookRotation(targetDir, transform.up);
			// The factor _rotateSpeed * deltaTime closes that fraction of the gap each frame. At
			// 10 and 60 fps, that is about one sixth.
			transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotQ, _rotateSpeed * Time.deltaTime);

		    AimGuns();
		}
	}
	
	private void AimGuns()
	{
	    // The barrels are left alone when the target is below the turret's plane, where the dot
	    // with its up is negative, unless _ignoreXLimit is set.
	    if (!(Vector3.Dot(transform.up, _target.position - transform.position) >= 0) && !_ignoreXLimit)
	    {
	        return;
	    }

        Vector3 targetDir = _target.position - _barrels.transform.position;

        Quaternion desiredRotQ = Quaternion.LookRotation(targetDir);
        // Only the pitch of the look rotation is applied, and the barrels keep their current yaw
        // and roll.
        Vector3 desiredAngles = new Vector3(desiredRotQ.eulerAngles.x, _barrels.eulerAngles.y, _barrels.eulerAngles.z);
        _barrels.eulerAngles = desiredAngles;
	}

	private bool TargetInSights()
	{
	    if (!_target)
	    {
	        return false;
	    }

	    Vector3 dirToTarget = (_target.position - _barrels.position).normalized;

		return (Vector3.Dot(_barrels.forward, dirToTarget) > _inSightsThreshold && CheckForTargetInRange());
	}

    private IEnumerator BarrelRecoil(Transform barrel, float duration)
    {
        float t = 0;

        // t runs from 0 to 1 over duration seconds. The curve value becomes the barrel's local z.
        while (t < 1)
        {
            float newZ = _barrelRecoilCurve.Evaluate(t);
            barrel.localPosition = new Vector3(barrel.localPosition.x, barrel.localPosition.y, newZ);

            t += Time.deltaTime / duration;
            yield return null;
        }
    }

    private void Fire()
    {
        var audioService = GameServices.Get<IAudioService>();

        if (_linkedFire)
        {
            foreach (var gun in _guns)
            {
                gun.Fire();
                // The timer is re-rolled for each gun, so the last gun's random value sets the
                // wait.
                _fireTimer = (_fireInterval + Random.Range(-_fireIntervalRandomness, _fireIntervalRandomness));
                StartCoroutine(BarrelRecoil(gun.transform.parent, _fireTimer));
                audioService.Play3DSoundFollowingTransform("GenericLaser", gun.transform);
            }
        }
        else
        {
            _guns[_gunIndex].Fire();
            // For example, an interval of 1 with 4 guns and no randomness fires one gun every 0.25
            // seconds, cycling the index.
            _fireTimer = (_fireInterval + Random.Range(-_fireIntervalRandomness, _fireIntervalRandomness)) / _guns.Length;
            audioService.Play3DSoundFollowingTransform("GenericLaser", _guns[_gunIndex].transform);
            StartCoroutine(BarrelRecoil(_guns[_gunIndex].transform.parent, _fireTimer));

            _gunIndex++;
            if (_gunIndex == _guns.Length)
            {
                _gunIndex = 0;
            }
        }
    }
	
	private void UpdateTimer()
	{
		// The timer stops counting once it reaches zero or below, and firing waits for
		// TargetInSights. A turret kept waiting therefore shoots as soon as it aims true.
		if(_fireTimer >= 0)
		{	
			_fireTimer -= Time.deltaTime;
		}
		
		if(_fireTimer <= 0 && TargetInSights())
		{
			//Fire
			Fire();
		}
	}
	
	void Start()
	{
		// Guns are gathered once here, and each gun's parent transform is what recoils.
		_guns = GetComponentsInChildren<Gun>();
	}
	
	void Update ()
	{	
		UpdateTimer();
		
		TurnToTargetIfInRange();
	}
}
