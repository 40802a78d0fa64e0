/*
 * Owns the driving state machine. Awake registers the cruising and bump states, starts the machine
 * and enters Driving. Update ticks it, and OnDisable exits the current state.
 */
using UnityEngine;
using Engine.Systems.FSM;

public class DrivingSteering : MonoBehaviour
{
    public BobTheDriver Driver;
    public DynamicRoad Road;

    private StateMachine<DrivingStates, BaseDrivingState> _stateMachine = new StateMachine<DrivingStates, BaseDrivingState>();


    void Awake()
    {
        // The states capture Driver and Road when they are built, so both must be assigned before
        // Awake; reassigning them later does not reach the states.
        _stateMachine.AddState(DrivingStates.Driving, new DrivingState_Accelerate(Driver, Road));
        _stateMachine.AddState(DrivingStates.HittingBump, new DrivingState_ApprocahingBump(Driver, Road));

        _stateMachine.Run();
        _stateMachine.Goto(DrivingStates.Driving, false);
    }	

	void Update ()
    {
        _stateMachine.Update();
	}

    void OnDisable()
    {
        if (_stateMachine.CurrentStateObject != null)
            _stateMachine.CurrentStateObject.Exit();
    }
}
