/*
 * Something in the space battle that blaster bolts can destroy (turrets, rye fighters, shield
 * generators). TakeDamage takes hit points and tells whether that hit killed it; a killed target
 * runs OnKilled, which by default removes it from the scene.
 */
using UnityEngine;

public abstract class BlasterTarget : MonoBehaviour
{
	public enum TargetType
	{
		Turret,
		RyeFighter,
		ShieldGenerator
	}

	[SerializeField]
	private int _health = 100;

	[SerializeField]
	private bool _increasesAccuracy = true;

	public abstract TargetType Type { get; }

	/// <summary>Whether a player's hit on this target counts towards the player's accuracy.</summary>
	public bool IncreasesAccuracy
	{
		get { return _increasesAccuracy; }
	}

	public int Health
	{
		get { return _health; }
	}

	public bool IsDead
	{
		get { return _health <= 0; }
	}

	public bool TakeDamage(int amount)
	{
		if (IsDead)
		{
			return false;
		}

		_health -= amount;
		if (!IsDead)
		{
			return false;
		}

		OnKilled();
		return true;
	}

	protected virtual void OnKilled()
	{
		Destroy(gameObject);
	}
}
