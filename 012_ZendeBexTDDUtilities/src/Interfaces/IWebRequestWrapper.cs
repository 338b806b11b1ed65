/*
 * Interfaces over WebRequest, an FTP upload request with its response, a stream and a TcpClient.
 * Each member passes straight to the framework call it wraps. The FTP and TCP users follow the
 * framework's order: set the length, write the request stream, then read the response; or connect,
 * then get the stream.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeBex.TDDUtilities.Interfaces
{
    /// <summary>
    /// Wraps <see cref="WebRequest"/>.
    /// </summary>
    public interface IWebRequestWrapper
    {
        WebResponse GetResponse();

        Task<WebResponse> GetResponseAsync();
    }

    /// <summary>
    /// Wraps <see cref="FtpWebRequest"/>.
    /// </summary>
    public interface IFtpWebRequestWrapper
    {
        /// <summary>
        /// Set it before GetRequestStreamAsync; FtpWebRequest rejects property changes once the
        /// request has started.
        /// </summary>
        long ContentLength { get; set; }

        Task<IStreamWrapper> GetRequestStreamAsync();

        Task<IFtpWebResponseWrapper> GetResponseAsync();
    }

    /// <summary>
    /// Wraps <see cref="FtpWebResponse"/>.
    /// </summary>
    public interface IFtpWebResponseWrapper : IDisposable
    {
        FtpStatusCode StatusCode { get; }

        string StatusDescription { get; }
    }

    /// <summary>
    /// Wraps <see cref="System.IO.Stream"/>.
    /// </summary>
    public interface IStreamWrapper : IDisposable
    {
        Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);

        Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Wraps <see cref="System.Net.Sockets.TcpClient"/>.
    /// </summary>
    public interface ITcpClientWrapper : IDisposable
    {
        /// <summary>
        /// Must complete before GetStream, which fails on an unconnected TcpClient.
        /// </summary>
        Task ConnectAsync(IPAddress address, int port);

        IStreamWrapper GetStream();
    }
}
