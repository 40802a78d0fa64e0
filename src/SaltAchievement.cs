/*
 * Each physics step, unlocks KnockSaltDown once the bottom marker rises to or above the top marker
 * outside zero gravity, then destroys this object so it fires once.
 */
using ZenriVik;
using UnityEngine;

public class SaltAchievement : MonoBehaviour
{
    [SerializeField]
    private Transform _top = null;

    [SerializeField]
    private Transform _bottom = null;

	protected void FixedUpdate()
    {
        if (_bottom.position.y >= _top.position.y &&
            LTGame.Instance != null &&
            LTGame.Instance.CurrentLevel.GameMode != LTGameMode.ZeroGravity)
        {
			GameServices.Try<AchievementsService>((service) =>
			{
                service.UnlockAchievement(LTAchievements.KnockSaltDown);
			});

			Destroy(gameObject);
        }
    }
}
