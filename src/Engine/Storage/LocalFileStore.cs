using System;
using System.IO;

namespace Engine.Storage
{
	/// <summary>
	/// Files on this machine's disk, under a root folder; the folders are made when first written to.
	/// </summary>
	public class LocalFileStore : IFileStore
	{
		private readonly string m_rootDirectory;

		public LocalFileStore(string rootDirectory)
		{
			m_rootDirectory = rootDirectory;
		}

		private string FullPath(string filePath)
		{
			return Path.Combine(m_rootDirectory, filePath);
		}

		public bool FileExists(string filePath)
		{
			return File.Exists(FullPath(filePath));
		}

		/// <summary>
		/// The time of the last write in seconds since 1970 (UTC), or -1 when there is no such file.
		/// </summary>
		public long GetFileTimestamp(string filePath)
		{
			var path = FullPath(filePath);
			if (!File.Exists(path))
				return -1;

			return new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds();
		}

		public long GetFileSize(string filePath)
		{
			var path = FullPath(filePath);
			if (!File.Exists(path))
				return -1;

			return new FileInfo(path).Length;
		}

		public int FileRead(string filePath, byte[] fileData, long count)
		{
			var path = FullPath(filePath);
			if (!File.Exists(path))
				return -1;

			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				int total = 0;
				int wanted = (int)Math.Min(count, fileData.Length);
				while (total < wanted)
				{
					int read = stream.Read(fileData, total, wanted - total);
					if (read <= 0)
						break;
					total += read;
				}
				return total;
			}
		}

		/// <summary>
		/// Writes to a temporary file beside the target, then moves it in place, so a failed write
		/// leaves the previous file whole.
		/// </summary>
		public bool FileWrite(string filePath, byte[] fileData, int count)
		{
			var path = FullPath(filePath);
			try
			{
				var directory = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(directory))
					Directory.CreateDirectory(directory);

				var temporaryPath = path + ".tmp";
				using (var stream = new FileStream(temporaryPath, FileMode.Create, FileAccess.Write))
				{
					stream.Write(fileData, 0, count);
				}
				File.Move(temporaryPath, path, true);
				return true;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				return false;
			}
		}
	}
}
