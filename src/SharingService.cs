/*
 * Runs the share and save flows for captured images and GIFs as coroutines that poll flags set by
 * asynchronous callbacks, updating a progress screen as they go. A PNG share gets an upload URL,
 * uploads the image, confirms the remote file exists, and then posts the public URL. A GIF share
 * first writes the GIF to a folder under the user's documents, then runs the same upload and
 * confirmation steps. Every failure callback calls CancelShare, which resets the bar and stops the
 * coroutines, ending whichever wait loop was running.
 */
using System.Collections;
using System.IO;
using Server;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public class SharingService : MonoBehaviour, IService, IGameService, ISharingService
{
	[SerializeField]
	private SharingProgressScreenNavigationView _uploadingScreenNavigation;

	private string _accompanyingTwitterMessage = "@ZenriVikGame #ZenriVik";
	private string _accompanyingFacebookMessage = "#ZenriVik";

	/// <summary>
	/// onShared is invoked straight after the share call is made, for any network value, including
	/// ones with no case below.
	/// </summary>
	public void Share(SocialNetwork network, string url, System.Action onShared)
	{
		switch(network)
		{
			case SocialNetwork.Twitter:
			TwitterService.ShareLink(url, _accompanyingTwitterMessage);
			break;

			case SocialNetwork.Facebook:
			FacebookService.Share(url, url, "I am Bread", "I am Bread", _accompanyingFacebookMessage);
			break;
		}
		if (onShared != null) {
			onShared();
		}
	}

	public Coroutine StartSharePNGCoroutine(SocialNetwork network, Texture2D image, Action onShared = null)
	{
		return StartCoroutine(
			SharePNG(network, image, onShared)
			);
	}

	public Coroutine StartShareGifCoroutine(SocialNetwork network, List<Texture2D> image, Action onShared = null)
	{
		return StartCoroutine(
			ShareGif(network, image, onShared)
			);
	}

	public IEnumerator SharePNG(SocialNetwork network, Texture2D image, Action onShared)
	{
		// First, retrieve an upload URL from the cloud
		bool gotURL = false;
		RemoteImageService.UploadUrl uploadUrl = null;
		// Both failure callbacks, for the request and for the upload URL, cancel the share.
		Remote.Request<RemoteImageService>((service) => {
			service.GetUploadUrl(ContentTypes.Png, new System.Action<RemoteImageService.UploadUrl>
			(
				(RemoteImageService.UploadUrl url)=>
				{
					uploadUrl = url;
					gotURL = true;
				}
			), () => { CancelShare(); });
		},	() => { CancelShare(); });
		// The loop ends only when the callback sets gotURL; on failure, CancelShare stops this
		// coroutine instead.
		while(!gotURL) 
			yield return null;
		
		// If we reach this bit, we've successfully got a URL
		_uploadingScreenNavigation.SetProgressLocalizedText("uploading");
		
		// Upload the PNG and wait for it to complete uploading
		bool imageUploaded = false;
		RemoteImageService remoteImageService = Remote.Service<RemoteImageService>();

		// The completion callback alone does not mean success: only a remote file reported as
		// existing sets imageUploaded, and anything else cancels.
		var request = remoteImageService.UploadAsPngReturnRequest(image, uploadUrl, new Action(()=>{
			Debug.Log("Finished upload: Checking that remote file exists for key " + uploadUrl.key);
			remoteImageService.
				checkRemoteFileExists(uploadUrl.key, delegate(RemoteImageService.RemoteFileMetadata meta) {
				if(meta!=null && meta.exists) {
					imageUploaded = true;
				} else {
					CancelShare();
				}
			});
		}));
		while(!imageUploaded) {
			// Progress is read from the live request on each frame while waiting.
			_uploadingScreenNavigation.UpdateLoadingBar(request.UploadProgress);
			yield return null;
		}
		Share(network, uploadUrl.url, onShared);
	}

	public IEnumerator ShareGif(SocialNetwork network, List<Texture2D> image, Action onShared = null)
	{
		_uploadingScreenNavigation.ResetLoadingBar();
		_uploadingScreenNavigation.SetProgressLocalizedText("makingGifFile");
		// Some machines will choke from receiving too much concurrent traffic, so we're going to divide the share process into several steps to alleviate this
		//Step 1: Make our gif
		bool gifMade = false;
		string name = "ZenriVikGif";
		string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		// GIFs are written to a fixed subfolder of the user's documents folder, which is created
		// if missing.
		string saveDirectoryPath = Path.Combine(path, "I Am Bread");
		
		if (!Directory.Exists(saveDirectoryPath))
		{
			Directory.CreateDirectory(saveDirectoryPath);
		}
		// MakeGif reports per-frame progress to the loading bar and sets gifMade once the file is
		// finished.
		Remote.Service<RemoteImageService>().MakeGif(name, saveDirectoryPath, image, 
			() => { 
				gifMade = true; 
			}, (float progress) => {
				_uploadingScreenNavigation.UpdateLoadingBar(progress);
			}	);
		while(!gifMade) 
			yield return null;

		// Step 2: Upload our gif
		// Retrieve an upload URL from the cloud
		bool gotURL = false;
		RemoteImageService.UploadUrl uploadUrl = null;
		_uploadingScreenNavigation.SetProgressLocalizedText("connecting");
		// The bar is reset between steps so that each phase shows its own progress from zero.
		_uploadingScreenNavigation.ResetLoadingBar();
		Remote.Request<RemoteImageService>((service) => {
			service.GetUploadUrl(ContentTypes.Gif, new System.Action<RemoteImageService.UploadUrl>
				(
					(RemoteImageService.UploadUrl url)=> 
					 {
						uploadUrl = url;
						gotURL = true;
					}
				), () => { CancelShare(); });
		},	() => { CancelShare(); });
		while(!gotURL) 
			yield return null;
		
		// If we reach this bit, we've successfully got a URL
		_uploadingScreenNavigation.ResetLoadingBar();
		_uploadingScreenNavigation.SetProgressLocalizedText("uploading");

		// Upload the gif and wait for it to complete uploading
		bool imageUploaded = false;
		RemoteImageService remoteImageService = Remote.Service<RemoteImageService>();

		var request = remoteImageService.UploadAsGifReturnRequest(uploadUrl,  
			new Action(()=>{
			remoteImageService.
				checkRemoteFileExists(uploadUrl.key, delegate(RemoteImageService.RemoteFileMetadata meta) {
					if(meta!=null && meta.exists) {
						imageUploaded = true;
					} else {
						CancelShare();
					}
				});
			}));
		while(!imageUploaded) 
		{
			_uploadingScreenNavigation.UpdateLoadingBar(request.UploadProgress);
			yield return null;
		}

		// The success text is shown before Share is called and names the folder where the GIF was
		// kept.
		_uploadingScreenNavigation.SetProgressLocalizedText("successExclamation");
		_uploadingScreenNavigation.SetWorkingIconEnabled(false);
		_uploadingScreenNavigation.SetSuccessLocalizedText("gifSavedTo", saveDirectoryPath);

		// Step 3: Share the URL
		Share(network, uploadUrl.url, onShared);
	}

	public Coroutine StartSaveGifCoroutine(List<Texture2D> image, Action onComplete = null) {
		return StartCoroutine(SaveGifToDisk (image, onComplete));
	}
	
	public IEnumerator SaveGifToDisk(List<Texture2D> image, Action onComplete = null)
	{
		//Some Machines will have problems uploading. Allow user to save their file to the Desktop.
		_uploadingScreenNavigation.ResetLoadingBar();
		_uploadingScreenNavigation.SetProgressLocalizedText("makingGifFile");
		
		bool gifMade = false;
		string name = "ZenriVikGif";
		string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		
		string saveDirectoryPath = Path.Combine(path, "I Am Bread");
		
		if (!Directory.Exists(saveDirectoryPath))
		{
			Directory.CreateDirectory(saveDirectoryPath);
		}
		Remote.Service<RemoteImageService>().MakeGif(name, saveDirectoryPath, image, 
			() => { gifMade = true; }, (float progress) => { _uploadingScreenNavigation.UpdateLoadingBar(progress); }	);
		
		// Only the GIF file is written here; nothing is uploaded.
		while(!gifMade) 
			yield return null;
	
		_uploadingScreenNavigation.SetProgressLocalizedText("successExclamation");
		_uploadingScreenNavigation.SetSuccessLocalizedText("gifSavedTo", saveDirectoryPath);
		_uploadingScreenNavigation.SetWorkingIconEnabled(false);

		if (onComplete != null) {
			onComplete();
		}
	}

	public void SavePngToDisk(Texture2D image, Action onComplete = null) {
		_uploadingScreenNavigation.SetProgressLocalizedText("savingImage");
		string name = "ZenriVik";
		string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

		string saveDirectoryPath = Path.Combine(path, "I Am Bread");

		if(!Directory.Exists(saveDirectoryPath)) {
			Directory.CreateDirectory(saveDirectoryPath);
		}
		// Picks the first free name: "ZenriVik.png", then "ZenriVik0.png", "ZenriVik1.png" and so
		// on; e.g. with the first two taken, the image goes to "ZenriVik1.png".
		string filename = Path.Combine(saveDirectoryPath, (name +".png"));
		int dupl_count = 0;
		while(File.Exists (filename)) {
			filename = Path.Combine(saveDirectoryPath, (name+dupl_count+".png"));
			dupl_count++;
		}

		SnapshotService snapshotSvc = GameServices.Get<SnapshotService>();
		// The write completes within this call, so the bar is set straight to full afterwards.
		snapshotSvc.WritePng (filename, image, image.width, image.height);


		_uploadingScreenNavigation.UpdateLoadingBar(1.0f);
		_uploadingScreenNavigation.SetProgressLocalizedText("successExclamation");
		_uploadingScreenNavigation.SetSuccessLocalizedText("imageSavedTo", saveDirectoryPath);
		_uploadingScreenNavigation.SetWorkingIconEnabled(false);

		if (onComplete != null) {
			onComplete();
		}
	}

	public void CancelShare()
	{
		_uploadingScreenNavigation.ResetLoadingBar();
		// Stops every coroutine started by this component, not only the share in progress.
		StopAllCoroutines();
	}
}
