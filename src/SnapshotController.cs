using UnityEngine;

/// <summary>
/// Holds the snapshot (photo) tools of the persistent scene.
/// </summary>
public class SnapshotController : MonoBehaviour
{
}
