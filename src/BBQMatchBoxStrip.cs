/*
 * Empty marker component; a BBQMatch lights itself when its trigger touches an object that carries
 * it.
 */
using UnityEngine;

public class BBQMatchBoxStrip : MonoBehaviour
{
}
