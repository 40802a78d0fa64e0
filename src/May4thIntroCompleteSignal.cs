/*
 * A marker signal with no data, sent to the game state machine once the intro hands control to the
 * player.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class May4thIntroCompleteSignal : IStateSignal, ISignal {}
