/*
 * Plays a grade upgrade in one call by firing the same "Upgrade" trigger on an outer and an inner
 * animator, then starting tween 0 of a tween collection.
 */
using UnityEngine;

public class RampageGradeUIAnimator : MonoBehaviour
{        
    [SerializeField] private Animator _upgradeAnimator;
    [SerializeField] private Animator _upgradeInnerAnimator;
    [SerializeField] private UITweenCollection _upgradeTweens;

    [ExposedMethod("PlayUpgradeAnimation")]
    public string TestUpgradeAnimation = "PlayUpgradeAnimation";

    public void PlayUpgradeAnimation()
    {
        _upgradeAnimator.SetTrigger("Upgrade");
        _upgradeInnerAnimator.SetTrigger("Upgrade");
        _upgradeTweens.Play(0);
    }
}
