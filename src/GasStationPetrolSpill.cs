/*
 * The petrol spilt on the station forecourt. A spark landing on it (SparkCollision) ignites it,
 * once: its fire starts where the spark landed, and the station's explosion transitions begin (each
 * goes ahead only in its own mode: the story's CCTV white-out, zero gravity's swipe into space).
 */
using UnityEngine;

public class GasStationPetrolSpill : MonoBehaviour
{
    [SerializeField]
    private GameObject _fire;

    private bool _ignited;

    public void Ignition(Vector3 point)
    {
        if (_ignited)
        {
            return;
        }
        _ignited = true;

        if (_fire != null)
        {
            _fire.transform.position = point;
            _fire.SetActive(true);
        }

        foreach (PetrolStationExplosionTransition transition in FindObjectsOfType<PetrolStationExplosionTransition>())
        {
            transition.StartExplosionTransitionSequence();
        }
    }
}
