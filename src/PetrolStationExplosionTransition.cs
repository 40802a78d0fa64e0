/*
 * Base for the explosion transitions. It holds the _transitionStarted flag that subclasses set to
 * run only once, exposes it through IsTransitioning, and defines two virtual no-op hooks.
 */
using UnityEngine;

public class PetrolStationExplosionTransition : MonoBehaviour
{
    [ExposedMethod("TransitionTest")]
    public string TestTransition = "Test Explode Transition";
    protected bool _transitionStarted;

    public bool IsTransitioning()
    {
        return _transitionStarted;
    }

    public virtual void TransitionTest() {}
    public virtual void StartExplosionTransitionSequence() {}
}
