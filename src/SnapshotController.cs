using UnityEngine;

/// <summary>
/// Holds the snapshot (photo) tools of the persistent scene. While GIF recording is on (the settings'
/// and sharing screen's toggle), it records the game camera into the snapshot cache's GIF frames, at
/// the snapshot service's GIF frame rate, during play; the sharing screen makes its GIF of them.
/// </summary>
public class SnapshotController : MonoBehaviour
{
    [SerializeField]
    private SnapshotCache _snapshotCache;

    private float _nextGifFrameTime;

    private void LateUpdate()
    {
        SnapshotService snapshots = GameServices.Get<SnapshotService>();
        if (_snapshotCache == null || snapshots == null || !snapshots.GifRecording
            || GameManager.Instance == null || !GameManager.Instance.inGame || GameManager.Instance.Paused)
        {
            return;
        }

        if (Time.time < _nextGifFrameTime)
        {
            return;
        }
        _nextGifFrameTime = Time.time + 1f / snapshots.GifFramesPerSecond;

        _snapshotCache.OnNewGifFrame();
        Texture2D frame = _snapshotCache.CurrentGifFrame;
        snapshots.CaptureFullscreen(ref frame);
    }
}
