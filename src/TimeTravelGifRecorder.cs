/*
 * Keeps a rolling buffer of the latest screen snapshots. When the key is pressed, it writes the
 * buffered frames to a GIF file through CaptureTheGIF and starts the buffer over. At most one
 * snapshot is taken per Update, spaced by 1/frameRate.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class TimeTravelGifRecorder : MonoBehaviour
{
    public KeyCode key = KeyCode.P;
    public string dir = "gifs";
    public string name = "gif";

    public int width = 640;
    public int height = 480;

    public int frames = 30;
    public int frameRate = 15;
    private float lastSnapshot;

    private readonly List<RenderTexture> snapshots = new List<RenderTexture>();

    private void Start()
    {
        lastSnapshot = Time.time;
    }

    private void Update()
    {
        // With the defaults, one snapshot every 1/15 s and 30 kept frames give about two seconds
        // of history.
        if (Time.time >= lastSnapshot + 1f / frameRate)
        {
            lastSnapshot = Time.time;
            Snapshot();
        }
        if (Input.GetKeyDown(key) == false)
            return;

        FileStream fileStream = CaptureTheGIF.MakeFile(dir, name);
        // ToList hands MakeGif a copy, so clearing the buffer on the next line does not empty the
        // list passed to it.
        CaptureTheGIF.Instance.MakeGif(snapshots.ToList(), 1f / frameRate, fileStream, true);
        snapshots.Clear();
    }

    private void Snapshot()
    {
        snapshots.Add(CaptureTheGIF.Snapshot(width, height));
        // Once the count exceeds frames, the oldest texture is released to the temporary pool and
        // dropped, so the buffer holds at most frames entries.
        if (snapshots.Count <= frames)
            return;

        RenderTexture.ReleaseTemporary(snapshots[0]);
        snapshots.RemoveAt(0);
    }
}
