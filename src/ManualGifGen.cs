using UnityEngine;
using gif.encoder.unity;
using System.Collections.Generic;
using System.IO;

public class ManualGifGen : MonoBehaviour {

	public List<Texture2D> Frames = new List<Texture2D>();
	public int frameRate = 15;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.G))
		{

			FileStream file = CaptureTheGIF.MakeFile(Path.GetTempPath(), this.name);
			CaptureTheGIF.Instance.MakeGif(Frames, 1f / frameRate, file);
		}
	}
}
