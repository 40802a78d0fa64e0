/*
 * Shows how a component declares a custom context with UserInputInterface and reads keys through
 * it. Awake fetches the context from the required UserInputInterface. Start, which Unity runs
 * after Awake, replaces that context with a new TestContext and declares the new one.
 */
using UnityEngine;

using Engine.Input;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;
using Engine.Input.Devices.XBox360;

[RequireComponent(typeof(UserInputInterface))]
public class InputAPIExamples : MonoBehaviour
{
    #region Context implementation

    public class TestContext : InputContext
    {
        public TestContext()
        {
            // Access limited to some custom criteria
            AddCriteria(() => InputDevices.Keyboard.Key(KeyCode.Space).IsHeld);
        }
    }

    #endregion

    [SerializeField]
    private UserInputInterface _input;

    private TestContext _context;

    private void Start()
    {
        _context = new TestContext();
        _input.DeclareContext(_context);
    }

    private void Update()
    {
        // Simple checking input
        if(_context.Keyboard.Key(KeyCode.A).JustPressed)
        {

        }
    }

    // UNITY CALLS

    private void Awake()
    {
        _input = GetComponent<UserInputInterface>();
        _context = _input.Context<TestContext>();
    }
}
