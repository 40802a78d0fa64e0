/*
 * Offers a Complete method that records the epilogue as completed through LTProgress.
 */
using UnityEngine;

public class EpilogueCompleted : MonoBehaviour {

	public void Complete()
    {
        LTProgress.OnEpilogueCompleted();
    }
}
