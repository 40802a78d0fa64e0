/*
 * Base animation notifier: Handle forwards the target to OnTrigger, which subclasses override.
 */
using UnityEngine;

public class AnimNotify : MonoBehaviour, IAnimNotify
{
  public void Handle(GameObject target)
  {
    OnTrigger(target);
  }

  protected virtual void OnTrigger(GameObject target) {}
}
