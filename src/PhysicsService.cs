/*
 * Empty component that declares no fields or methods of its own.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class PhysicsService : MonoBehaviour
{
}
