/*
 * Gives a component an upgrade-animation entry point and a serialized Animator reference.
 */
using UnityEngine;

public class RampageGradeOuterGlowAnimator : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    public void PlayUpgradeAnimation()
    {
    }
}
