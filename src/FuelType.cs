/*
 * Each frame, also in edit mode, puts the material for the chosen fuel type on the nozzle
 * renderer, so inspector changes show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FuelType : MonoBehaviour {
    [SerializeField] private Material _breaded;
    [SerializeField] private Material _unbreaded;
    [SerializeField] private Material _yeastex;
	[SerializeField] private MeshRenderer _fuelNozzle;
	[SerializeField] private Fuel fType;

    void Update () {
	    // Fuel values other than these three leave the nozzle's material unchanged.
	    switch(fType)
        {
            case Fuel.breaded:
                _fuelNozzle.material = _breaded;
                break;

            case Fuel.unbreaded:
                _fuelNozzle.material = _unbreaded;
                break;

            case Fuel.yeastex:
                _fuelNozzle.material = _yeastex;
                break;
        }
	}
}
