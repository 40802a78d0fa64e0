/*
 * Drives the boiler's gauge, burners and effects from a ThermostatDial. Awake subscribes to the
 * dial's TurnedOn event, which starts a looping sound half a second later. Start records the
 * needle's starting z angle and hides the heat haze. While the dial reports on, each Update
 * activates and plays the haze, rotates the needle in proportion to HeatValue01 and scales every
 * burner's rate and strength by the same value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boiler : MonoBehaviour
{
  [SerializeField]
  private Transform _heatNeedle;
  
  [SerializeField]
  private ThermostatDial _thermostatDial;
  
  [SerializeField]
  private BreadTextureEffector[] _burners;
  
  [SerializeField]
  private float _burnRate;
  
  [SerializeField]
  private float _burnStrength;
  
  [SerializeField]
  private ParticleSystem _heatHaze;

  [SerializeField]
  private float _needleZRotationRange = 90;

  [SerializeField]
  private float _needleWobbleAmount = 1;

  [SerializeField]
  private float _needleWobbleTime = 0.1f;

  /// <summary>
  /// Captured once in Start; every needle angle is this base plus an offset.
  /// </summary>
  private float _startNeedleZRotation;
  private float _needleWobbleT = 0;
  private float _currentWobbleAmount;

  private void SetBurnersValues()
  {
    foreach (var burner in _burners)
    {
      // Burner values scale linearly with the dial: _burnRate 2 with HeatValue01 0.5 gives a burn
      // rate of 1.
      burner.burnRate = _burnRate * _thermostatDial.HeatValue01;
      burner.burnStrength = _burnStrength * _thermostatDial.HeatValue01;
    }
  }

  private void SetNeedleRotation()
  {
    // With a start of 0 and the default 90 range, HeatValue01 0.5 gives 45 degrees and 1 gives 90.
    var newRotation = _startNeedleZRotation + (_needleZRotationRange * _thermostatDial.HeatValue01);
    // Only z changes; x and y are copied from the current world-space angles.
    _heatNeedle.eulerAngles = new Vector3(
      _heatNeedle.eulerAngles.x, 
      _heatNeedle.eulerAngles.y,
      newRotation);
  }

  private void NeedleWobble()
  {
    if (_needleWobbleT < 1)
    {
      _needleWobbleT += (Time.deltaTime / _needleWobbleTime);
      var newRotation = _startNeedleZRotation + Mathf.Lerp(_needleZRotationRange, _needleZRotationRange + _currentWobbleAmount, _needleWobbleT);
      _heatNeedle.eulerAngles = new Vector3(
        _heatNeedle.eulerAngles.x, 
        _heatNeedle.eulerAngles.y,
        newRotation);
    }
    else
    {
      _needleWobbleT = 0;
      _currentWobbleAmount = Random.Range(-_needleWobbleAmount, _needleWobbleAmount);
    }
  }
  
  private void Awake()
  {
    // Subscribing in Awake hooks the event before any Start runs.
    _thermostatDial.TurnedOn += OnThermostatTurnedOn;
  }

  private void OnThermostatTurnedOn(ThermostatDial thermostatDial)
  {
    StartCoroutine(StartBoilerRoutine());
  }

  private IEnumerator StartBoilerRoutine()
  {
    // The loop sound follows the turn-on after a fixed half-second delay.
    yield return new WaitForSeconds(0.5f);
    var audio = GameServices.Get<IAudioService>();
    audio.Play3DSoundAtPosition("BoilerLoop", transform.position, true);
  }
  
  void Start()
  {
    _currentWobbleAmount = _needleWobbleAmount;
    _startNeedleZRotation = _heatNeedle.eulerAngles.z;
    // The haze stays hidden until Update sees the thermostat on.
    _heatHaze.gameObject.SetActive(false);
  }
  
  void Update()
  {
    if (_thermostatDial.IsThermostatOn)
    {
      // Both checks keep SetActive and Play from running every frame; Play also resumes the haze
      // if something stopped it.
      if (!_heatHaze.gameObject.activeInHierarchy)
      {
        _heatHaze.gameObject.SetActive(true);
      }

      if (!_heatHaze.isPlaying)
      {
        _heatHaze.Play();
      }
      if (_thermostatDial.HeatValue01 <= 1)
      {
        SetNeedleRotation();
        SetBurnersValues();
      }
      else
      {
        NeedleWobble();
      }
    }
  }

  /// <summary>
  /// Update activates and plays the new system on its next pass while the thermostat is on; the
  /// previous system is left as it is.
  /// </summary>
  public void SetHeatHaze(ParticleSystem newHeatHaze)
  {
    _heatHaze = newHeatHaze;
  }
}
