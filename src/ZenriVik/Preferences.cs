using Assets.Scripts.Core;
using System;
using UnityEngine;

namespace ZenriVik
{
    public static class Preferences
    {
		public static event System.Action GamepadIconChanged;
		
		const string c_currentLevelKey = "iab_current_level";
		const string c_currentLevelDefault = "Day1";

		public static string DefaultLevelName { get { return c_currentLevelDefault; } }

		public static string CurrentLevelId
		{
			get
			{
				return PlayerPrefs.GetString(c_currentLevelKey, c_currentLevelDefault);
			}
			set
			{
				PlayerPrefs.SetString(c_currentLevelKey, value);
				Save();
			}
		}

		public static ControlSchemes ControlScheme
		{
#if UNITY_ANDROID || UNITY_IOS
			get { return ControlSchemes.Touch; }
#else
			get { return ControlSchemes.Default; }
#endif
			set
            {
                PlayerPrefs.SetInt("ControlScheme", (int)value);
				ZenriVik.LTGame.Instance.Player.ControlSelection.ActiveScheme = value;
            }
		}
		
		// -------------------------------------------------
		// Accessibility settings
		// -------------------------------------------------
		
		const string c_mouseViewSensitivity = "mouse_view_sensitivity";
		const string c_hapticFeedback = "haptic_feedback";
		
		const float c_defaultMouseViewSensitivity = 0.6f;
		
		public static float MouseViewSensitivity
		{
			get
			{
				return PlayerPrefs.GetFloat(c_mouseViewSensitivity, c_defaultMouseViewSensitivity);
			}
			set
			{
				PlayerPrefs.SetFloat(c_mouseViewSensitivity, value);
				Save();
			}
		}
		
