/*
 * Plays two looping 3D sounds that follow this transform: an ambient flight loop and a thrust loop
 * that starts silent. StartEngines must run before SetThrustVolume or KillEngineSound, because
 * both dereference the handles it creates.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class PlayerEngineNoise : MonoBehaviour 
{
    IAudioHandle _flightLoop;
    IAudioHandle _thrustLoop;
    [SerializeField] float _thrustLoopMaxVolume;
    [SerializeField] float _thrustVolumeLerpRate = 2.0f;

    public void KillEngineSound()
    {
        _thrustLoop.StopAndDestroy();
        _flightLoop.StopAndDestroy();
    }

    public void StartEngines()
    {
        _flightLoop = GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("PlayerEngineAmbient", this.transform, true);
        _thrustLoop = GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("PlayerEngineThrust", this.transform, true);
        _thrustLoop.Volume = 0;
    }

    public void SetThrustVolume(float thrust)
    {
        // For positive thrust, the volume eases toward thrust × max by rate × delta per frame. For
        // example, thrust 0.5, max 1, rate 2 and delta 0.016 move it 3.2% of the way toward 0.5.
        // Zero or negative thrust cuts the volume to 0 at once.
        _thrustLoop.Volume = thrust > 0 ? Mathf.Lerp(_thrustLoop.Volume, thrust*_thrustLoopMaxVolume, _thrustVolumeLerpRate*Time.deltaTime) : 0;
    }
}
