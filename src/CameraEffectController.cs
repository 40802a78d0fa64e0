using UnityEngine;

/// <summary>
/// The main camera's screen effects: the fish-eye lens, the depth of field, and the look of the space transition.
/// </summary>
public class CameraEffectController : MonoBehaviour
{
    public FishEyePostEffect FishEyeEffect;
    public Behaviour DepthOfFieldEffect;
    public Behaviour SpaceTransitionEffect;

    private bool m_depthOfFieldOn;
    private bool m_inSpaceTransition;

    public bool DepthOfFieldOn
    {
        get { return m_depthOfFieldOn; }
        set
        {
            m_depthOfFieldOn = value;
            if (DepthOfFieldEffect != null)
            {
                DepthOfFieldEffect.enabled = value;
            }
        }
    }

    public bool InSpaceTransition
    {
        get { return m_inSpaceTransition; }
        set
        {
            m_inSpaceTransition = value;
            if (SpaceTransitionEffect != null)
            {
                SpaceTransitionEffect.enabled = value;
            }
        }
    }
}
