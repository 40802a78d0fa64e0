/*
 * Logs, then broadcasts a ReturnToMenuSignal through LTGame when SendSignal is called.
 */
using UnityEngine;
using ZenriVik;

public class ReturnToMainMenu : MonoBehaviour
{
	public void SendSignal()
	{
		Debug.Log ("Sending ReturnToMenuSignal");
		LTGame.Broadcast (new ReturnToMenuSignal());
	}
}
