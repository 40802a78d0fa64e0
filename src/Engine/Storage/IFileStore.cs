namespace Engine.Storage
{
	/// <summary>
	/// A place that keeps named files as bytes: the local disk, or a platform's cloud storage.
	/// </summary>
	public interface IFileStore
	{
		bool FileExists(string filePath);

		long GetFileTimestamp(string filePath);

		long GetFileSize(string filePath);

		/// <summary>
		/// Reads up to count bytes of the file into fileData; returns how many were read, or -1.
		/// </summary>
		int FileRead(string filePath, byte[] fileData, long count);

		/// <summary>
		/// Writes the first count bytes of fileData as the whole file; returns whether it was written.
		/// </summary>
		bool FileWrite(string filePath, byte[] fileData, int count);
	}
}
