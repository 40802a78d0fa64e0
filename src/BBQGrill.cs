/*
 * Runs a grill that starts cold and is lit on demand. Start disables the burner collider, sets the
 * coal material's emission to zero and hides every fire object. IgniteBbq enables the collider,
 * shows the fire objects and their particle children, starts the HeatCoals coroutine and plays the
 * lighting and crackling sounds. The burner collider's enabled flag is the only record that the
 * grill is lit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBQGrill : MonoBehaviour
{
  [ExposedMethodAttribute("IgniteBbq")]
  public string igniteBbq = "Ignite BBQ";
  
  [SerializeField]
  Collider _grillBurner;

  [SerializeField]
  List<GameObject>_fireParticles;

  [SerializeField]
  Material _coalMaterial;

  [SerializeField]
  float _coalHeatTime;

  [SerializeField]
  float _coalHeatEmissionStrength;
  
  void Start()
  {
    _grillBurner.enabled = false;
    _coalMaterial.SetFloat("_EmissionLM", 0);
    foreach (var fireGameObject in _fireParticles)
    {
      fireGameObject.SetActive(false);
    }
  }

  public void IgniteBbq()
  {
    // An enabled burner means the grill is already lit, so repeat calls start no second coroutine
    // or second set of sounds.
    if (_grillBurner.enabled) return;
    _grillBurner.enabled = true;
    foreach (var fireParticle in _fireParticles)
    {
      fireParticle.SetActive(true);
      // Passing true includes inactive children, so particle systems disabled in the prefab are
      // switched on as well.
      foreach (var particleSystem in fireParticle.GetComponentsInChildren<ParticleSystem>(true))
      {
        particleSystem.gameObject.SetActive(true);
      }
    }

    StartCoroutine(HeatCoals());
    var audio = GameServices.Get<IAudioService>();
    audio.Play3DSoundFollowingTransform("BBQLit", gameObject.transform);
    audio.Play3DSoundFollowingTransform("FireCracklingLoop", gameObject.transform, true);
  }

  IEnumerator HeatCoals()
  {
    var heatT = 0f;
    
    while (heatT < 1f)
    {
      // The step is a fraction of the heat time: with _coalHeatTime 2 at 60 fps, each frame adds
      // about 0.0083, so full emission comes after about 120 frames.
      heatT += (Time.deltaTime / _coalHeatTime);

      var lerpedHeat = Mathf.Lerp(0, _coalHeatEmissionStrength, heatT);
      
      _coalMaterial.SetFloat("_EmissionLM", lerpedHeat);

      yield return null;
    }
  }
}
