/*
 * Each frame, shows the listed objects once the epilogue is completed or debug is on, and hides
 * them otherwise.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EpilogueCompleteEnable : MonoBehaviour {
    [SerializeField] private bool _debug;
    [SerializeField] private GameObject[] _gosToShow;

    private bool epiCompleted;

    void Start() {
        // Read only once at start, so a completion during this scene shows nothing until Start
        // runs again.
        epiCompleted = LTProgress.HasEpilogueBeenCompleted;
	}
	
	// Update is called once per frame
	void Update () {
        if(_debug || epiCompleted)
        {
            foreach(GameObject go in _gosToShow)
            {
                go.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject go in _gosToShow)
            {
                go.SetActive(false);
            }
        }
	}
}
