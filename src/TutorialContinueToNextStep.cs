/*
 * Marker signal that tells TutorialPlayState to show the current step's panel.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class TutorialContinueToNextStep : IStateSignal
{
}
