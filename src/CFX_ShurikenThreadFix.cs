//Use this script in your code to fix the slow load of embers in the first frame
//On awake it disables ember's emission and waits for one frame to activate them
//You can also add more ParticleSystems (for example, all flares from the effect) in the systems array

using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    /// <summary>
    /// Holds this object's and its children's particle systems, gathered anew on each enable.
    /// </summary>
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>(); //Add more systems in the array if necessary - example: systems = new ParticleSystem[] {sys1, sys2, sys3};

        foreach (ParticleSystem ps in systems) ps.enableEmission = false;

		StartCoroutine ("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        // Resumes on the next frame, the one-frame wait the header describes.
        yield return null;

        foreach (ParticleSystem ps in systems) {
			ps.enableEmission = true;
			// Passing true also plays the children of each system, and those children are already
			// in the array themselves.
			ps.Play(true);
		}
    }
}
