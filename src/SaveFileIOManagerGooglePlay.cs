/*
 * Keeps the game's save file in sync with a Google Play Games cloud snapshot while still writing
 * the local file through the base class. Signing in loads the local save, marks the state as
 * Loading, and requests the snapshot. The snapshot's timestamp is compared with the local one.
 * Equal stamps finish loading; differing stamps raise an Android alert whose button handler either
 * reads the cloud bytes into the save file or re-saves the local data. Each alert subscribes one
 * button handler plus resolveCancelled, and every handler unsubscribes both before acting so a
 * later alert never reaches stale handlers.
 */
using System;

using Prime31;

using ZenriVik.Server;
using ZenriVik.Server.Messages;
using ZenriVik.Server.Requests;
using ZenriVik.Storage;


using Debug = UnityEngine.Debug;

public class SaveFileIOManagerGooglePlay : SaveFileIOManager
{
	/// <summary>
	/// Size of the Int32 format version written after the header; it matches the four bytes
	/// BitConverter produces for an int.
	/// </summary>
	private const int versionBytesLength = 4;
	/// <summary>
	/// Raw snapshot bytes kept between the snapshot arriving and the user picking a save; cleared
	/// once read or rejected.
	/// </summary>
	private byte[] loadedSnapshotData;
	private bool spinnerVisible;
	/// <summary>
	/// Set when the user picks local-only after a cloud failure; nothing in this class clears it,
	/// so later saves skip the cloud for the life of this instance.
	/// </summary>
	private bool noCloudSaving;
	
	/// <summary>
	/// Requires the GooglePlayAuthenticationService to be registered in Server.Remote.Services
	/// before construction, because its events are hooked here.
	/// </summary>
	public SaveFileIOManagerGooglePlay()
	{
		GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
		GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
		GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
		GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
		
		ZenriVik.Server.Auth.GooglePlayAuthenticationService service = Server.Remote.Services.Get<ZenriVik.Server.Auth.GooglePlayAuthenticationService>();
		service.AuthenticationAction += authenticationSucceededEvent;
		service.FailedAuthenticationAction += authenticationFailedEvent;
		
		useLocalFileStore = true;
	}

	~SaveFileIOManagerGooglePlay()
	{			
		GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
		GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
		GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
		GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
		
		ZenriVik.Server.Auth.GooglePlayAuthenticationService service = Server.Remote.Services.Get<ZenriVik.Server.Auth.GooglePlayAuthenticationService>();
		service.AuthenticationAction -= authenticationSucceededEvent;
		service.FailedAuthenticationAction -= authenticationFailedEvent;
	}
	
	public override void Load()
	{
		base.Load();
	}
	
	/// <summary>
	/// Deleting the cloud copy is skipped silently when the player is not signed in, so resetCloud
	/// has no effect offline.
	/// </summary>
	public override void ResetSave( bool resetLocal, bool resetCloud )
	{
		base.ResetSave( resetLocal, resetCloud );
		
		if( resetCloud )
		{					
			if( PlayGameServices.isSignedIn() )
			{
				PlayGameServices.deleteSnapshot( SaveFileName );
			}
		}
	}
	
