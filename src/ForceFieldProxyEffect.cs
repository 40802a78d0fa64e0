/*
 * Emits the child particle system while a BreadRoot-tagged object stays in this trigger, following
 * the bread's x and y but keeping the particles' original z.
 */
using UnityEngine;

public class ForceFieldProxyEffect : MonoBehaviour 
{
    private ParticleSystem ps;
    private Transform pst;
    private float pstZPos;

    void Start()
    {
        ps = transform.GetComponentInChildren<ParticleSystem>();
        ps.enableEmission = false;
        pst = ps.transform;
        // Captured once so following the bread never changes the effect's depth.
        pstZPos = pst.position.z;
    }

    void OnTriggerStay(Collider other)
    {
        if(other.tag == "BreadRoot")
        {
            ps.enableEmission = true;
            pst.position = new Vector3(
                other.transform.position.x, other.transform.position.y, pstZPos);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "BreadRoot")
        {
            // Only emission stops; particles already emitted play out.
            ps.enableEmission = false;
        }
    }
}
