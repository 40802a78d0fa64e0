/*
 * Turret target for BlasterTarget. When killed, it deactivates every object listed as alive and
 * activates every object listed as dead.
 */
using UnityEngine;

public class TurbolaserHealth : BlasterTarget
{
    [SerializeField]
    private GameObject[] _aliveObjects;
    [SerializeField]
    private GameObject[] _deadObjects;

    public override TargetType Type
    {
        get { return TargetType.Turret; }
    }

    protected override void OnKilled()
    {
        foreach (var go in _aliveObjects)
        {
            go.SetActive(false);
        }

        foreach (var go in _deadObjects)
        {
            go.SetActive(true);
        }
    }
}