	public override void Save()
	{
		// While a cloud load or conflict prompt is pending the state is Loading, so saves made in
		// that window are dropped instead of overwriting data the user hasn't chosen yet.
		if (State != SaveFileState.Loaded)
		{
			return;
		}
		// One timestamp goes into both the cloud snapshot and the local save, so both copies carry
		// the same stamp and the next load compares them as equal.
		DateTime timeStamp = DateTime.UtcNow;
		if (PlayGameServices.isSignedIn() && !noCloudSaving)
		{
			spinnerVisible = true;
			CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
			string saveString = _saveFile.GetSaveString();
			int saveStringBytes = System.Text.Encoding.UTF8.GetByteCount(saveString);
			string timeStampString = timeStamp.ToString(c_timeFormat, System.Globalization.CultureInfo.InvariantCulture);
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(timeStampString);
			// Snapshot layout is header, 4-byte version, UTF-8 timestamp, then the UTF-8 save
			// string. With a 4-byte header and a 19-byte timestamp, the version starts at 4, the
			// timestamp at 8 and the save string at 27.
			byte[] allBytes = new byte[HeaderBytes.Length + versionBytesLength + bytes.Length + saveStringBytes];
			
			//Note that the savefile system and the timestamp are both in separate sections of the snapshot, this is so that old versions
			//of the game can read the first section and fail, again, while new versions of the game can read both.
			
			for( int i = 0; i < HeaderBytes.Length; ++i )
			{
				allBytes[i] = HeaderBytes[i];
			}
			
			//we need to break the versions up of the Local and Cloud saves, because versions shouldn't just automatically
			//fail on Cloud saves (who wants to loose progress so quickly?)
			int hostOrderVersion = System.Net.IPAddress.HostToNetworkOrder(3);
			// HostToNetworkOrder makes these bytes big-endian on any host; ReadLoadedSnapshotData
			// reverses it with NetworkToHostOrder.
			byte[] versionBytes = System.BitConverter.GetBytes(hostOrderVersion);
			for (int i = 0; i < versionBytesLength; i++)
			{
				allBytes[i + HeaderBytes.Length] = versionBytes[i];
			}
			
			for( int i = 0; i < bytes.Length; ++i )
			{
				allBytes[HeaderBytes.Length + versionBytesLength + i] = bytes[i];
			}

			// Encodes the save string straight into the tail of allBytes, whose size was computed
			// from GetByteCount for the same string.
			int offset = System.Text.Encoding.UTF8.GetBytes(saveString, 0, saveString.Length, allBytes, HeaderBytes.Length + versionBytesLength + bytes.Length);
	
			PlayGameServices.saveSnapshot( SaveFileName, true, allBytes, "I am Bread Save File", GPGSnapshotConflictPolicy.LAST_KNOWN_GOOD );
		}
		// The local file is written whether or not the cloud upload ran, using the same stamp as
		// the snapshot.
		SaveUsingTimeStamp(timeStamp);
	}

	public void OnApplicationPause( bool paused )
	{
	}

