/*
 * Triggers the petrol explosion flash and plays the laser charge and fire sounds, keeping the
 * charge handle so firing can cut it off.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class ExplosionHandler : MonoBehaviour {

    [SerializeField] private PetrolExplosion pe;

    IAudioHandle _charge;

    public void DoExplosion()
    {
        pe.DoFlash();
    }

    public void PlayLaserChargeSound()
    {
        _charge = AudioService.PlayUISound("PetrolStationLaserCharge");
    }

    public void PlayLaserFireSound()
    {
        // Needs PlayLaserChargeSound to have run first, since _charge is only set there.
        if (_charge.Active)
            _charge.StopAndDestroy();

        AudioService.PlayUISound("PetrolStationLaserFire");
    }
}
