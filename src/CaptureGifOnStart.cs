/*
 * Starts one GIF capture on Start through the shared CaptureTheGIF instance, using the configured
 * frame count, rate, size, folder and name.
 */
using UnityEngine;

public class CaptureGifOnStart : MonoBehaviour
{
    public string dir = "gifs";
    public string name = "gif";
    public int frames = 30;
    public float frameRate = 10f;
    public int height = 640;
    public float aspect = 4f / 3f;

    private void Start()
    {
        // Width is height times aspect, truncated: 640 × 4/3 = 853.33 gives 853.
        CaptureTheGIF.Instance.Capture(frames, (int)(aspect * height), height, frameRate, dir, name, false);
    }
}
