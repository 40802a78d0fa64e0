/*
 * Tracks a racer's claimed and next checkpoints, and lets callers add a push to its bread
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircuitRacer : MonoBehaviour
{
    public List<CheckpointMarkupBase> ClaimedCheckpoints = new List<CheckpointMarkupBase>();

    public CheckpointMarkupBase NextCheckpoint;

    public void Boost(Vector3 force)
    {
        var bread = GetComponent<BreadBody>();
        // Boost does nothing when the object has no BreadBody.
        if (bread != null)
        {
            bread.Controller.ExplosiveForce += force;
        }
    }
}
