/*
 * Holds game start on Android API level 23 and above until external storage write access is
 * granted, using localized alert dialogs from Prime31 Etcetera. InitiateRequest is the coroutine
 * entry point. It chooses between a rationale dialog, the system permission request and a
 * go-to-settings dialog, then yields every frame until the permission check passes. Dialog button
 * and cancel events go to static handlers that subscribe when a dialog opens, unsubscribe when it
 * closes and chain to the next dialog or request; they reach the component through the static
 * instance set in Awake. OnApplicationPause detects the return from system settings and shows the
 * settings dialog again while access is still missing.
 */
using UnityEngine;
using System.Collections;

public class MobilePermissionsManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The static dialog callbacks reach ArePermissionsGranted, ShouldShowRationale
	/// and RequestPermissions through it, so Awake must run before any dialog callback fires.
	/// </summary>
	public static MobilePermissionsManager instance;
	/// <summary>
	/// Raised just before system settings are opened. The next pause turns it into
	/// exitedToSettings, so only the pause caused by that jump counts.
	/// </summary>
	public static bool exitingToSettings;
	public static bool exitedToSettings; // Used to determine if we've returned from app settings after having jumped there
	public static bool returnedFromSettings;
	/// <summary>
	/// Remembers which rationale variant was last shown (Continue only, or Continue and Exit), so a
	/// cancelled dialog is reopened in the same form.
	/// </summary>
	static bool lastContinueOnly;

	#region Localization
	enum strID
	{
		permissionsTitle,
		permissionsSettingsText,
		permissionsRationaleText,
		permissionsConitnue,
		permissionsExit,
		permissionsSettings,
	}
	
	/// <summary>
	/// Every language table must hold all six strID keys, because Awake reads each of them and a
	/// missing key would throw.
	/// </summary>
	static readonly System.Collections.Generic.Dictionary<strID, string> strEnglish = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Access to Game Files Required" },
		{ strID.permissionsSettingsText,    	"I am Bread does not have permission to access game files on external storage.  Please allow this permission in the device settings and run the game again." },
		{ strID.permissionsRationaleText,    	"I am Bread requires permission to access game files located on your external storage.  Please allow this permission to run the game." },
		{ strID.permissionsConitnue,    		"CONTINUE" },
		{ strID.permissionsExit,    			"EXIT" },
		{ strID.permissionsSettings,    		"SETTINGS" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strFrench = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Accès aux fichiers de jeu nécessaire" },
		{ strID.permissionsSettingsText,    	"I am Bread n'a pas la permission d'accéder aux fichiers de jeu sur votre appareil de stockage externe. Veuillez lui donner les permissions nécessaires dans les paramètres de l'appareil et relancer le jeu." },
		{ strID.permissionsRationaleText,    	"I am Bread demande la permission d'accéder à des fichiers de jeu situés sur votre appareil de stockage externe. Veuillez lui donner cette permission pour lancer le jeu." },
		{ strID.permissionsConitnue,    		"CONTINUER" },
		{ strID.permissionsExit,    			"QUITTER" },
		{ strID.permissionsSettings,    		"PARAMÈTRES" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strItalian = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"È richiesto l'accesso ai file di gioco" },
		{ strID.permissionsSettingsText,    	"I am Bread non può accedere ai file di gioco salvati sul tuo dispositivo di memorizzazione esterno. Consenti l'accesso modificando le impostazioni del dispositivo e riavvia il gioco." },
		{ strID.permissionsRationaleText,    	"I am Bread richiede l'accesso ai file di gioco salvati sul tuo dispositivo di memorizzazione esterno. Consenti l'accesso per avviare il gioco." },
		{ strID.permissionsConitnue,    		"CONTINUA" },
		{ strID.permissionsExit,    			"ESCI" },
		{ strID.permissionsSettings,    		"IMPOSTAZIONI" },
	};

	static readonly System.Collections.Generic.Dictionary<strID, string> strGerman = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Zugriff auf Spieldateien erforderlich" },
		{ strID.permissionsSettingsText,    	"I AM BREAD hat keine Genehmigung zum Zugriff auf Spieldateien in einem externen Speicher. Erteile die Genehmigung in den Geräteeinstellungen und führe das Spiel erneut aus." },
		{ strID.permissionsRationaleText,    	"I AM BREAD braucht die Genehmigung zum Zugriff auf Spieldateien, die in deinem externen Speicher gespeichert sind. Erteile die Genehmigung, damit das Spiel ausgeführt werden kann." },
		{ strID.permissionsConitnue,    		"WEITER" },
		{ strID.permissionsExit,    			"VERLASSEN" },
		{ strID.permissionsSettings,    		"EINSTELLUNGEN" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strSpanish = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Se requiere acceso a los archivos del juego" },
		{ strID.permissionsSettingsText,    	"I am Bread no tiene permiso para acceder a los archivos del juego en el almacenamiento externo. Autoriza el acceso desde los ajustes del dispositivo y vuelve a abrir el juego." },
		{ strID.permissionsRationaleText,    	"I am Bread necesita permiso para acceder a los archivos del juego de tu almacenamiento externo. Autoriza el acceso para jugar." },
		{ strID.permissionsConitnue,    		"CONTINUAR" },
		{ strID.permissionsExit,    			"SALIR" },
		{ strID.permissionsSettings,    		"AJUSTES" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strRussian = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Требуется доступ к игровым файлам" },
		{ strID.permissionsSettingsText,    	"У I am Bread нет доступа к игровым файлам на внешнем носителе.  Пожалуйста, дайте приложению соответствующее разрешение в настройках устройства и перезапустите игру." },
		{ strID.permissionsRationaleText,    	"I am Bread требуется разрешение на доступ к игровым файлам на внешнем носителе.  Пожалуйста, дайте приложению соответствующее разрешение, чтобы запустить игру." },
		{ strID.permissionsConitnue,    		"ПРОДОЛЖИТЬ" },
		{ strID.permissionsExit,    			"ВЫХОД" },
		{ strID.permissionsSettings,    		"НАСТРОЙКИ" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strPortuguese = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Requer acesso aos arquivos do jogo" },
		{ strID.permissionsSettingsText,    	"I am Bread não tem permissão para acessar arquivos do jogo no armazenamento externo. Habilite esta permissão nas configurações do dispositivo e execute o jogo novamente." },
		{ strID.permissionsRationaleText,    	"I am Bread requer permissão para acessar arquivos do jogo localizados no seu armazenamento externo. Habilite esta permissão para executar o jogo." },
		{ strID.permissionsConitnue,    		"CONTINUAR" },
		{ strID.permissionsExit,    			"SAIR" },
		{ strID.permissionsSettings,    		"CONFIGURAÇÕES" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strTurkish = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Oyun Dosyalarına Erişim Gerekiyor" },
		{ strID.permissionsSettingsText,    	"I am Bread'in, harici depolama birimindeki oyun dosyalarına erişim izni bulunmuyor. Lütfen cihaz ayarlarından bu izni verip oyunu tekrar başlatın." },
		{ strID.permissionsRationaleText,    	"I am Bread için harici depolama biriminde bulunan oyun dosyalarına erişim gerekiyor. Lütfen oyunu çalıştırmak için bu izni verin." },
		{ strID.permissionsConitnue,    		"DEVAM ET" },
		{ strID.permissionsExit,    			"ÇIKIŞ" },
		{ strID.permissionsSettings,    		"AYARLAR" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strJapanese = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"ゲームファイルへのアクセスが必要です" },
		{ strID.permissionsSettingsText,    	"I am Breadは外部ストレージ上のゲームファイルへのアクセスを許可されていません。デバイス設定からこのアクセスを許可して、もう一度ゲームを起動してください。" },
		{ strID.permissionsRationaleText,    	"I am Breadは、外部ストレージにあるゲームファイルへのアクセスに許可が必要です。ゲームを起動するにはアクセスを許可してください。" },
		{ strID.permissionsConitnue,    		"続行" },
		{ strID.permissionsExit,    			"終了" },
		{ strID.permissionsSettings,    		"設定" },
	};
	
	static readonly System.Collections.Generic.Dictionary<strID, string> strPolish = new System.Collections.Generic.Dictionary<strID, string>()
	{
		{ strID.permissionsTitle,    			"Wymagany jest dostęp do plików gry" },
		{ strID.permissionsSettingsText,    	"„I am Bread” nie ma dostępu do plików gry na napędzie zewnętrznym. Przyznaj dostęp w ustawieniach urządzenia i uruchom grę ponownie." },
		{ strID.permissionsRationaleText,    	"„I am Bread” wymaga dostępu do plików gry umieszczonych na napędzie zewnętrznym. Przyznaj dostęp, aby uruchomić grę." },
		{ strID.permissionsConitnue,    		"KONTYNUUJ" },
		{ strID.permissionsExit,    			"WYJŚCIE" },
		{ strID.permissionsSettings,    		"USTAWIENIA" },
	};

	/// <summary>
	/// Languages not listed here fall back to English in Awake.
	/// </summary>
	static readonly System.Collections.Generic.Dictionary<SystemLanguage, System.Collections.Generic.Dictionary<strID, string>> stringsByLanguage = new System.Collections.Generic.Dictionary<SystemLanguage, System.Collections.Generic.Dictionary<strID, string>>()
	{
		{ SystemLanguage.English, strEnglish },
		{ SystemLanguage.French, strFrench },
		{ SystemLanguage.Italian, strItalian },
		{ SystemLanguage.German, strGerman },
		{ SystemLanguage.Spanish, strSpanish },
		{ SystemLanguage.Russian, strRussian },
		{ SystemLanguage.Portuguese, strPortuguese },
		{ SystemLanguage.Turkish, strTurkish },
		{ SystemLanguage.Japanese, strJapanese },
		{ SystemLanguage.Polish, strPolish },
	};
	#endregion Localization
	
	/// <summary>
	/// Filled from the chosen table in Awake, and static so the static dialog callbacks can use
	/// them. The button handlers compare the clicked label with these strings, so within one
	/// language the Continue, Exit and Settings labels must all differ.
	/// </summary>
	static string permissionsTitle = string.Empty;
	static string permissionsSettingsText = string.Empty;
	static string permissionsRationaleText = string.Empty;
	static string permissionsContinue = string.Empty;
	static string permissionsExit = string.Empty;
	static string permissionsSettings = string.Empty;

	/// <summary>
	/// All entries are checked together by ArePermissionsGranted and requested together by
	/// RequestPermissions.
	/// </summary>
	public static string[] requiredPermissions = {
		"android.permission.WRITE_EXTERNAL_STORAGE"
	};

	void Awake()
	{
		instance = this;
		// Applies the Etcetera alert theme before any dialog is shown.
		Prime31.EtceteraAndroid.setAlertDialogTheme(5);
		
		SystemLanguage language = Application.systemLanguage;
		System.Collections.Generic.Dictionary<strID, string> strings = null;
		// The dictionary indexer throws for a language that has no table, such as
		// SystemLanguage.Dutch, and the catch then picks English.
		try
		{
			strings = stringsByLanguage[language];
		}
		catch
		{
			strings = stringsByLanguage[SystemLanguage.English];
		}
		
		permissionsTitle = strings[strID.permissionsTitle];
		permissionsSettingsText = strings[strID.permissionsSettingsText];
		permissionsRationaleText = strings[strID.permissionsRationaleText];
		permissionsContinue = strings[strID.permissionsConitnue];
		permissionsExit = strings[strID.permissionsExit];
		permissionsSettings = strings[strID.permissionsSettings];
	}

	/// <summary>
	/// Coroutine that callers wait on before continuing. Below API level 23 it ends at once and
	/// shows no dialog.
	/// </summary>
	public IEnumerator InitiateRequest()
	{
		if (PermissionsGranter.GetAndroidSDKLevel() >= 23)
		{
			// Only the presence of this key is used. RequestPermissions writes it, so the key
			// separates a first launch from a later one.
			bool haveRequestedPermissions = PlayerPrefs.HasKey("HasRequestedPermissions");
			// Already asked, still denied, and no rationale is due: this branch shows the settings
			// dialog instead of the rationale or a new request.
			if (!ArePermissionsGranted() && haveRequestedPermissions != false && !ShouldShowRationale())
			{
				ShowGoToSettings();
			}
			else
			{
				// On a first launch without access, haveRequestedPermissions is false, so this
				// shows the rationale with only Continue, and Continue then calls
				// RequestPermissions. On later launches this branch is taken only when a rationale
				// is due.
				if (!ArePermissionsGranted() && (!haveRequestedPermissions || ShouldShowRationale()))
				{
					ShowPermissionsRationaleMessage(true);
				}
				else
				{
					// Reached when access is already granted. The request still runs and records
					// the key.
					RequestPermissions();
				}
			}

			// Checks once per frame. The caller resumes only after access is granted, which
			// includes a grant made in settings and picked up by OnApplicationPause.
			while (!ArePermissionsGranted())
			{
				yield return null;
			}
		}
	}

	public bool ArePermissionsGranted()
	{
		return PermissionsGranter.ArePermissionsGranted(requiredPermissions);
	}

	public bool ShouldShowRationale()
	{
		// True if any listed permission asks for a rationale. The loop does not stop early, so
		// every permission is queried.
		bool shouldShowRationale = false;
		foreach (string permission in requiredPermissions)
		{
			if (PermissionsGranter.ShouldShowPermissionRationale(permission))
			{
				shouldShowRationale = true;
			}
		}
		return shouldShowRationale;
	}
	
	public void RequestPermissions()
	{
		// The key is written before the request itself, so InitiateRequest on a later launch can
		// tell a first launch from a repeat.
		PlayerPrefs.SetInt("HasRequestedPermissions", 1);
		// The callback is assigned before GrantPermissions so that the result is routed here.
		PermissionsGranter.PermissionRequestCallback = PermissionsGranterCallback;
		PermissionsGranter.GrantPermissions(requiredPermissions);
	}

	/// <summary>
	/// A granted result needs no action here, because the InitiateRequest loop sees it on its next
	/// frame. On denial, a due rationale brings back the rationale with Continue and Exit;
	/// otherwise the settings dialog opens.
	/// </summary>
	static void PermissionsGranterCallback(bool granted)
	{
		if (!granted)
		{
			if (!instance.ShouldShowRationale())
			{
				ShowGoToSettings();
			}
			else
			{
				ShowPermissionsRationaleMessage(false);
			}
		}
	}

	public static void ShowPermissionsRationaleMessage(bool continueOnly)
	{
		// Subscribes one button handler and one cancel handler. Whichever fires first removes
		// both, so each open dialog holds exactly one subscription pair and a handler runs only
		// once per click.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += PermissionsGranterResultCallback;
		Prime31.EtceteraAndroidManager.alertCancelledEvent += PermissionsGranterCancelCallback;
		lastContinueOnly = continueOnly;

		if (continueOnly)
		{
			Prime31.EtceteraAndroid.showAlert(permissionsTitle, permissionsRationaleText, permissionsContinue);
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert(permissionsTitle, permissionsRationaleText, permissionsContinue, permissionsExit);
		}
	}

	/// <summary>
	/// A cancelled dialog loses its handlers and is reopened in the same variant, so the rationale
	/// cannot be dismissed without a choice.
	/// </summary>
	static void PermissionsGranterCancelCallback()
	{
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= PermissionsGranterResultCallback;
		Prime31.EtceteraAndroidManager.alertCancelledEvent -= PermissionsGranterCancelCallback;
		ShowPermissionsRationaleMessage(lastContinueOnly);
	}

	/// <summary>
	/// The button argument is the label text, so it is matched against the localized strings. A
	/// label that matches neither only closes the dialog.
	/// </summary>
	static void PermissionsGranterResultCallback(string button)
	{
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= PermissionsGranterResultCallback;
		Prime31.EtceteraAndroidManager.alertCancelledEvent -= PermissionsGranterCancelCallback;

		if (button == permissionsExit)
		{
			Application.Quit();
		}
		else if (button == permissionsContinue)
		{
			instance.RequestPermissions();
		}
	}

	/// <summary>
	/// Uses its own handler pair, separate from the rationale dialog's, so the Settings label is
	/// handled only here.
	/// </summary>
	public static void ShowGoToSettings()
	{
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += PermissionsGranterShowGoToSettings;
		Prime31.EtceteraAndroidManager.alertCancelledEvent += PermissionsGranterCancelGoToSettings;
		Prime31.EtceteraAndroid.showAlert(permissionsTitle, permissionsSettingsText, permissionsSettings, permissionsExit);
	}
	
	/// <summary>
	/// Reopens the settings dialog after a cancel, so it stays up until Settings or Exit is chosen.
	/// </summary>
	static void PermissionsGranterCancelGoToSettings()
	{
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= PermissionsGranterShowGoToSettings;
		Prime31.EtceteraAndroidManager.alertCancelledEvent -= PermissionsGranterCancelGoToSettings;
		ShowGoToSettings();
	}

	static void PermissionsGranterShowGoToSettings(string button)
	{
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= PermissionsGranterShowGoToSettings;
		Prime31.EtceteraAndroidManager.alertCancelledEvent -= PermissionsGranterCancelGoToSettings;
		
		if (button == permissionsExit)
		{
			Application.Quit();
		}
		else if (button == permissionsSettings)
		{ 
			// Set before leaving so that OnApplicationPause recognizes the pause that follows as
			// the settings jump.
			exitingToSettings = true;
			PermissionsGranter.GoToSettings();
		}
	}
	
	/// <summary>
	/// Works in two steps. The pause after the settings jump moves the flag to exitedToSettings,
	/// and the next resume clears it and checks again. If access was granted in settings, nothing
	/// is shown and InitiateRequest finishes; if not, the settings dialog opens again. Pauses for
	/// other reasons leave both flags unchanged.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			if (exitingToSettings)
			{
				exitingToSettings = false;
				exitedToSettings = true;
			}
		}
		else if (exitedToSettings)
		{
			exitedToSettings = false;
			
			if (!ArePermissionsGranted())
			{
				ShowGoToSettings();
			}
		}
	}
}
