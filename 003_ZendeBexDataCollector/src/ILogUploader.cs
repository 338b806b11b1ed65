namespace ZendeBex.DataCollector
{
    using System;

    /// <summary>
    /// An interface that defines a log uploader that will upload logs to the server.
    /// </summary>
    public interface ILogUploader : IDisposable
    {
        /// <summary>
        /// Uploads the logs.
        /// </summary>
        /// <param name="token">The sending token.</param>
        void UploadLogs(string token);
    }
}
