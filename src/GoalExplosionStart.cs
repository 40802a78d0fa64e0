/*
 * Serves goal-mode explosion events: it shakes the game camera with the configured amount,
 * duration and fade, and passes explode and reset requests on to a plate component.
 */
using UnityEngine;
using System;
using ZenriVik;

public class GoalExplosionStart : MonoBehaviour
{
	[SerializeField]
	PlateSplosion ps;
    public float cameraShakeDuration;
    public float cameraShakeAmount;
    public float cameraShakeFade;

    public void TriggerShake()
    {
        LTGame.Instance.Bread.Camera.ShakeCamera.PlayShake(cameraShakeAmount, cameraShakeDuration, cameraShakeFade);
    }

    public void TriggerExplosion(Action callback)
	{
		// The plate always explodes at the APlusPlus grade, and the caller's callback is passed
		// through unchanged.
		this.ps.ExplodePlate(EGrades.APlusPlus, callback);
	}


    public void ResetExplosion()
    {
        this.ps.ResetShards();
    }
}
