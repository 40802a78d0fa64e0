using System;

/// <summary>
/// Watches the input for one gesture; updated every frame by the GestureEngine, notifies its
/// handlers when the gesture is made.
/// </summary>
public interface IGestureListener
{
	event Action<Engine.Input.InputGesture> Handlers;

	bool IsPerforming { get; }

	void Update();
}
