/*
 * When a particle hits an object that carries GasStationPetrolSpill, ignites the spill at the
 * first collision point and then removes this component, so this component causes only one
 * ignition.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class SparkCollision : MonoBehaviour
{
    protected void OnParticleCollision(GameObject collision)
    {
        GasStationPetrolSpill gasSpill = collision.GetComponent<GasStationPetrolSpill>();
        if (gasSpill != null)
        {

            ParticleSystem ps = GetComponent<ParticleSystem>();
            int numCollisionEvents = ps.GetSafeCollisionEventSize();
            ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[numCollisionEvents];
            ps.GetCollisionEvents(collision, collisionEvents);

            gasSpill.Ignition(collisionEvents[0].intersection);

            Object.Destroy(this);
        }

    }
}
