/*
 * Declares a UnityException subtype that adds no members of its own.
 */
using UnityEngine;

public class MissingParameterException : UnityException
{
}
