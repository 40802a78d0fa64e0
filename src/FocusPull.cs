/*
 * Each frame aims the depth of field target at the explosion until the petrol explosion has
 * happened, then at the focus target.
 */
using UnityEngine;

public class FocusPull : MonoBehaviour {
    [SerializeField] private Transform _explosionTarget;
    [SerializeField] private Transform _focusTarget;
    [SerializeField] private PetrolExplosion _pe;
    [SerializeField] private DepthOfFieldTarget _dofTarget;

    // Update is called once per frame
    void Update () {
        if (_pe.hasExploded)
        {
            _dofTarget.Target = _focusTarget;
        }
        else
        {
            _dofTarget.Target = _explosionTarget;
        }
    }

}
