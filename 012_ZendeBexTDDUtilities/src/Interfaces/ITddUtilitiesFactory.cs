using System;

namespace ZendeBex.TDDUtilities.Interfaces
{
    /// <summary>
    /// Creates the wrappers around the framework's network classes, so that their users can be given other implementations.
    /// </summary>
    public interface ITddUtilitiesFactory
    {
        IHttpClientWrapper CreateHttpClientWrapper(TimeSpan timeout);

        IWebRequestWrapper CreateWebRequestWrapper(string url);

        /// <summary>
        /// Creates an FTP request that uploads a file to <paramref name="uri"/> with the given credentials.
        /// </summary>
        IFtpWebRequestWrapper CreateFtpWebRequestWrapper(string username, string password, string uri);

        ITcpClientWrapper CreateTcpClientWrapper();
    }
}
