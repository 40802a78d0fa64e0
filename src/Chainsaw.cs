/*
 * The chainsaw prop. Its pull cord (a ChainsawChokeHold below it) powers it on, once: the objects
 * of the running saw (blade, exhaust) come on, the engine loop plays from the saw, and the
 * TurnOnChainsaw achievement unlocks.
 */
using UnityEngine;

public class Chainsaw : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _enableOnPowerOn = new GameObject[0];

	[SerializeField]
	private string _engineLoopSound = "ChainsawLoop";

	private bool m_poweredOn;
	private IAudioHandle m_engineLoop;

	public bool PoweredOn { get { return m_poweredOn; } }

	public void PowerOn()
	{
		if (m_poweredOn)
			return;

		m_poweredOn = true;

		foreach (GameObject go in _enableOnPowerOn)
		{
			if (go != null)
				go.SetActive(true);
		}

		GameServices.Try<IAudioService>(service =>
		{
			m_engineLoop = service.Play3DSoundFollowingTransform(_engineLoopSound, transform, true);
		});

		GameServices.Try<AchievementsService>(service => service.UnlockAchievement(LTAchievements.TurnOnChainsaw));
	}

	private void OnDestroy()
	{
		if (m_engineLoop != null && m_engineLoop.Active)
			m_engineLoop.StopAndDestroy();
	}
}
