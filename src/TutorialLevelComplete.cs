/*
 * Marker signal for a finished tutorial; TutorialPlayState ends the level.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class TutorialLevelComplete : IStateSignal
{
}
