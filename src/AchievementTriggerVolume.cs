/*
 * Unlocks the achievement named in the inspector when a collider on the "Toast" layer enters this
 * trigger, parsing the name into an LTAchievements value.
 */
using UnityEngine;

public class AchievementTriggerVolume : MonoBehaviour
{
	[SerializeField]
	private string _achievementName = null;
	
	protected void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer("Toast"))
		{
			GameServices.Try<AchievementsService>((service) =>
			{
				service.UnlockAchievement(_achievementName.ParseEnum<LTAchievements>());
			});
		}
	}
}
