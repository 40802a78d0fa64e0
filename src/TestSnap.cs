/*
 * Registers the scene's SnapshotService and hooks Steam screenshots, so a Steam screenshot request
 * or the Space key captures the screen to a temporary PNG file and adds that file to the Steam
 * library.
 */
using System;
using System.IO;
using UnityEngine;
using ZenriVik;


public class TestSnap : MonoBehaviour
{
    public SnapshotService SnapshotService;
    public SnapshotController SnapshotController;

    void Start()
    {
		GameServices.Register<SnapshotService>(this.SnapshotService);
		Steamworks.Callback<Steamworks.ScreenshotRequested_t>.Create(OnScreenshotRequested);
		Steamworks.SteamScreenshots.HookScreenshots(true);
	}

	private void OnScreenshotRequested(Steamworks.ScreenshotRequested_t screenshotRequested)
	{
			OnScreenshotRequested();
	}


	private void OnScreenshotRequested()
	{
		// Path.GetTempFileName creates an empty file, which CaptureFullscreen then overwrites with
		// a PNG at screen size.
		string file = Path.GetTempFileName();

		// Take the screenshot, save it...
		GameServices.Try<SnapshotService>((SnapshotService service) =>
		{
			service.CaptureFullscreen(Screen.width, Screen.height, file);
		});

		// Report to Steam
		Steamworks.SteamScreenshots.AddScreenshotToLibrary(file, String.Empty, Screen.width, Screen.height);
	}
	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
		{
			OnScreenshotRequested();
		}
    }
}