	/// <summary>
	/// Runs when the snapshot request made after sign-in or a retry succeeds; it always hides the
	/// spinner, then picks one of four paths: no cloud data, stamps equal, stamps differ, or
	/// unreadable data.
	/// </summary>
	private void loadSnapshotSucceededEvent( GPGSnapshot snapshot )
	{
		spinnerVisible = false;
		CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
		
		if( Debug.isDebugBuild )
		{
			Prime31.Utils.logObject( snapshot );
		}
		
		
		// An empty snapshot is treated the same as one with no data: the user chooses between
		// uploading the local save and starting again.
		if( ( snapshot.hasDataAvailable && snapshot.snapshotData.Length == 0 ) || !snapshot.hasDataAvailable ) //SAVE FILE DOESN'T EXIST
		{
			loadedSnapshotData = null;
			string title 	= GameServices.Get<LocalizationService>().GetString("newCloudSaveTitle");
			string message	= GameServices.Get<LocalizationService>().GetString("newCloudSaveText");
			string button1	= GameServices.Get<LocalizationService>().GetString("keepLocalSave");
			string button2	= GameServices.Get<LocalizationService>().GetString("startAgain");
			
			EtceteraAndroidManager.alertButtonClickedEvent += resolveNewCloudSave;
			EtceteraAndroidManager.alertCancelledEvent += resolveCancelled;
			EtceteraAndroid.showAlert( title, message, button1, button2 );
		}
		else
		{			
			try
			{
				// A snapshot shorter than the header throws an index exception here, which ends in
				// the same catch as a header mismatch.
				for( int i = 0; i < HeaderBytes.Length; ++i )
				{
					if( HeaderBytes[i] != snapshot.snapshotData[i] )
					{
						throw new InvalidHeaderException( HeaderBytes, snapshot.snapshotData );
					}
				}
				
				//Read the timestamp for the cloud file to compare to the local file
				byte[] timestampBytes = System.Text.Encoding.UTF8.GetBytes( c_timeFormat );
				// Reads as many bytes as the UTF-8 form of c_timeFormat, so the stored stamp must
				// have exactly that byte length to parse.
				string loadedTimeStampString = System.Text.Encoding.UTF8.GetString(snapshot.snapshotData, HeaderBytes.Length + versionBytesLength, timestampBytes.Length);
				DateTime loadedFileTimeStamp;
				bool parsedSuccess = System.DateTime.TryParseExact(loadedTimeStampString, c_timeFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out loadedFileTimeStamp);
				
				if (parsedSuccess)
				{            
					//Prompt the user and resolve conflict, if needs so
					
					if (loadedFileTimeStamp != localSaveTimeStamp)
					{		
						loadedSnapshotData = snapshot.snapshotData;
						// A local stamp of DateTime.MinValue gets the single-button alert, whose
						// OK adopts the cloud data.
						if (localSaveTimeStamp == DateTime.MinValue)
						{
							string title	= GameServices.Get<LocalizationService>().GetString("newLocalSaveTitle");
							string message	= GameServices.Get<LocalizationService>().GetString("newLocalSaveText");
							string button1	= GameServices.Get<LocalizationService>().GetString("OK");
							
							EtceteraAndroidManager.alertButtonClickedEvent += resolveNewLocalSave;
							EtceteraAndroidManager.alertCancelledEvent += resolveCancelled;
							EtceteraAndroid.showAlert( title, message, button1 );
						
						}
						else if (loadedFileTimeStamp > localSaveTimeStamp)
						{
							AskCloudSaveNewerThanLocalSave();
						}
						else
						{						
							string title 	= GameServices.Get<LocalizationService>().GetString("saveFileConflictTitle");
							string message	= GameServices.Get<LocalizationService>().GetString("saveFileConflictOlderCloudSaveText");
							string button1	= GameServices.Get<LocalizationService>().GetString("keepCloudSave");
							string button2	= GameServices.Get<LocalizationService>().GetString("keepLocalSave");
							
							EtceteraAndroidManager.alertButtonClickedEvent += resolveCloudSaveOlderThanLocalSave;
							EtceteraAndroidManager.alertCancelledEvent += resolveCancelled;
							EtceteraAndroid.showAlert( title, message, button1, button2 );
						}
					}
					else
					{
						// Equal stamps mean both copies came from the same save, so loading
						// completes with no prompt.
						State = SaveFileState.Loaded;
						
						MainMenuNavigation mainMenu = ZenriVik.LTGame.MainMenuLogic;
						if( mainMenu != null )
						{
							mainMenu.Data.CalendarController.PopulateCalendar();
						}
						GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
					}
				}
				else
				{
					// A stamp that doesn't parse is handled as if the cloud save were newer, so
					// the user still decides.
					loadedSnapshotData = snapshot.snapshotData;
					AskCloudSaveNewerThanLocalSave();
				}
			}
			catch( Exception )//if this is the current snapshot, it didn't match the current version, or something worse.
			{
				// Any failure while checking the snapshot deletes the cloud copy, keeps the local
				// save, and reloads.
				ResetSave( false, true );
				Load();
			}
			
		}
	}
	

