/*
 * Something an animation event can notify: AnimEventListener hands it the listener's Target, and
 * callbacks listen by the notifier's type.
 */
using UnityEngine;

public interface IAnimNotify
{
  void Handle(GameObject target);
}
