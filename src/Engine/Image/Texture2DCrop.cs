/*
 * Texture2DCrop declares no fields or methods and has no behavior.
 */
using UnityEngine;

namespace Engine.Image
{
	public class Texture2DCrop
	{
	}
}
