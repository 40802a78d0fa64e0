/*
 * Broadcasts BreadHitRoad with the bread's controller whenever a collider that BreadBody.Find
 * resolves to a bread body starts touching this surface.
 */
using Engine.Systems.FSM;
using UnityEngine;

public class BreadHitRoad : IStateSignal {

	public BreadControl Bread;
	public BreadHitRoad(BreadControl bread) {
		Bread = bread;
	}
}

public class MovingRoadSurface : MonoBehaviour {

	void OnCollisionEnter(Collision collision) {
		var body = BreadBody.Find(collision.collider);
		if(body != null) {
			ZenriVik.LTGame.Broadcast(new BreadHitRoad(body.Controller));
		}
	}
}
