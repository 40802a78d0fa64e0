using UnityEngine;

/// <summary>
/// The place in the persistent scene where breads are spawned from.
/// </summary>
public class BreadSpawner : MonoBehaviour
{
}
