using UnityEngine;

/// <summary>
/// Gives you an achievement on script start.
/// </summary>
public class UnlockAchievement : MonoBehaviour
{
    [SerializeField]
    private string _achievement = null;
    
    protected void Start()
    {
        var service = GameServices.Get<AchievementsService>();
        if (service != null)
        {
            service.UnlockAchievement(_achievement.ParseEnum<LTAchievements>());
        }
    }
}
