/*
 * Breaks an egg on a collision faster than smashThreshold. It spawns a new ShatteredEgg at the
 * first contact, aligned to the contact normal, and can copy this egg's velocity and scale onto
 * it. It then broadcasts a SmashableSmashedSignal and destroys itself. The dead flag stops another
 * collision before destruction from spawning a second copy.
 */
using ZenriVik;
using UnityEngine;

public class SmashableEgg : MonoBehaviour, ISmashable
{
	[SerializeField]
	private Transform Root;
	public float smashThreshold;
	public Transform smashPoint;
	public ShatteredEgg smashedPrefab;
	public bool inheritScale;
	public bool inheritVelocity;
	private bool dead;

	[SerializeField]
	private string _maSoundFile;

	private Vector3 d_spawnPosition;

	public Collision Smasher { get; private set; }

	protected void OnCollisionEnter(Collision collision)
	{
		if(collision.relativeVelocity.magnitude > this.smashThreshold && !dead)
		{
			// LookRotation points the forward axis along the contact normal. The extra 90 degrees
			// about x then turns the piece's up axis onto that normal.
			var shatterRot = Quaternion.LookRotation(collision.contacts[0].normal) * Quaternion.Euler(90, 0, 0);

			var shatterPos = collision.contacts[0].point;
			// The raw contact point is replaced by the closest point on the other collider's
			// bounds.
			shatterPos = collision.collider.ClosestPointOnBounds(collision.contacts[0].point);

			if (this._maSoundFile != string.Empty)
			{
				GameServices.Try<IAudioService>(service => service.Play3DSoundAtPosition(this._maSoundFile, smashPoint.position));
			}

			this.dead = true;

			var shattered = (ShatteredEgg)Instantiate(this.smashedPrefab, shatterPos, shatterRot);

			shattered.EggBase.transform.AlignPositionByChild(shattered.CentreBase, shatterPos, shatterRot);

			this.d_spawnPosition = shatterPos;

			if (Root != null)
			{
				shattered.EggBase.transform.parent = this.Root;	
			}
			

			// Every piece gets the egg's velocity when inheritVelocity is set; otherwise pieces
			// keep their own.
			foreach(var r in shattered.GetComponentsInChildren<Rigidbody>())
			{
				if(inheritVelocity) r.velocity = GetComponent<Rigidbody>().velocity;
			}

			if(inheritScale)
			{
				shattered.EggBase.transform.localScale = transform.localScale;
			}
			this.Smasher = collision;
			LTGame.Broadcast(new SmashableSmashedSignal(this, this.transform, shattered.transform));
			Destroy(this.gameObject);
		}
	}

	private void OnDrawGizmos()
	{
	    // Draws only after a smash has recorded a spawn position; a zero vector is treated as
	    // none.
	    if (this.d_spawnPosition == Vector3.zero) return;

		Gizmos.color = new Color(1, 1, 0, .25f);
		Gizmos.DrawSphere(this.d_spawnPosition, 0.2f);
	}
}
