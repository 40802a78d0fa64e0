/*
 * Turns off the main camera's Camera and AudioListener on start. Each frame it deactivates any
 * active object named DEBUG.
 */
using UnityEngine;

public class SpaceCinematicHack : MonoBehaviour {
	void Start () {
        ZenriVik.LTGame.Instance.MainCamera.GetComponent<AudioListener>().enabled = false;
        ZenriVik.LTGame.Instance.MainCamera.GetComponent<Camera>().enabled = false;

    }

    void Update()
    {
        if (GameObject.Find("DEBUG"))
        {
            GameObject.Find("DEBUG").SetActive(false);
        }
    }
}
