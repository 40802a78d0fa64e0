using UnityEngine;
using UI;
using I2.Loc;

public class BecomeToastNotification : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