	//Call this only when the saveFile is known to be a current version.
	private void ReadLoadedSnapshotData()
	{
		// Expects loadedSnapshotData to have passed the header check in
		// loadSnapshotSucceededEvent; the version field is read but not used to choose a format.
		if( loadedSnapshotData != null )
		{
			int hostOrderVersion = System.BitConverter.ToInt32(loadedSnapshotData, HeaderBytes.Length); //skip past the versioning
			int networkOrderVersion = System.Net.IPAddress.NetworkToHostOrder(hostOrderVersion);
			
			//Read the timestamp for the cloud file to compare to the local file
			byte[] timestampBytes = System.Text.Encoding.UTF8.GetBytes( c_timeFormat );
			string loadedTimeStampString = System.Text.Encoding.UTF8.GetString(loadedSnapshotData, HeaderBytes.Length + versionBytesLength, timestampBytes.Length);
			DateTime loadedFileTimeStamp;
			bool parsedSuccess = System.DateTime.TryParseExact(loadedTimeStampString, c_timeFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out loadedFileTimeStamp);
			
			// If the stamp doesn't parse, the save string is assumed to begin right after the
			// version. With a 4-byte header and a 19-byte format, that puts it at 8 instead of 27.
			int saveStringOffset = HeaderBytes.Length + versionBytesLength + (parsedSuccess ? timestampBytes.Length : 0);
			
			string loadedString = System.Text.Encoding.UTF8.GetString( loadedSnapshotData, saveStringOffset, loadedSnapshotData.Length - saveStringOffset );
			// The cloud string always becomes a SaveFileVersion3 and replaces the in-memory save
			// file.
			_saveFile = new SaveFileVersion3( loadedString );
			State = SaveFileState.Loaded;
			// Cleared so a later handler or cancel can't apply the same cloud data twice.
			loadedSnapshotData = null;
			
			
			
			// On a failed parse, TryParseExact leaves DateTime.MinValue in loadedFileTimeStamp,
			// and that value is what gets saved here.
			SaveUsingTimeStamp( loadedFileTimeStamp ); //save with the timestamp of the cloud file, so the next levelcomplete won't bring up another resolution screen.


			MainMenuNavigation mainMenu = ZenriVik.LTGame.MainMenuLogic;
			if( mainMenu != null )
			{
				mainMenu.Data.CalendarController.PopulateCalendar();
			}
			
			GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
		}
	}
	
	
	/// <summary>
	/// The user can retry the load or continue with local saving only.
	/// </summary>
	private void loadSnapshotFailedEvent( string error )
	{
		spinnerVisible = false;
		CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
		string title 	= GameServices.Get<LocalizationService>().GetString("cloudLoadFailedTitle");
		string message	= GameServices.Get<LocalizationService>().GetString("cloudLoadFailedText");
		string button1	= GameServices.Get<LocalizationService>().GetString("useLocalSaveOnly");
		string button2	= GameServices.Get<LocalizationService>().GetString("retry");
		
		EtceteraAndroidManager.alertButtonClickedEvent += resolveCloudLoadFailed;
		EtceteraAndroidManager.alertCancelledEvent += resolveCancelled;
		EtceteraAndroid.showAlert( title, message, button1, button2 );
	}

	private void saveSnapshotSucceededEvent()
	{
		spinnerVisible = false;
		CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
	}

	/// <summary>
	/// The local save has already been written by Save, so this alert only decides whether the
	/// cloud is retried or turned off.
	/// </summary>
	private void saveSnapshotFailedEvent( string error )
	{
		spinnerVisible = false;
		CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
		string title 	= GameServices.Get<LocalizationService>().GetString("cloudSaveFailedTitle");
		string message	= GameServices.Get<LocalizationService>().GetString("cloudSaveFailedText");
		string button1	= GameServices.Get<LocalizationService>().GetString("useLocalSaveOnly");
		string button2	= GameServices.Get<LocalizationService>().GetString("retry");
		
		EtceteraAndroidManager.alertButtonClickedEvent += resolveCloudSaveFailed;
		EtceteraAndroidManager.alertCancelledEvent += resolveCancelled;
		EtceteraAndroid.showAlert( title, message, button1, button2 );
	}
	
	/// <summary>
	/// Load runs before the state becomes Loading, so saves stay blocked until a snapshot handler
	/// or alert choice sets Loaded.
	/// </summary>
	private void authenticationSucceededEvent( string user_id )
	{
		spinnerVisible = true;
		CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
		Load();
		State = SaveFileState.Loading;
		PlayGameServices.loadSnapshot( SaveFileName );
	}
	
	/// <summary>
	/// Without sign-in only the local save is loaded, and no snapshot is requested.
	/// </summary>
	private void authenticationFailedEvent()
	{
		Load();
	}
	
	/// <summary>
	/// The button is matched by its localized label, the same text used to build the alert. Any
	/// other value does nothing beyond unsubscribing.
	/// </summary>
	private void resolveNewCloudSave( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveNewCloudSave;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;

		if( button == GameServices.Get<LocalizationService>().GetString("keepLocalSave") )
		{
			State = SaveFileState.Loaded;
			// The state is set to Loaded first because Save returns early otherwise; this upload
			// creates the first cloud snapshot.
			Save();
			GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
		}
		else if( button == GameServices.Get<LocalizationService>().GetString("startAgain") )
		{
			// Only the local save is reset, because the cloud has nothing to delete.
			ResetSave( true, false );
			GooglePlayAchievementsProvider.ClearPendingOfflineAchievements();
		}
	}
	
