/*
 * Works out once, in the static constructor, which desktop operating system the editor or player
 * runs on and exposes it as OS; every other runtime platform, such as mobile ones, maps to
 * Undefined.
 */
using UnityEngine;

namespace Engine
{
	public static class Platform
	{
		public enum OSTypes
		{
			Undefined,
			Windows,
			OSX,
			Linux
		}

		static Platform()
		{
			OS = DetermineOS();
		}

		public static OSTypes OS
		{
			get;
			private set;
		}

		private static OSTypes DetermineOS()
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				return OSTypes.Windows;
			}
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
			{
				return OSTypes.OSX;
			}
			if (Application.platform == RuntimePlatform.LinuxPlayer)
			{
				return OSTypes.Linux;
			}
			return OSTypes.Undefined;
		}
	}
}
