/*
 * Flickers a light once it is switched on (EnableLight): at random intervals its intensity dips by
 * a random amount for a single frame, then goes back to the intensity it started with.
 */
using UnityEngine;

namespace ZenriVik
{
    public class LightFLicker : MonoBehaviour
    {
        [SerializeField] private Light _light;
        [SerializeField] private float _minFlickerAmount;
        [SerializeField] private float _maxFlickerAmount;
        [SerializeField] private float _minFlickerRate;
        [SerializeField] private float _maxFlickerRate;

        private bool _lightOn;
        private float _startingIntensity;
        private float _flickerTimer;
        private float _currentFlickerRate;

        private void Awake()
        {
            if (_light == null)
            {
                _light = GetComponent<Light>();
            }
            _startingIntensity = _light.intensity;
        }

        public void EnableLight()
        {
            _light.enabled = true;
            _lightOn = true;
        }

        private void Update()
        {
            if (!_lightOn)
            {
                return;
            }

            _flickerTimer += Time.deltaTime;
            if (_flickerTimer > _currentFlickerRate)
            {
                _flickerTimer = 0;
                _currentFlickerRate = Random.Range(_minFlickerRate, _maxFlickerRate);
                _light.intensity = _startingIntensity - Random.Range(_minFlickerAmount, _maxFlickerAmount);
            }
            else
            {
                _light.intensity = _startingIntensity;
            }
        }
    }
}
