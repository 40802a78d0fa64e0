using ZenriVik.Input.Research.UserInput.Project.Scripts;
using UnityEngine;

public class Main : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
