/*
 * Plays the bump event, then returns to cruising. On entry it stops acceleration and shakes the
 * bread's sway camera when present. After 0.4 s the driver clutches, both tail lights turn full
 * red and the road slows to 80. After 1.5 s the body hits the bump. One second later RestoreState
 * dims the lights, sets speed 150 and goes back to Driving.
 */
using UnityEngine;
using Engine.Systems.FSM;

public class DrivingState_ApprocahingBump : BaseDrivingState
{
    public DrivingState_ApprocahingBump(BobTheDriver driver, DynamicRoad road) : base(driver, road) { }
    protected override void OnEnter()
    {
        base.OnEnter();
        Driver.IsAccelerating = false;

        // Shake the camera
        if (ZenriVik.LTGame.Instance.Bread != null && ZenriVik.LTGame.Instance.Bread.Camera.SwayCamera != null)
        {
            ZenriVik.LTGame.Instance.Bread.Camera.SwayCamera.PlayShake(1, 2, 1);
        }

        Scheduler.Schedule(()=> 
        {
            if (Driver.Car.Body != null)
            {
                Driver.IsClutching = true;

                // set the tail lights to GLOW
                Color color = new Color(1, 0, 0, 1);
                Driver.Car.LeftTailLight.material.SetColor("_EmissionColor", color);
                Driver.Car.RightTailLight.material.SetColor("_EmissionColor", color);

                Road.MovementSpeed = 80;
            }
        }, .4f);

        Scheduler.Schedule(()=> 
        {
            if (Driver.Car.Body != null)
            {
                Driver.Car.Body.HitBump();


                // RestoreState is scheduled only here, so when Car.Body is null it never runs and
                // the machine stays in HittingBump.
                Scheduler.Schedule(RestoreState, 1f);
            }
        }, 1.5f);
    }

    private void RestoreState()
    {
        // set the tail lights back
        Color color = new Color(.5f, 0, 0, 1);
        Driver.Car.LeftTailLight.material.SetColor("_EmissionColor", color);
        Driver.Car.RightTailLight.material.SetColor("_EmissionColor", color);

        Road.MovementSpeed = 150;
        GotoState(DrivingStates.Driving, false);
    }

}
