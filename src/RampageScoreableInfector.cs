using Engine.Systems.FSM;
using ZenriVik;
using UnityEngine;

/// <description>
/// Simple monobehaviour that determines whether the
/// game object this is placed on can receive points for
/// the Rampage game mode.
/// </description>
/// <remarks>
/// After the object has been hit once, it can no longer
/// achieve points.
/// </remarks>
public class RampageScoreableInfector : MonoBehaviour
{
    private const float ScoreVelocityThreshold = 4f;

    private bool _scored;

    protected void OnCollisionEnter(Collision collision)
    {
        OnCollision(collision);
    }

    protected void OnCollisionStay(Collision collision)
    {
        OnCollision(collision);
    }

    private void OnCollision(Collision collision)
    {
        var hitHard = collision.relativeVelocity.sqrMagnitude > ScoreVelocityThreshold * ScoreVelocityThreshold;

        if (hitHard && !_scored)
        {
            if (gameObject.layer != LayerMask.NameToLayer("Toast"))
            {
                Score(collision.contacts[0].point);
            }
        }

        var rigidBody = collision.rigidbody;
        if (rigidBody != null)
        {
            // Don't burden other objects with this script if they don't need to be scored
            if (rigidBody.gameObject.layer == LayerMask.NameToLayer("Dynamic"))
            {
                if (rigidBody.GetComponent<RampageScoreableInfector>() == null)
                {
                    var infector = rigidBody.AddComponent<RampageScoreableInfector>();

                    if (hitHard)
                    {
                        infector.Score(collision.contacts[0].point);
                    }
                }
            }
        }
    }

    private void Score(Vector3 contactPoint)
    {
        _scored = true;
        LTGame.Broadcast(new RampageImpactScoreSignal(contactPoint));
    }
}

/// <description>
/// Signal sent when scoreables have been hit by a sufficient
/// velocity as to give the parent object points.
/// </description>
public class RampageImpactScoreSignal : IStateSignal
{
    public readonly Vector3 ImpactPosition;

    public RampageImpactScoreSignal(Vector3 position)
    {
        ImpactPosition = position;
    }
}
