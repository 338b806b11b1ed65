/*
 * Interfaces over HttpClient, its response and the response content, so that a POST and the
 * reading of its reply can be given other implementations. The client and the response are
 * disposable, and the response hands out its content through ContentWrapper.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeBex.TDDUtilities.Interfaces
{
    /// <summary>
    /// Wraps <see cref="HttpClient"/>.
    /// </summary>
    public interface IHttpClientWrapper : IDisposable
    {
        TimeSpan Timeout { get; }

        /// <summary>
        /// The returned response wrapper owns the HTTP response, so the caller disposes it after
        /// reading the content.
        /// </summary>
        Task<IHttpResponseMessageWrapper> PostAsync(string url, HttpContent content, CancellationToken token);
    }

    /// <summary>
    /// Wraps <see cref="HttpResponseMessage"/>.
    /// </summary>
    public interface IHttpResponseMessageWrapper : IDisposable
    {
        bool IsSuccessStatusCode { get; }

        HttpStatusCode StatusCode { get; }

        IHttpContentWrapper ContentWrapper { get; }
    }

    /// <summary>
    /// Wraps <see cref="HttpContent"/>.
    /// </summary>
    public interface IHttpContentWrapper
    {
        Task<Stream> ReadAsStreamAsync();
    }
}
