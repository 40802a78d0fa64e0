using UnityEngine;

public class KeepLocalPositionZero : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.localPosition = Vector3.zero;
	}
}
