/*
 * Empty component; the explosion transitions find each active instance and deactivate its
 * GameObject.
 */
using UnityEngine;

public class PetrolStationExplosionDisabledGOMarker : MonoBehaviour
{

}
