/*
 * Base checkpoint trigger: while active, a bread body's first entry adds this checkpoint to that
 * racer's ClaimedCheckpoints, records the racer in m_users and broadcasts CheckpointReaced.
 * Subclasses supply visuals through the abstract members.
 */
using System.Collections.Generic;
using LunkerTools;
using UnityEngine;
using Edit;

public abstract class CheckpointMarkupBase : MonoBehaviour {

	public bool IsActive;

	private List<CircuitRacer> m_users = new List<CircuitRacer>();

	void OnTriggerEnter(Collider other) {

		if(IsActive && other.attachedRigidbody != null) {
			var body = BreadBody.Find(other);
			var bread = body == null ? null : body.GetComponent<CircuitRacer>();

			// Checking ClaimedCheckpoints first makes repeat entries by the same racer do nothing.
			if(bread != null && !bread.ClaimedCheckpoints.Contains(this)) {
				bread.ClaimedCheckpoints.Add(this);
				m_users.Add(bread);
				ZenriVik.LTGame.Broadcast(new CheckpointReaced(this, bread));
			}
		}
	}

	public virtual void Activate() {
		IsActive = true;
	}

	public virtual void Deactivate() {
		IsActive = false;
	}

	public abstract void HighlightAsNext();
	public abstract void Claim();
}
