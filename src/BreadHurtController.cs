/*
 * Drains the bread's edibility each frame by the summed hurt rate of its sections, scaled by a
 * ramp curve over how long hurting has lasted. It raises events when hurting starts or stops and
 * flashes the HUD edibility display while hurting. The first time edibility reaches zero, it
 * unlocks an achievement and broadcasts BreadBecameInedibleSignal.
 */
using UnityEngine;
using System.Linq;
using System;

public class BreadHurtController : MonoBehaviour
{
	[SerializeField]
	private BreadControl _bread;
	[SerializeField]
	private AnimationCurve _hurtRamp = AnimationCurve.Linear(0, 1, 1, 1);
	public float HurtRampDuration;
	bool achievementUnlocked;

	public event Action StartedHurting;
	public event Action StoppedHurting;

	private bool m_isHurting;
	public float HurtDuration { get { return m_hurtDuration; } }
	private float m_hurtDuration;
	public bool IsHurting
	{
		get { return m_isHurting; }
		set
		{
			// The events fire only when the state changes, not every frame.
			if (m_isHurting != value)
			{
				m_isHurting = value;

				if (value)
				{
					if (StartedHurting != null)
					{
						StartedHurting();
					}
				}
				else
				{
					if (StoppedHurting != null)
					{
						StoppedHurting();
					}
				}
			}
		}
	}

	void Update()
	{
		if (ZenriVik.LTGame.Instance.SceneManager.LoadedLTGameMode == LTGameMode.FreeRoam)
		{
			return;
		}

		// Hurt
		float hurtRateThisFrame = _bread.health.IsInvincible ? 0f : _bread.sections.Where(section => section.hurter != null).Sum(section => section.hurter.hurtRate);
		// Invincible bread gets a zero rate, so it counts as not hurting and its duration resets.
		IsHurting = hurtRateThisFrame > 0;

		if (IsHurting)
		{
			m_hurtDuration += Time.deltaTime;
		}
		else
		{
			m_hurtDuration = 0;
		}

		// Ramp over hurt duration.
		float hurtMultiplierFromRamp = _hurtRamp.Evaluate(m_hurtDuration / HurtRampDuration);
		// The curve is sampled at elapsed hurt time divided by HurtRampDuration. With the default
		// flat curve the multiplier stays 1. With a linear 0-to-1 curve and a 2-second ramp, one
		// second in it is 0.5.
		float hurtMultiplierClamped = Mathf.Clamp01(hurtMultiplierFromRamp);

		_bread.health.edibility.Percent -= !GameManager.Instance.inGame ? 0 : hurtRateThisFrame * hurtMultiplierClamped * Time.deltaTime;

		if (_bread.health != null && _bread.health.edibility <= 0f && !achievementUnlocked)
		{
			GameServices.Try<AchievementsService>(service => service.UnlockAchievement(LTAchievements.BecomeInedible));

			ZenriVik.LTGame.Broadcast(new BreadBecameInedibleSignal(_bread));
			achievementUnlocked = true;
		}
		if (IsHurting)
		{
			ZenriVik.LTGame.Instance.HUDView.FlashEdibility();
		}
		else
		{
			ZenriVik.LTGame.Instance.HUDView.StopFlashEdibility();
		}
	}
}
