// Stand-in for Steamworks.NET's SteamRemoteStorage: the Steam Cloud files are files under Application.persistentDataPath/SteamCloud.
using System;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        static string PathOf(string pchFile)
        {
            InteropHelp.TestIfAvailableClient();
            if (string.IsNullOrEmpty(pchFile) || Path.IsPathRooted(pchFile) || pchFile.Contains(".."))
                throw new ArgumentException("Not a Steam Cloud file name: " + pchFile);
            return Path.Combine(Application.persistentDataPath, "SteamCloud", pchFile);
        }

        public static bool FileExists(string pchFile) { return File.Exists(PathOf(pchFile)); }

        public static int GetFileSize(string pchFile)
        {
            var path = PathOf(pchFile);
            return File.Exists(path) ? (int)new FileInfo(path).Length : 0;
        }

        /// <summary>The last write time in seconds since 1970 (UTC), 0 for a missing file.</summary>
        public static long GetFileTimestamp(string pchFile)
        {
            var path = PathOf(pchFile);
            return File.Exists(path) ? new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds() : 0;
        }

        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            var path = PathOf(pchFile);
            if (!File.Exists(path)) return 0;
            var bytes = File.ReadAllBytes(path);
            int n = Math.Min(Math.Min(cubDataToRead, pvData.Length), bytes.Length);
            Array.Copy(bytes, pvData, n);
            return n;
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            var path = PathOf(pchFile);
            if (cubData < 0 || cubData > pvData.Length) return false;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write)) stream.Write(pvData, 0, cubData);
            return true;
        }

        public static bool FileDelete(string pchFile)
        {
            var path = PathOf(pchFile);
            if (!File.Exists(path)) return false;
            File.Delete(path);
            return true;
        }
    }
}
