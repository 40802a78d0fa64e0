/*
 * On the first BreadHitRoad signal, sets the road to displace the car and stop recycling, knocks
 * the bread back, then unsubscribes so later hits are ignored.
 */
using UnityEngine;

public class BreadRoadKill : MonoBehaviour 
{
    public DynamicRoad Road;
    public float ImpactForce = 10;
	// Use this for initialization
	void Awake () 
    {
       ZenriVik.LTGame.ListenForSignal<BreadHitRoad>(OnBreadHitRoad);
	}

    void OnDestroy ()
    {
        ZenriVik.LTGame.UnListenForSignal<BreadHitRoad>(OnBreadHitRoad);
    }

    void OnBreadHitRoad(BreadHitRoad breadHitRoad)
    {
        Road.DisplaceCar = true;
        Road.RecycleRoad = false;
        // With ImpactForce 10 the impulse is (0, 10, -1): only the up part is scaled.
        breadHitRoad.Bread.Model.RootRigidbody.AddForce(-Vector3.forward + Vector3.up * ImpactForce, ForceMode.Impulse);

        ZenriVik.LTGame.UnListenForSignal<BreadHitRoad>(OnBreadHitRoad);
    }
}
