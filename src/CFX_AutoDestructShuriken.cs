//If your particle loops, then OnlyDeactivate should be checked, since this way the particle doesn't have to be initiated every time

using UnityEngine;
using System.Collections;

/// <summary>
/// The check loop below reads this ParticleSystem, so the attribute makes sure one is present.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    /// <summary>
    /// This runs on every enable, so a pooled effect that was only deactivated checks again when it
    /// is reused.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            // Polling every half second means removal can lag up to 0.5 seconds after the
            // particles finish.
            yield return new WaitForSeconds(0.5f);
            // Passing true also counts child systems as alive.
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
					    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }

}
