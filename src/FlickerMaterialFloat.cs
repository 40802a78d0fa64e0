/*
 * Makes a float on this renderer's material flicker. At random intervals it lowers the starting
 * value by a random amount for a single frame, then restores it.
 */
using UnityEngine;

public class FlickerMaterialFloat : MonoBehaviour {
    [SerializeField] private string _propertyName;
    [SerializeField] private float _minFlickerAmount;
    [SerializeField] private float _maxFlickerAmount;
    [SerializeField] private float _minFlickerRate;
    [SerializeField] private float _maxFlickerRate;

    private Material mat;

    private float _flickerTimer;
    /// <summary>
    /// Starts at 0, so the first dip happens on the first frame with any elapsed time.
    /// </summary>
    private float _currentFlickerRate;
    private float _strtingValue;

    float RandomHeaterFlickerAmount()
    {
        return Random.Range(_minFlickerAmount, _maxFlickerAmount);
    }

    float RandomFlicker()
    {
        _flickerTimer += Time.deltaTime;
        if (_flickerTimer > _currentFlickerRate)
        {
            _flickerTimer = 0;
            // The rate is a wait in seconds, not a frequency; a 0.1 to 0.5 range gives a dip every
            // 0.1 to 0.5 seconds.
            _currentFlickerRate = Random.Range(_minFlickerRate, _maxFlickerRate);
            return RandomHeaterFlickerAmount();
        }
        return 0;
    }

    void Flicker()
    {
        float amt = RandomFlicker();
        mat.SetFloat(_propertyName, _strtingValue - amt);
    }

    void Start()
    {
        // Renderer.material gives this renderer its own copy, so objects sharing the material are
        // unaffected.
        mat = transform.GetComponent<Renderer>().material;
        // Captured once as the base that every dip is taken from.
        _strtingValue = mat.GetFloat(_propertyName);
    }


    void Update()
    {
        Flicker();
    }
}
