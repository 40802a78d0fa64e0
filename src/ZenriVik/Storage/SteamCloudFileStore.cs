/*
 * Exposes Steam Remote Storage as a file store. Every operation checks IsConnected first, and when
 * Steamworks is not initialized it returns -1 or false without calling Steam.
 */
using Engine.Storage;
using Steamworks;
using UnityEngine;

namespace ZenriVik.Storage
{
	public class SteamCloudFileStore : IFileStore, IRemoteFileStore
	{
		public bool IsConnected
		{
			get
			{
				bool isInitialized;

				// Any exception thrown while reading the initialization flag counts as not
				// connected.
				try
				{
					isInitialized = SteamworksDotNet.Initialized;
				}
				catch
				{
					isInitialized = false;
				}

				return isInitialized;
			}
		}

		public bool FileExists(string filePath)
		{
			// A zero-length file counts as missing, the same as an absent one.
			return (IsConnected && 
				SteamRemoteStorage.FileExists(filePath) && 
				SteamRemoteStorage.GetFileSize(filePath) > 0);
		}

		public long GetFileTimestamp(string filePath)
		{
			if (!IsConnected)
				return -1;
			
			return SteamRemoteStorage.GetFileTimestamp(filePath);
		}

		public long GetFileSize(string filePath)
		{
			if (!IsConnected)
				return -1;
			
			return SteamRemoteStorage.GetFileSize(filePath);
		}

		public int FileRead(string filePath, byte[] fileData, long count)
		{
			if (!IsConnected)
				return -1;
			
			// count is narrowed to int for the Steam call.
			return SteamRemoteStorage.FileRead(filePath, fileData, (int)count);
		}

		public bool FileWrite(string filePath, byte[] fileData, int count)
		{
			if (!IsConnected)
			{
				UnityEngine.Debug.LogWarning("Trying to write to write to Steam cloud but Steam is not initialized");
				return false;
			}
			
			return SteamRemoteStorage.FileWrite(filePath, fileData, count);
		}
	}
}
