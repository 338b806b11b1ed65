/*
 * Builds the real implementations behind the TDDUtilities interfaces, each a private class that
 * holds one framework object and passes every member straight to it. The HTTP path runs from
 * CreateHttpClientWrapper through PostAsync to a response wrapper that is also its own content
 * wrapper. The FTP path runs from CreateFtpWebRequestWrapper to a request stream and then a
 * response. The TCP path runs from an unconnected client through ConnectAsync to GetStream.
 * Disposing a wrapper disposes the object it holds.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ZendeBex.TDDUtilities.Interfaces;

namespace ZendeBex.TDDUtilities
{
    /// <summary>
    /// Creates wrappers around the real framework classes.
    /// </summary>
    public class TddUtilitiesFactory : ITddUtilitiesFactory
    {
        /// <summary>
        /// Each call makes a new HttpClient with its own timeout; disposing the returned wrapper
        /// disposes that client.
        /// </summary>
        public IHttpClientWrapper CreateHttpClientWrapper(TimeSpan timeout) => new HttpClientWrapper(new HttpClient { Timeout = timeout });

        public IWebRequestWrapper CreateWebRequestWrapper(string url) => new WebRequestWrapper(WebRequest.Create(url));

        public IFtpWebRequestWrapper CreateFtpWebRequestWrapper(string username, string password, string uri)
        {
            var request = (FtpWebRequest)WebRequest.Create(uri);
            // Requests from this method can only upload; downloads or listings would need another
            // Method.
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(username, password);
            return new FtpWebRequestWrapper(request);
        }

        /// <summary>
        /// The client starts unconnected; ConnectAsync must run before GetStream.
        /// </summary>
        public ITcpClientWrapper CreateTcpClientWrapper() => new TcpClientWrapper(new TcpClient());

        private class HttpClientWrapper : IHttpClientWrapper
        {
            private readonly HttpClient _client;

            public HttpClientWrapper(HttpClient client) => _client = client;

            public TimeSpan Timeout => _client.Timeout;

            /// <summary>
            /// ConfigureAwait(false) lets the wrapping run off the caller's context, such as a UI
            /// dispatcher. A timeout surfaces as the TaskCanceledException that HttpClient throws.
            /// </summary>
            public async Task<IHttpResponseMessageWrapper> PostAsync(string url, HttpContent content, CancellationToken token) =>
                new HttpResponseMessageWrapper(await _client.PostAsync(url, content, token).ConfigureAwait(false));

            public void Dispose() => _client.Dispose();
        }

        /// <summary>
        /// One object serves as both the response and its content, so ContentWrapper returns this,
        /// and disposing it also releases the content stream.
        /// </summary>
        private class HttpResponseMessageWrapper : IHttpResponseMessageWrapper, IHttpContentWrapper
        {
            private readonly HttpResponseMessage _response;

            public HttpResponseMessageWrapper(HttpResponseMessage response) => _response = response;

            public bool IsSuccessStatusCode => _response.IsSuccessStatusCode;

            public HttpStatusCode StatusCode => _response.StatusCode;

            public IHttpContentWrapper ContentWrapper => this;

            public Task<Stream> ReadAsStreamAsync() => _response.Content.ReadAsStreamAsync();

            public void Dispose() => _response.Dispose();
        }

        private class WebRequestWrapper : IWebRequestWrapper
        {
            private readonly WebRequest _request;

            public WebRequestWrapper(WebRequest request) => _request = request;

            public WebResponse GetResponse() => _request.GetResponse();

            public Task<WebResponse> GetResponseAsync() => _request.GetResponseAsync();
        }

        private class FtpWebRequestWrapper : IFtpWebRequestWrapper
        {
            private readonly FtpWebRequest _request;

            public FtpWebRequestWrapper(FtpWebRequest request) => _request = request;

            public long ContentLength { get => _request.ContentLength; set => _request.ContentLength = value; }

            /// <summary>
            /// Disposing the returned wrapper closes the upload stream, which FtpWebRequest needs
            /// before the response is read.
            /// </summary>
            public async Task<IStreamWrapper> GetRequestStreamAsync() => new StreamWrapper(await _request.GetRequestStreamAsync().ConfigureAwait(false));

            /// <summary>
            /// The cast holds because this class is only ever built around an FtpWebRequest.
            /// </summary>
            public async Task<IFtpWebResponseWrapper> GetResponseAsync() =>
                new FtpWebResponseWrapper((FtpWebResponse)await _request.GetResponseAsync().ConfigureAwait(false));
        }

        private class FtpWebResponseWrapper : IFtpWebResponseWrapper
        {
            private readonly FtpWebResponse _response;

            public FtpWebResponseWrapper(FtpWebResponse response) => _response = response;

            public FtpStatusCode StatusCode => _response.StatusCode;

            public string StatusDescription => _response.StatusDescription;

            public void Dispose() => _response.Dispose();
        }

        private class StreamWrapper : IStreamWrapper
        {
            private readonly Stream _stream;

            public StreamWrapper(Stream stream) => _stream = stream;

            public Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => _stream.WriteAsync(buffer, offset, count, cancellationToken);

            public Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => _stream.ReadAsync(buffer, offset, count, cancellationToken);

            public void Dispose() => _stream.Dispose();
        }

        private class TcpClientWrapper : ITcpClientWrapper
        {
            private readonly TcpClient _client;

            public TcpClientWrapper(TcpClient client) => _client = client;

            public Task ConnectAsync(IPAddress address, int port) => _client.ConnectAsync(address, port);

            /// <summary>
            /// Each call wraps the client's stream anew; disposing any of these wrappers closes
            /// that stream.
            /// </summary>
            public IStreamWrapper GetStream() => new StreamWrapper(_client.GetStream());

            /// <summary>
            /// Disposing the client closes its connection, and the streams taken from it then stop
            /// working.
            /// </summary>
            public void Dispose() => _client.Dispose();
        }
    }
}
