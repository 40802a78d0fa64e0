/*
 * Lights matches by contact and lets lit matches light the grill. A match starts with its flame
 * hidden. Touching a BBQMatchBoxStrip lights it, touching a lit match lights an unlit one, and a
 * lit match touching a BBQGrill calls IgniteBbq. The public _ignited field is how one match reads
 * another's state.
 */
using UnityEngine;

public class BBQMatch : MonoBehaviour
{
  [SerializeField]
  GameObject _fireParticle;
  
  void Start()
  {
    _fireParticle.SetActive(false);
  }

  void OnTriggerEnter(Collider collision)
  {
    if (collision.gameObject.GetComponent<BBQGrill>())
    {
      if (_ignited)
      {
        collision.gameObject.GetComponent<BBQGrill>().IgniteBbq();
      }
    }

    if (collision.gameObject.GetComponent<BBQMatch>())
    {
      // An unlit match catches only from a match that is already burning, so two unlit matches
      // touching do nothing.
      if (!_ignited && collision.gameObject.GetComponent<BBQMatch>()._ignited)
      {
        LightMyFire();
      }
    }

    if (collision.gameObject.GetComponent<BBQMatchBoxStrip>())
    {
      LightMyFire();
    }
  }

  void LightMyFire()
  {
    // The guard keeps the flame and the "MatchLit" sound to the first lighting only.
    if (!_ignited)
    {
      _ignited = true;
      _fireParticle.SetActive(true);
      
      GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("MatchLit", gameObject.transform);
    }
  }

  /// <summary>
  /// Stops particle emission and sets light intensity to zero instead of hiding the object, so
  /// particles already emitted finish their lifetimes; _ignited is left true.
  /// </summary>
  void DeLightMyFire()
  {
    var particles = _fireParticle.GetComponentsInChildren<ParticleSystem>();
    var lights = _fireParticle.GetComponentsInChildren<Light>();

    foreach(var particle in particles)
    {
      particle.enableEmission = false;
    }
    foreach(var light in lights)
    {
      light.intensity = 0;
    }

    if (_fireParticle.GetComponentInChildren<BreadTextureEffector>())
    {
      _fireParticle.GetComponentInChildren<BreadTextureEffector>().enabled = false;
    }
  }

  [HideInInspector]
  public bool _ignited = false;
}
