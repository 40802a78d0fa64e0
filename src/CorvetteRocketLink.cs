/*
 * Every frame, including in the editor, copies _enginePower onto the BoosterRocket of each listed
 * object, so all of them share one value.
 */
using UnityEngine;

//Sync the 2 rockets at the tail of the corvette.
[ExecuteInEditMode]
public class CorvetteRocketLink : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _br;
    [SerializeField]
    private float _enginePower = 1;

    void Update()
    {
        foreach(GameObject go in _br)
        {
            go.GetComponent<BoosterRocket>().EnginePower = _enginePower;
        }
    }
}
