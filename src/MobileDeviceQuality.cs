/*
 * Classifies the device into a Low, Medium or High tier from its GPU name, GPU vendor and system
 * memory, then applies graphics and timing settings for that tier. Init runs the steps in a fixed
 * order: it records hardware facts, maps quality-level names to their indices, picks the tier
 * through the vendor detectors, then applies preferences in GlobalInit, which branches on the tier
 * just picked. The detectors share the foundDeviceType flag, which the final fallback check reads.
 * Lookups by quality name go through qualityMap, so InitQualitySettings must run before
 * SetQuality, GetQuality or IsQuality.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class MobileDeviceQuality{
	public enum DeviceQuality
	{
		Low,
		Medium,
		High
	};
	
	/// <summary>
	/// Starts at Low and is overwritten by InitAndroid or InitStandalone; GlobalInit reads it, so
	/// it must be set before GlobalInit runs.
	/// </summary>
	public static DeviceQuality deviceQuality = DeviceQuality.Low;
	static Dictionary<string, int> qualityMap = new Dictionary<string, int>();
	
	public static bool isInited;
	static Dictionary<string, object> deviceData = new Dictionary<string, object>();
	/// <summary>
	/// Set by any detector that recognizes its GPU family and never reset, so it stays true across
	/// repeated Init calls.
	/// </summary>
	static bool foundDeviceType = false;

	public static bool enableLowEndShadows = false;

	public static float safezeoneScale = 0.85f;
	/// <summary>
	/// Static fields initialize in textual order, so this sees 0.85 and holds about 1.176; it is
	/// computed once and does not follow later changes to safezeoneScale.
	/// </summary>
	public static float inverseSafezeoneScale = 1/safezeoneScale;
	
	public static float safezoneOffsetScale = 0.05f;
	public static float safezoneOffsetFOVTarget = 5;
	/// <summary>
	/// Starts equal to the target value of 5.
	/// </summary>
	public static float safezoneOffsetFOV = safezoneOffsetFOVTarget;
	
	
	
	static public bool IsLowEnd()
	{
		return deviceQuality == DeviceQuality.Low;  
	}
	static public bool IsMidRange()
	{
		return deviceQuality == DeviceQuality.Medium;  
	}
	static public bool IsHighEnd()
	{
		return deviceQuality == DeviceQuality.High;  
	}
	
	static public void Init()
	{
		GetDeviceInfo();
		InitQualitySettings();
		InitAndroid();
		GlobalInit();
		// Set last, so it is true only after every setup step has returned.
		isInited = true;
	}
	
	static public void GetDeviceInfo()
	{
		deviceData["DeviceModel"] = SystemInfo.deviceModel;
		deviceData["OperatingSystem"] = SystemInfo.operatingSystem;
		deviceData["GraphicsDeviceName"] = SystemInfo.graphicsDeviceName;
		deviceData["GraphicsDeviceVersion"] = SystemInfo.graphicsDeviceVersion;
		deviceData["ShaderLevel"] = SystemInfo.graphicsShaderLevel;
		deviceData["VRAM"] = SystemInfo.graphicsMemorySize;
		deviceData["RAM"] = SystemInfo.systemMemorySize;
		deviceData["ScreenWidth"] = Screen.currentResolution.width;
		deviceData["ScreenHeight"] = Screen.currentResolution.height;
	}
	
	static public void InitStandalone()
	{
		deviceQuality = DeviceQuality.High;
	}
	
	static public void InitAndroid()
	{
		bool isLowEnd = false;
		
		// Each check is skipped once an earlier one is true; for example a device with under 1000
		// MB of memory never runs any GPU detector.
		isLowEnd = isLowEnd || SystemInfo.systemMemorySize < 1000;
		isLowEnd = isLowEnd || IsDeviceLowEndAdreno();
		isLowEnd = isLowEnd || IsDeviceLowEndMali();
		isLowEnd = isLowEnd || IsDeviceLowEndTegra();
		isLowEnd = isLowEnd || IsDeviceLowEndPowerVR();
		// Must stay last because it reads foundDeviceType, which only the detectors above set; if
		// an earlier check short-circuited, the flag may be unset, but the result is already true.
		isLowEnd = isLowEnd || IsDeviceLowEndOther();

		if(isLowEnd)
		{
			deviceQuality = DeviceQuality.Low;
		} else {
			deviceQuality = DeviceQuality.High;
		}
	}
	
	static private bool IsDeviceLowEndOther()
	{
		bool isBadDevice = false;
		
		//low end if we dont detect the gpu type
		if(!foundDeviceType)
		{
			isBadDevice = true;
		}
		
		return isBadDevice;
	}
	
	static private bool IsDeviceLowEndPowerVR()
	{
		string deviceName = SystemInfo.graphicsDeviceName.ToLower();
		string vendorName = SystemInfo.graphicsDeviceVendor.ToLower();
		
		bool isBadDevice = false;
		
		if(deviceName.Contains("sgx") || vendorName.Contains("imgtec"))
		{
			foundDeviceType = true;
				// A four-digit g-number such as in "powervr rogue g6430" counts as capable; a name
				// without one, such as "powervr sgx 544", counts as low end.
				bool isMatch = Regex.IsMatch(deviceName, @"g\d{4}");
				
				if(!isMatch)
				{
					isBadDevice = true;
				}
		}
		return isBadDevice;
	}
	
	static private bool IsDeviceLowEndTegra()
	{
		string deviceName = SystemInfo.graphicsDeviceName.ToLower();
		string vendorName = SystemInfo.graphicsDeviceVendor.ToLower();
		
		bool isBadDevice = false;
		
		if(deviceName.Contains("tegra") || vendorName.Contains("nvidia"))
		{
			foundDeviceType = true;
			// Matched as substrings of the lowercased name, so any name containing "tegra 3" is
			// low end, while other Tegra or NVIDIA names count as capable.
			if(deviceName.Contains("tegra 1") || deviceName.Contains("tegra 2") || deviceName.Contains("tegra 3"))
			{
				isBadDevice = true;
			}
		}
		return isBadDevice;
	}
	
	static private bool IsDeviceLowEndMali()
	{
		string deviceName = SystemInfo.graphicsDeviceName.ToLower();
		string vendorName = SystemInfo.graphicsDeviceVendor.ToLower();
		
		bool isBadDevice = false;
		
		if(deviceName.Contains("mali") || vendorName.Contains("arm"))
		{
			foundDeviceType = true;
			// Takes the first "t" plus three digits: "mali-t628" gives "t628", the "t" is removed,
			// and 628 is below 720, so the device is low end. Names with no such match stay at 0
			// and also count as low end.
			string numberStr = Regex.Match(deviceName, @"t\d{3}").Value;
			int number = 0;
			if(!String.IsNullOrEmpty(numberStr))
			{
				numberStr = numberStr.Remove(0,1);
				if(!Int32.TryParse(numberStr, out number))
				{
					number = 0;
				}
			}
			
			if(number < 720)
			{
				isBadDevice = true;
			}
		}
		
		return isBadDevice;
	}
	
	static private bool IsDeviceLowEndAdreno()
	{
		string deviceName = SystemInfo.graphicsDeviceName.ToLower();
		string vendorName = SystemInfo.graphicsDeviceVendor.ToLower();
		
		bool isBadDevice = false;
		
		if(deviceName.Contains("adreno") || vendorName.Contains("qualcomm"))
		{
			foundDeviceType = true;
			
			// Takes the first run of three digits anywhere in the name: "adreno (tm) 320" yields
			// 320, below 330, so low end, while 330 passes. A name with no three digits stays at 0
			// and is low end.
			string numberStr = Regex.Match(deviceName, @"\d{3}").Value;
			int number = 0;
			if(!String.IsNullOrEmpty(numberStr))
			{
				if(!Int32.TryParse(numberStr, out number))
				{
					number = 0;
				}
			}
			
			if(number < 330)
			{
				isBadDevice = true;
			}
		}
		
		return isBadDevice;
	}
	
	static public void InitQualitySettings()
	{
		string[] qualityLevels = QualitySettings.names;
		
		for (int i = 0; i < qualityLevels.GetLength(0); i++)
		{
			string qualityLevel = qualityLevels[i];
			// If two levels share a name, the later index wins.
			qualityMap[qualityLevel] = i;
		} 
	}
	
	static public void SetQuality(string quality)
	{
		if(qualityMap.ContainsKey(quality))
		{
			// Unknown names are ignored; the true argument asks Unity to apply expensive changes
			// as well.
			QualitySettings.SetQualityLevel(qualityMap[quality], true); 
		}
	}
	
	static public int GetQuality(string quality)
	{
		// -1 marks a name missing from qualityMap.
		int level = -1;
		if(qualityMap.ContainsKey(quality))
		{
			level = qualityMap[quality]; 
		}
		return level;
	}
	
	static public bool IsQuality(string quality)
	{
		// An unknown name gives -1, which never equals a current level index, so the result is
		// false.
		return QualitySettings.GetQualityLevel() == GetQuality(quality);
	}
	
	static public void GlobalInit()
	{
		ZenriVik.Preferences.AntiAliasingEnabled = false;
		ZenriVik.Preferences.BloomEnabled = false; 
		ZenriVik.Preferences.DepthOfFieldEnabled = false;
		ZenriVik.Preferences.SSAOEnabled = false;
		ZenriVik.Preferences.VSyncEnabled = true;

		ZenriVik.Preferences.FastShadersEnabled = true;

		// InitAndroid only produces Low or High, so the Medium branch applies only when other code
		// sets deviceQuality to Medium before this runs.
		if(deviceQuality == DeviceQuality.Low)
		{
			enableLowEndShadows = false;

			ZenriVik.Preferences.TextureQuality = 0;
			// enableLowEndShadows was set to false just above, so this writes 0.
			ZenriVik.Preferences.ShadowQuality = enableLowEndShadows ? 1 : 0;
			QualitySettings.shadowDistance = 10f;
			// 0.025 s gives 40 physics steps per second; capping maximumDeltaTime at 0.1 s limits
			// one slow frame to at most four steps.
			Time.fixedDeltaTime = 0.025f;
			Time.maximumDeltaTime = 0.1f;

		}
		else if(deviceQuality == DeviceQuality.Medium)
		{
			ZenriVik.Preferences.TextureQuality = 1;
			ZenriVik.Preferences.ShadowQuality = 1;
			QualitySettings.shadowDistance = 15f;
		}
		else if(deviceQuality == DeviceQuality.High)
		{
			ZenriVik.Preferences.TextureQuality = 2;
			ZenriVik.Preferences.ShadowQuality = 2;
			QualitySettings.shadowDistance = 20f;
		}
		
		bool disableNativeShadows = false;
		
		// The keywords are toggled as a pair so exactly one of the two is enabled globally for all
		// shaders.
		if(disableNativeShadows)
		{
			Shader.DisableKeyword("ENABLE_NATIVE_SHADOWS");
			Shader.EnableKeyword("DISABLE_NATIVE_SHADOWS");
		}
		else
		{
			Shader.EnableKeyword("ENABLE_NATIVE_SHADOWS");
			Shader.DisableKeyword("DISABLE_NATIVE_SHADOWS");
		}
	}
	
	public static bool IsRetina()
	{
		// Returns false in every case.
		bool retina = false;
		
		return retina;
	}
	
	static public void LevelInit()
	{
		if(QualitySettings.GetQualityLevel() < GetQuality("Good"))
		{
		}
		
		if(IsRetina())
		{
		}
	}
}
