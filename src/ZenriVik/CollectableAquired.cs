/*
 * State signal carrying the Collectable just collected; Collectable.Collect creates and broadcasts
 * it.
 */
using UnityEngine;
using Engine.Systems.FSM;

namespace ZenriVik
{
    public class CollectableAquired : IStateSignal
    {
        public Collectable Collectable;

        public CollectableAquired(Collectable collectable)
        {
            Collectable = collectable;
        }
    }
}
