/*
 * The cracker bread's integrity in the cheese hunt, on the root rigidbody of its model. Each hard
 * fall (landing after falling for a while, or smashing a prop) cracks it: the integrity drops and
 * BreadCrackedFromFall is broadcast; when nothing is left BreadSmashed is broadcast and the hunt is
 * lost.
 */
using UnityEngine;
using ZenriVik;

public class CrackerbreadDamage : MonoBehaviour
{
	[SerializeField]
	private float _fallDamagePercent = 25f;

	[SerializeField]
	private float _minFallTimeForDamage = 0.75f;

	private float _lastFallTime;

	public float DamageLevelPercent { get; private set; }

	private BreadControl Bread
	{
		get
		{
			var body = GetComponent<BreadBody>();
			return body == null ? null : body.Controller;
		}
	}

	private void Awake()
	{
		DamageLevelPercent = 100f;
	}

	private void FixedUpdate()
	{
		var bread = Bread;
		if (bread == null || GameManager.Instance == null || !GameManager.Instance.inGame)
		{
			return;
		}

		if (bread.IsFalling)
		{
			_lastFallTime = bread.FallTime;
			return;
		}

		if (_lastFallTime >= _minFallTimeForDamage)
		{
			TakeFallDamage();
		}
		_lastFallTime = 0f;
	}

	public void TakeFallDamage()
	{
		if (DamageLevelPercent <= 0f)
		{
			return;
		}

		DamageLevelPercent = Mathf.Max(0f, DamageLevelPercent - _fallDamagePercent);
		LTGame.Broadcast(new BreadCrackedFromFall(Bread));
		if (DamageLevelPercent <= 0f)
		{
			LTGame.Broadcast(new BreadSmashed(Bread));
		}
	}
}
