/*
 * Splits a bagel by making its child rigidbodies dynamic and pushing the first two apart, with a
 * sound and particles; Sleep makes every piece kinematic again and resets it to its identity local
 * pose.
 */
using UnityEngine;
using Engine;

public class BagelSplit : MonoBehaviour
{
	public float ExplosiveForce = 1f;
	public ParticleSystem SliceParticles;
	public Rigidbody[] RigidBodies
	{
		get
		{
			// Searches the children, including inactive ones, on every access, so Wake runs the
			// search three times.
			return GetComponentsInChildren<Rigidbody>(true);
		}
	}

	public void Wake()
	{
		foreach(var rb in RigidBodies)
		{
			rb.isKinematic = false;
		}

		// Needs at least two child rigidbodies: the first is pushed down and the second up, along
		// their own axes.
		RigidBodies[0].AddRelativeForce (-Vector3.up * ExplosiveForce,ForceMode.Impulse);
		RigidBodies[1].AddRelativeForce (Vector3.up * ExplosiveForce,ForceMode.Impulse);

		GameServices.Try<IAudioService>(service =>
		{
			service.Play2DSound("BagelSlice");
		});

		SliceParticles.Play ();
	}

	public void Sleep()
	{
		SliceParticles.Stop ();
		foreach(var rb in RigidBodies)
		{
			rb.isKinematic = true;
			rb.transform.localPosition = Constants.Vector3.Zero;
			rb.transform.localRotation = Constants.Quaternion.Identity;
			rb.transform.localScale = Constants.Vector3.One;
		}
	}
}
