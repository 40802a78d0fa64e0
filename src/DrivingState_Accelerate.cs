/*
 * Defines the base class for driving states, which holds the driver and road. Also defines the
 * cruising state, which sets the driver accelerating and, after a random wait, moves to
 * HittingBump.
 */
using UnityEngine;
using Engine.Systems.FSM;

public abstract class BaseDrivingState : State<DrivingStates>
{
    public BobTheDriver Driver;
    public DynamicRoad Road;

    public BaseDrivingState(BobTheDriver driver, DynamicRoad road)
    {
        Driver = driver;
        Road = road;
    }
}

public class DrivingState_Accelerate : BaseDrivingState
{
    public DrivingState_Accelerate(BobTheDriver driver, DynamicRoad road) : base(driver, road) { }
    protected override void OnEnter()
    {
        base.OnEnter();

        Driver.IsAccelerating = true;
        Driver.IsClutching = false;

        // The 8 to 18 second wait is rolled once per entry, so each return to this state gets a
        // new delay.
        float rate = UnityEngine.Random.Range(8f, 18f);
        Scheduler.Schedule(OnTick, rate);
    }

    void OnTick()
    {
        GotoState(DrivingStates.HittingBump, false);
    }
}
