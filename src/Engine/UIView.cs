using UnityEngine;


namespace Engine
{
	public class UIView : MonoBehaviour {
		// Use this for initialization
		void Start ()
		{
	
		}
	
	
		// Update is called once per frame
		void Update ()
		{

		}
	}
}
