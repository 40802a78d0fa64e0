/*
 * Something that spoils the bread while a bread section touches it (a trigger or a collider):
 * BreadHurtController takes hurtRate edibility percent per second for each section touching one.
 */
using UnityEngine;

public class Hurter : MonoBehaviour
{
	public float hurtRate;
}
