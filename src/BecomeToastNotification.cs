/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;
using UI;

public class BecomeToastNotification : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