		public static bool HapticFeedbackEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_hapticFeedback, 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(c_hapticFeedback, value ? 1 : 0);
				Save();
			}
		}
		
		// -------------------------------------------------
		// Controls settings
		// -------------------------------------------------
		
		const string c_keyBindPrefix = "keyBindingTraversal";
		
		public static void SaveKeyBindings(TraversalKeyBindings bindings)
		{
			foreach(var item in bindings.Bindings)
			{
				var playerPrefKey = c_keyBindPrefix + item.Key.ToString();
				var bindingValue = item.Value.ToString();
				PlayerPrefs.SetString(playerPrefKey, bindingValue);
			}
			
			Save();
		}

		public static bool VideoRecordingEnabled
		{
			get
			{
				// VideoRecording has been removed, so should be fixed always to false. This is here
				// solely for it's reference in the original code, so we don't have to change it everywhere it was
				// being referenced.
				return false;
			}			
		}

		const string c_mobileVideoRecordingEnabled = "mobile_video_recording_enabled";
		const string c_mobileInvertCameraXAxis = "mobile_invert_camera_x_axis";
		const string c_mobileInvertCameraYAxis = "mobile_invert_camera_y_axis";
		const string c_mobileSafezoneEnabled = "mobile_safezone_enabled";

		public static bool InvertCameraXAxis
		{
			get { return PlayerPrefs.GetInt(c_mobileInvertCameraXAxis, 0) == 1; }
			set { PlayerPrefs.SetInt(c_mobileInvertCameraXAxis, value ? 1 : 0); }
		}

		public static bool InvertCameraYAxis
		{
			get { return PlayerPrefs.GetInt(c_mobileInvertCameraYAxis, 0) == 1; }
			set { PlayerPrefs.SetInt(c_mobileInvertCameraYAxis, value ? 1 : 0); }
		}

		public static bool SafezoneEnabled
		{
			get { return PlayerPrefs.GetInt(c_mobileSafezoneEnabled, 0) == 1; }
			set { PlayerPrefs.SetInt(c_mobileSafezoneEnabled, value ? 1 : 0); }
		}

		public static void LoadKeyBindings(ref TraversalKeyBindings bindings)
		{
			foreach(var action in bindings.SupportedActions)
			{
				var playerPrefKey = c_keyBindPrefix + action.ToString();
			
				if(PlayerPrefs.HasKey(playerPrefKey))
				{
					var defaultValue = KeyCode.None.ToString();
					var bindingValue = PlayerPrefs.GetString(playerPrefKey, defaultValue);
					var key = (KeyCode)System.Enum.Parse(typeof(KeyCode), bindingValue);
					bindings.SetBinding(action, key);
				}
			}
		}
		
		// -------------------------------------------------
		// Graphic settings
		// -------------------------------------------------
		
		const string c_savedGamePadIcons = "saved_gamepad_icons";
		const string c_preferredResolutionWidth = "preferred_resolution_width";
		const string c_preferredResolutionHeight = "preferred_resolution_height";
		const string c_windowedMode = "windowed_mode";
		const string c_ssao = "ssao_enabled";
		const string c_antiAliasing = "anti_aliasing_enabled";
		const string c_bloom = "bloom_enabled";
		const string c_depthOfField = "depth_of_field_enabled";
		const string c_vsync = "vsync_enabled";
		const string c_fastShaders = "fast_shaders_enabled";
		const string c_shadowQuality = "shadows_quality";
		const string c_textureQuality = "textures_quality";
		const string c_controlsOverlayEnabled = "controls_overlay_enabled";
		const string c_mouseDragIndicatorEnabled = "mouse_drag_indicator_enabled";
		const string c_qualityManager = "quality_manager_enabled";
		const string c_qualityManagerNotification = "quality_manager_notification_enabled";
		
		public static int SavedGamepadIcons 
		{
			get 
			{ 
				if(PlayerPrefs.HasKey(c_savedGamePadIcons))
				{
					return PlayerPrefs.GetInt(c_savedGamePadIcons);
				}
				else
				{
					return 0;
				}
			}
			set
			{
				PlayerPrefs.SetInt(c_savedGamePadIcons, value);
				Save();
				GameExtensions.SafeInvoke(GamepadIconChanged);
			}
		}
		
		public static Resolution PreferredResolution
		{
			get
			{
				if (PlayerPrefs.HasKey(c_preferredResolutionWidth) && PlayerPrefs.HasKey(c_preferredResolutionHeight))
				{
					return new Resolution
					{
						width = PlayerPrefs.GetInt(c_preferredResolutionWidth),
						height = PlayerPrefs.GetInt(c_preferredResolutionHeight)
					};
				}
				else
				{
					var resolutions = Screen.resolutions;
					return resolutions[resolutions.Length - 1];
				}
			}
			set
			{
				Screen.SetResolution(value.width, value.height, !WindowedMode);
				PlayerPrefs.SetInt(c_preferredResolutionWidth, value.width);
				PlayerPrefs.SetInt(c_preferredResolutionHeight, value.height);
				Save();
			}
		}
		
		public static bool WindowedMode
		{
			get
			{
				return PlayerPrefs.GetInt(c_windowedMode, 0) == 1;
			}
			set
			{
				var resolution = PreferredResolution;
				Screen.SetResolution(resolution.width, resolution.height, !value);
				PlayerPrefs.SetInt(c_windowedMode, value ? 1 : 0);
				Save();
			}
		}
		
		public static bool SSAOEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_ssao, 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(c_ssao, value ? 1 : 0);
				Save();
			}
		}
		
		public static bool AntiAliasingEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_antiAliasing, 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(c_antiAliasing, value ? 1 : 0);
				Save();
			}
		}
		
		public static bool BloomEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_bloom, 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(c_bloom, value ? 1 : 0);
				Save();
			}
		}
		
		public static bool DepthOfFieldEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_depthOfField, 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(c_depthOfField, value ? 1 : 0);
				Save();
			}
		}
		
		public static bool VSyncEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_vsync, 1) != 0;
			}
			set
			{
				var syncValue = value ? 2 : 0;
				QualitySettings.vSyncCount = syncValue;
				PlayerPrefs.SetInt(c_vsync, syncValue);
				Save();
			}
		}

		public static bool FastShadersEnabled
		{
			get
			{
				return PlayerPrefs.GetInt(c_fastShaders, 0) == 1;
			}
			set
			{
				Shader.globalMaximumLOD = value ? 200 : 400;
				PlayerPrefs.SetInt(c_fastShaders, value ? 1 : 0);
				Save();
			}
		}

		public static int ShadowQuality
		{
			get
			{
				return PlayerPrefs.GetInt(c_shadowQuality, 3);
			}
			set
			{
				PlayerPrefs.SetInt(c_shadowQuality, Math.Min(3, Math.Max(value, 0)));
				UpdateQualitySettings();
			}
		}
		
		static void UpdateQualitySettings(){
			var qualityLevel = ((ShadowQuality*3)+TextureQuality);
			QualitySettings.SetQualityLevel(qualityLevel);
		}
		

		public static int TextureQuality
		{
			get
			{
				return PlayerPrefs.GetInt(c_textureQuality, 2);
			}
			set
			{
				PlayerPrefs.SetInt(c_textureQuality, Math.Min(2, Math.Max(value, 0)));
				UpdateQualitySettings();
			}
		}

		public static int ControlsOverlayHidden
		{
			get
			{
				if(PlayerPrefs.HasKey(c_controlsOverlayEnabled))
				{
					return PlayerPrefs.GetInt(c_controlsOverlayEnabled);
				}
				else
				{
					return 0;
				}
			}
			set
			{
				GameManager.Instance.ControlOverlaysHiddenByOption = (value == 1);
				PlayerPrefs.SetInt(c_controlsOverlayEnabled, value);
			}
		}
		
		public static int MouseDragIndicatorHidden
		{
			get
			{
				if(PlayerPrefs.HasKey(c_mouseDragIndicatorEnabled))
				{
					return PlayerPrefs.GetInt(c_mouseDragIndicatorEnabled);
				}
				else
				{
					return 0;
				}
			}
			set
			{
				GameManager.Instance.MouseDragIndicatorHiddenByOption = (value == 1);
				PlayerPrefs.SetInt(c_mouseDragIndicatorEnabled, value);
			}
		}
		
		// -------------------------------------------------
		// Saving
		// -------------------------------------------------

		public static void Save()
        {
            PlayerPrefs.Save();
        }

#if UNITY_EDITOR
		[UnityEditor.MenuItem("Tools/Preferences/Clear Controls Overlay &F11")]
		public static void ClearControlsOverlay()
		{
			PlayerPrefs.DeleteKey(c_controlsOverlayEnabled);
			UnityEngine.Debug.Log("Deleted key " + c_controlsOverlayEnabled);
		}
#endif
    }
}
