/*
 * Deletes a Steam remote storage file through a FileDeleteRequest. The request registers a
 * callback for the published-file-deleted notification and calls SteamRemoteStorage.FileDelete
 * when deployed. On that notification it passes the file path to the caller's handler and then
 * raises Completed.
 */
using System;
using Steamworks;

namespace ZenriVik.Services.Steam
{
    /// <summary>
    /// Provides an API and dependency injection for game code to access steam
    /// functionality.
    /// </summary>
    public class SteamService : IService, IGameService
    {
        public void DeleteFile(string file, Action<string> deleted)
        {
            var request = new FileDeleteRequest(file, deleted);
            request.Deploy();
        }

        private class FileDeleteRequest : ISteamApiRequest
        {
            private string m_filePath;
            private Callback<RemoteStoragePublishedFileDeleted_t> m_RemoteStoragePublishedFileDeleted;
            private System.Action<string> m_response;

            public event Action Completed;

            public FileDeleteRequest(string file, Action<string> onResponse)
            {
                m_filePath = file;
                // Registering in the constructor puts the listener in place before Deploy issues
                // the delete.
                m_RemoteStoragePublishedFileDeleted = Callback<RemoteStoragePublishedFileDeleted_t>
                    .Create(OnRemoteStoragePublishedFileDeleted);
                m_RemoteStoragePublishedFileDeleted.Register(OnRemoteStoragePublishedFileDeleted);

                m_response = onResponse;
            }

            public void Deploy()
            {
                SteamRemoteStorage.FileDelete(m_filePath);
            }

            private void OnRemoteStoragePublishedFileDeleted(RemoteStoragePublishedFileDeleted_t pCallback)
            {
                // A null handler is allowed; Completed is still raised.
                if (m_response != null)
                    m_response(m_filePath);
                if (Completed != null)
                    Completed();
            }
        }
    }
}
