/*
 * Marks itself collected on the first Collect call and broadcasts CollectableAquired; later calls
 * do nothing while Collected stays true.
 */
using UnityEngine;
using Engine.Messaging;
namespace ZenriVik
{
    public class Collectable : MonoBehaviour 
    {
        public bool Collected = false; 

        public void Collect()
        {
            if (Collected)
                return;

            Collected = true;
            LTGame.Broadcast(new CollectableAquired(this));
        }
	
    }
}
