/*
 * State signal carrying the BobTheDriver that the bread touched.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
public class BreadTouchedBobSignal : IStateSignal 
{
    public BobTheDriver Bob;

    public BreadTouchedBobSignal(BobTheDriver bob)
    {
        this.Bob = bob;
    }
}
