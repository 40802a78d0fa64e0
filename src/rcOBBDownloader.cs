/*
 * Routes the game to its next scene. Start opens the scene at once off Android; on Android it
 * reads the expansion paths and starts RequestPermissionsThenContinue. That coroutine waits on the
 * permissions request, then loads the scene if the main file exists, or starts FetchOBB and hands
 * off to LoadLevel. LoadLevel polls until the main file appears, opens it once and loads the scene
 * on success. Both coroutines read expPath, which Start sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rcOBBDownloader : MonoBehaviour {

	private string expPath;
	private string logtxt;
	/// <summary>
	/// Set only in LoadLevel, so the file is opened at most once per component.
	/// </summary>
	private bool downloadStarted;
	private string nextScene = "CyletraSplash";
	public Texture2D background;


	/// <summary>
	/// Each line appended to logtxt is prefixed with seconds since startup.
	/// </summary>
	private void log (string t) {
		logtxt +=  Time.realtimeSinceStartup + ": " + t + "\n";
		print (">> OBB Log: " + t);
	}

	void Start () {
		bool isOnAndroid = GooglePlayDownloader.RunningOnAndroid();

		if (!isOnAndroid) {
			log ("Not running on Android - loading level: " + nextScene);
			Application.LoadLevel(nextScene);
			return;
		}
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		
		// With no storage path, no coroutine starts and no scene is loaded.
		if (expPath == null) {
			print (">> OBB Log: External storage is not available!");
		} else {
			string mainPath =  GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			log ("expPath = " + expPath);
			log ("mainPath = " + mainPath);
			log ("patchPath = " + patchPath);
			log ("Requesting Permissions");
			StartCoroutine(RequestPermissionsThenContinue(mainPath == null) );
		}
	}

	protected IEnumerator LoadLevel () {
		string mainPath;
		
		// Polls every 0.5 seconds with no limit on attempts.
		do {
			log ("Trying to get mainPath");
			yield return new WaitForSeconds(0.5f);
			mainPath =  GooglePlayDownloader.GetMainOBBPath(expPath);	
			log ("mainPath = " + mainPath);
		} while (mainPath == null);

		if (!downloadStarted) {
			log ("Load OBB from mainPath: " + mainPath);			
			downloadStarted = true;
			string uri = "file://" + mainPath;
			log ("Start LoadFromCacheOrDownload from " + uri);
						
			WWW www = new WWW (uri);
			yield return www;
			log ("Completed LoadFromCacheOrDownload from " + uri);
			
			// On error the scene stays loaded as is, and downloadStarted stays true, so this
			// instance never retries.
			if (www.error != null) {
				log ("wwww error " + www.error);
			}else{
				log ("Load level " + nextScene);

				Application.LoadLevel (nextScene);					
			}
			
			www.Dispose ();
		}
	}

	
	public IEnumerator RequestPermissionsThenContinue(bool mainPathIsNull) {
		
		yield return new WaitForSeconds (0.2f);
		
		var permissionsMgr = FindObjectOfType<MobilePermissionsManager>();
		// Without a permissions manager the flow stops after logging.
		if (permissionsMgr != null) {
			yield return StartCoroutine (permissionsMgr.InitiateRequest ());
			log ("Permissions granted");
			
			if (mainPathIsNull) {
				log ("mainPath is null so OBB will be downloaded now");
				GooglePlayDownloader.FetchOBB();
				log ("OBB download has been started");
				StartCoroutine(LoadLevel ());
			}else{
				log ("Loading level: " + nextScene);
				Application.LoadLevel (nextScene);
			}
		} else {
			log ("permissionsMgr is null");
		}
	}

}