	private void resolveNewLocalSave( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveNewLocalSave;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
		if( button == GameServices.Get<LocalizationService>().GetString("OK") )
		{
			if (loadedSnapshotData != null)
			{
          		ReadLoadedSnapshotData();
			}
		}
	}
	/// <summary>
	/// Picking the cloud replaces the local data; picking local uploads it over the cloud with a
	/// fresh timestamp.
	/// </summary>
	private void resolveCloudSaveNewerThanLocalSave( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveNewerThanLocalSave;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
		
		if( button == GameServices.Get<LocalizationService>().GetString("keepCloudSave") )
		{
			ReadLoadedSnapshotData();
		}
		else if( button == GameServices.Get<LocalizationService>().GetString("keepLocalSave") )
		{
			loadedSnapshotData = null;
			State = SaveFileState.Loaded;
			Save();
			GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
		}
	}
	
	/// <summary>
	/// Behaves the same as resolveCloudSaveNewerThanLocalSave; only the alert text that leads here
	/// differs.
	/// </summary>
	private void resolveCloudSaveOlderThanLocalSave( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveOlderThanLocalSave;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
		
		if( button == GameServices.Get<LocalizationService>().GetString("keepCloudSave") )
		{
			ReadLoadedSnapshotData();
		}
		else if( button == GameServices.Get<LocalizationService>().GetString("keepLocalSave") )
		{
			loadedSnapshotData = null;
			State = SaveFileState.Loaded;
			Save();
			GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
		}
	}
	
	private void resolveCloudLoadFailed( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudLoadFailed;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
		
		if( button == GameServices.Get<LocalizationService>().GetString("useLocalSaveOnly") )
		{
			State = SaveFileState.Loaded;
			noCloudSaving = true;
			GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
		}
		else if( button == GameServices.Get<LocalizationService>().GetString("retry") )
		{
			// Goes back to Loading and requests the snapshot again, which leads to
			// loadSnapshotSucceededEvent or loadSnapshotFailedEvent once more.
			State = SaveFileState.Loading;
			spinnerVisible = true;
			CloudSaveBusyIndicator.Instance.Enable( spinnerVisible );
			PlayGameServices.loadSnapshot( SaveFileName );
		}
	}
	
	private void resolveCloudSaveSuccess( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveSuccess;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
	}
	
	private void resolveCloudSaveFailed( string button )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveFailed;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
		
		if( button == GameServices.Get<LocalizationService>().GetString("useLocalSaveOnly") )
		{
			State = SaveFileState.Loaded;
			noCloudSaving = true;
			GooglePlayAchievementsProvider.ReconcileOfflineAchievements();
		}
		else if( button == GameServices.Get<LocalizationService>().GetString("retry") )
		{
			// Retrying calls Save again, which re-uploads the cloud snapshot and rewrites the
			// local file.
			Save();
		}
	}

	/// <summary>
	/// Shared by the newer-cloud case and the unparsable-timestamp case in
	/// loadSnapshotSucceededEvent.
	/// </summary>
	private void AskCloudSaveNewerThanLocalSave()
	{
		string title 	= GameServices.Get<LocalizationService>().GetString("saveFileConflictTitle");
		string message	= GameServices.Get<LocalizationService>().GetString("saveFileConflictNewerCloudSaveText");
		string button1	= GameServices.Get<LocalizationService>().GetString("keepCloudSave");
		string button2	= GameServices.Get<LocalizationService>().GetString("keepLocalSave");
		
		EtceteraAndroidManager.alertButtonClickedEvent += resolveCloudSaveNewerThanLocalSave;
		EtceteraAndroidManager.alertCancelledEvent += resolveCancelled;
		EtceteraAndroid.showAlert( title, message, button1, button2 );
	}

	/// <summary>
	/// The cancelled alert could have been any of them, so every button handler is removed;
	/// removing one that isn't subscribed does nothing in C#.
	/// </summary>
	private void resolveCancelled()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveNewCloudSave;
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveNewLocalSave;
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveNewerThanLocalSave;
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveOlderThanLocalSave;
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudLoadFailed;
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveSuccess;
		EtceteraAndroidManager.alertButtonClickedEvent -= resolveCloudSaveFailed;
		EtceteraAndroidManager.alertCancelledEvent -= resolveCancelled;
		//load this again to get us back to the challenge screen
		Load();
	}
}
