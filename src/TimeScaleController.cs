using UnityEngine;

/// <summary>
/// Owns the game's time scale in the persistent scene.
/// </summary>
public class TimeScaleController : MonoBehaviour
{
}
