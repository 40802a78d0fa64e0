/*
 * A component whose Start and Update methods are empty, so it adds no behavior.
 */
using UnityEngine;

public class MouseCameraControlSchemeA : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
