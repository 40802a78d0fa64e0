/*
 * An empty marker signal. GameState.OnSignal matches handlers to it purely by its type.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class PresentedOnPlateSignal : IStateSignal
{
}
