/*
 * Component whose Start and Update bodies are empty, so it does nothing.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

public class QuitGameInteraction : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
