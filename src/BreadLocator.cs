/*
 * Exposes the bread held by the game instance, looked up on every read rather than stored.
 */
using UnityEngine;


public class BreadLocator : MonoBehaviour
{
	public BreadControl Bread { get { return ZenriVik.LTGame.Instance.Bread; } }
}
