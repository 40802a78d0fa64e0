namespace Engine.Storage
{
	/// <summary>
	/// A file store kept by an online service, usable only while connected to it.
	/// </summary>
	public interface IRemoteFileStore
	{
		bool IsConnected { get; }
	}
}
