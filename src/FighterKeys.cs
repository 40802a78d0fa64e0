/*
 * The keyboard keys that fly the player's fighter in the space battle.
 */
using System;
using UnityEngine;

[Serializable]
public class FighterKeys
{
	public KeyCode _turnLeftKey = KeyCode.A;
	public KeyCode _turnRightKey = KeyCode.D;
	public KeyCode _pitchDownKey = KeyCode.W;
	public KeyCode _pitchUpKey = KeyCode.S;
	public KeyCode _rollLeftKey = KeyCode.Q;
	public KeyCode _rollRightKey = KeyCode.E;
	public KeyCode _thrustKey = KeyCode.LeftShift;
	public KeyCode _brakeKey = KeyCode.LeftControl;
}
