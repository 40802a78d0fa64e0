/*
 * Sets both clock hands' Z rotation from the system time every frame, keeping their X and Y
 * angles.
 */
using UnityEngine;
using System;

public class Clock : MonoBehaviour
{
	[SerializeField]
	private Transform _bigHand;
	[SerializeField]
	private Transform _littleHand;

	float HourRotation()
	{
		// At 15:40 the hour is 3, giving 90 degrees, and the minute hand gets 240. The hour hand
		// moves only on the hour.
		int hour = (DateTime.Now.Hour % 12);
		return hour * 30; // 360 / 12;
	}

	float MinuteRotation()
	{
		int minutes = DateTime.Now.Minute;
		return minutes * 6; // 360 / 60;
	}	

	void Start()
	{	
	}

	void Update()
	{
		_bigHand.eulerAngles = new Vector3(_bigHand.eulerAngles.x, _bigHand.eulerAngles.y, MinuteRotation());
		_littleHand.eulerAngles = new Vector3(_littleHand.eulerAngles.x, _littleHand.eulerAngles.y, HourRotation());
	}
}
