using UnityEngine;

public class PauseState : MonoBehaviour
{
	public PauseState ()
	{}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
