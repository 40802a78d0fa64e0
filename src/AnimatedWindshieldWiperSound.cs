using UnityEngine;

/// <summary>
/// Play windshield wiper sound on animation events.
/// </summary>
public class AnimatedWindshieldWiperSound : MonoBehaviour
{
    public void OnWiperMovingDown()
    {
        GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("WindshieldWiperDown", transform);
    }

    public void OnWiperMovingUp()
    {
        GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("WindshieldWiperUp", transform);
    }
}
