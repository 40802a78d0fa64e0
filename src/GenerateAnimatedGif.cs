using UnityEngine;
using gif.encoder.unity;

public class GenerateAnimatedGif : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		
	}

	public void Generate()
	{
	}
}
