/*
 * Empty signal type with no data, implementing both IStateSignal and ISignal.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class IntroQuoteFadedSignal : IStateSignal, ISignal
{
    public IntroQuoteFadedSignal() {
    }
}
