/*
 * Models a thermostat that turns on once and then heats a gauge. TurnOn, called directly or by any
 * collision, rotates the dial 90 degrees on z and raises TurnedOn. While on, Update moves the
 * gauge from its start position to the max height over _heatUpTime, then wobbles it around the
 * max. HeatValue01 reports heating progress capped at 1, and Boiler reads it with IsThermostatOn.
 */
using System;
using UnityEngine;

public class ThermostatDial : MonoBehaviour
{
  [ExposedMethod("TurnOn")]
  public string TestTurnOn = "Turn On";

  [SerializeField]
  private bool _isThermostatOn;

  [SerializeField]
  private Transform _heatGaugeTransform;

  [SerializeField]
  private float _heatGaugeMaxY = 0.174f;

  [SerializeField]
  private float _heatUpTime = 0.5f;

  [SerializeField]
  private float _gaugeWobbleAmount = 0.05f;

  [SerializeField]
  private float _gaugeWobbleTime = 0.1f;

  private Vector3 _maxHeatPosition;
  private Vector3 _heatGaugeStartPosition;

  public float HeatValue01
  {
    get
    {
      // The last heating step can overshoot, as with 0.98 + 0.066 = 1.046, so the value is capped
      // at 1.
      return _heatUpT > 1 ? 1 : _heatUpT;
    }
  }

  public bool IsThermostatOn
  {
    get
    {
      return _isThermostatOn;
    }
  }

  private float _heatUpT;
  private float _gaugeWobbleT = 0;

  private float _currentWobbleAmount;

  public event Action<ThermostatDial> TurnedOn;

  public void TurnOn()
  {
    // The guard allows one rotation and one TurnedOn event per dial.
    if (_isThermostatOn)
      return;

    transform.Rotate(0, 0, 90f);
    _isThermostatOn = true;

    if (TurnedOn != null)
    {
      TurnedOn(this);
    }
  }

  /// <summary>
  /// Any collision turns the dial on, whatever the other object is.
  /// </summary>
  void OnCollisionEnter()
  {
    TurnOn();
  }

  void GaugeWobble()
  {
    if (_gaugeWobbleT < 1)
    {
      _gaugeWobbleT += (Time.deltaTime / _gaugeWobbleTime);
      // Each cycle lerps up or down from the max position by the current offset, and the next
      // cycle starts again from the max.
      _heatGaugeTransform.localPosition = Vector3.Lerp(_maxHeatPosition, _maxHeatPosition + Vector3.up * _currentWobbleAmount, _gaugeWobbleT);
    }
    else
    {
      _gaugeWobbleT = 0;
      // A new random offset is chosen only on the reset frame, and that frame does not move the
      // gauge.
      _currentWobbleAmount = UnityEngine.Random.Range(-_gaugeWobbleAmount, _gaugeWobbleAmount);
    }
  }

  void Start()
  {

    // The first wobble cycle uses the full positive amount.
    _currentWobbleAmount = _gaugeWobbleAmount;
    _heatGaugeStartPosition = _heatGaugeTransform.localPosition;
    // Only the local y is replaced; x and z keep the gauge's starting values.
    _maxHeatPosition = new Vector3(
      _heatGaugeTransform.localPosition.x, 
      _heatGaugeMaxY,
      _heatGaugeTransform.localPosition.z);
  }

  void Update()
  {
    if (_isThermostatOn)
    { 
      if (_heatUpT < 1)
      {

        // With the default 0.5 s at 60 fps each frame adds about 0.033, so heating takes about 15
        // frames.
        _heatUpT += (Time.deltaTime / _heatUpTime);
        _heatGaugeTransform.localPosition = Vector3.Lerp(_heatGaugeStartPosition, _maxHeatPosition, _heatUpT);
      }
      else
      {
        GaugeWobble();
      }
    }
  }
}
