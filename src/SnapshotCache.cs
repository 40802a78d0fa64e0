/*
 * Keeps a ring buffer of GIF frame textures plus the latest snapshot. OnNewGifFrame grows the
 * buffer up to the configured frame count and then recycles the oldest slot. GifFramesList returns
 * the frames oldest first for GIF encoding.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnapshotCache : MonoBehaviour
{
	private readonly List<Texture2D> _gifFrames = new List<Texture2D>();
	[SerializeField]
	private SnapshotService _snapshotService;
	private int _lastGifFrame;
	private Texture2D _currentSnapshot;

	public Texture2D CurrentGifFrame
	{
		// Throws if no frame slot has been created yet.
		get { return _gifFrames[_lastGifFrame]; }
	}

	public void OnNewGifFrame()
	{
		if(_gifFrames.Count < _snapshotService.GifNumberOfFrames)
		{
			_lastGifFrame = _gifFrames.Count;
			// New slots are 256 by 256 RGB24 textures with mipmaps, destroyed in OnDestroy.
			_gifFrames.Add(new Texture2D(256, 256, TextureFormat.RGB24, true));
		}
		else
		{
			_lastGifFrame = (_lastGifFrame + 1) % _gifFrames.Count;
		}
	}

	public List<Texture2D> GifFramesList() {
		//Returns the frames in order, starting from the earliest
		if(_gifFrames.Count==0)
		{
			return new List<Texture2D>();
		}
		var gifFramesInOrder = new List<Texture2D>();
		// Starts after the newest slot and wraps, e.g. four frames with the newest at 1 give 2, 3,
		// 0, 1; before the buffer fills, the start is 0.
		int lastGifFrameIdx = (_lastGifFrame+1) % _gifFrames.Count; //first frame that is updated
		while(_lastGifFrame != lastGifFrameIdx)
		{
			gifFramesInOrder.Add(_gifFrames[lastGifFrameIdx]);
			lastGifFrameIdx = (lastGifFrameIdx+1) % _gifFrames.Count;	
		}
		gifFramesInOrder.Add(_gifFrames[_lastGifFrame]);
		return gifFramesInOrder;
	}

	public void CacheSnapshot(Texture2D snapshot)
	{
		_currentSnapshot = snapshot;
	}

	public Texture2D CurrentSnapshot()
	{
		return _currentSnapshot;
	}

	public void OutputGifAsFile() {
		// The file is named after this component's object and placed in the system temp folder.
		var stream = CaptureTheGIF.MakeFile(System.IO.Path.GetTempPath(), name);
		CaptureTheGIF.Instance.MakeGif(GifFramesList(), 1f/_snapshotService.GifFramesPerSecond, stream, true);
	}
	
	protected void OnDestroy()
	{
		foreach(Texture2D frame in _gifFrames)
		{
			Destroy(frame);
		}
		_gifFrames.Clear();
	}
}
