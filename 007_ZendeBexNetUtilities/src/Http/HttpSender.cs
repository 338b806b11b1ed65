using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZendeBex.NetUtilities.Http
{
    using ZendeBex.TDDUtilities.Interfaces;

    /// <summary>
    /// Sends GET and POST through wrappers from the factory, so tests can put fakes in their place.
    /// The timeout applies to the shared HTTP client used for POST.
    /// </summary>
    public class HttpSender : IHttpSender
    {
        #region Fields
        private readonly ITddUtilitiesFactory _tddUtilitiesFactory;
        private readonly IHttpClientWrapper _httpClient;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of <see cref="HttpSender"/>.
        /// </summary>
        /// <param name="tddUtilitiesFactory">
        /// An instance of <see cref="ITddUtilitiesFactory"/> to be used internally.
        /// </param>
        /// <param name="timeOutMilliseconds">
        /// The time limit before timing our responses from of POST requests send by this instance, in milliseconds.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="tddUtilitiesFactory"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="timeOutMilliseconds"/> is invalid.
        /// </exception>
        public HttpSender(ITddUtilitiesFactory tddUtilitiesFactory, int timeOutMilliseconds)
        {
            _tddUtilitiesFactory = tddUtilitiesFactory ?? throw new ArgumentNullException(nameof(tddUtilitiesFactory));

            // Zero is allowed here; only negative values are rejected.
            if (timeOutMilliseconds < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(timeOutMilliseconds), timeOutMilliseconds, "Invalid Timeout for HttpSender creation.");
            }

            // The client is created once per sender and reused for every POST.
            _httpClient = _tddUtilitiesFactory.CreateHttpClientWrapper(TimeSpan.FromMilliseconds(timeOutMilliseconds));
        }
        #endregion 

        #region Public Methods

        /// <summary>
        /// Sends a GET request to the specified URL, using the specified query parameters.
        /// </summary>
        /// <param name="url">
        /// The URL of the target.
        /// </param>
        /// <param name="queryParameters">
        /// The query parameters used as additional URL filters.
        /// </param>
        /// <returns>
        /// A task holding the HTTP response of the GET request.
        /// </returns>
        /// <exception cref="AggregateException">
        /// Anything from GET request, as defined by <see cref="IWebRequestWrapper.GetResponse"/>
        /// </exception>
        public async Task SendGetRequestAsync(string url, IDictionary<string, object> queryParameters)
        {
            // Keys and values are URL-encoded; for example { a: 1, b: "x y" } gives
            // "url?a=1&b=x%20y". A null or empty dictionary leaves the URL as is.
            var stringifiedParams = queryParameters?.Count > 0 ? url + "?" + string.Join("&", queryParameters.Select(x => $"{Uri.EscapeDataString(x.Key)}={Uri.EscapeDataString(x.Value?.ToString() ?? string.Empty)}"))
                : url;

            // The response is only disposed; its status and body are never read.
            using (await _tddUtilitiesFactory.CreateWebRequestWrapper(stringifiedParams).GetResponseAsync())
            { }
        }

        /// <summary>
        /// Sends a POST request with the given data to the given url.
        /// </summary>
        /// <param name="url">
        /// The url to send the request to.
        /// </param>
        /// <param name="data">
        /// The data to POST.
        /// </param>
        /// <param name="token">
        /// The cancellation token.
        /// </param>
        /// <exception cref="OperationCanceledException">
        /// If the provided <paramref name="token"/> is canceled when <see cref="System.Threading.CancellationToken.ThrowIfCancellationRequested"/> is called.
        /// </exception>
        /// <exception cref="AggregateException">
        /// Anything from POST request, as defined by <see cref="System.Net.Http.HttpMessageInvoker.SendAsync"/>
        /// </exception>
        /// <returns>
        /// A task holding the HTTP response of the POST request.
        /// </returns>
        public async Task SendPostRequestAsync(string url, string data, System.Threading.CancellationToken token)
        {
            // UTF-8 encoding keeps every character, and a null data throws
            // before any request is sent.
            var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(data));

            using (var response = await _httpClient.PostAsync(url, new System.Net.Http.StreamContent(stream), token))
            {
                if (!response.IsSuccessStatusCode)
                {
                    string content;
                    using (System.IO.Stream responseStream = await response.ContentWrapper.ReadAsStreamAsync())
                    using (System.IO.StreamReader contentReader = new System.IO.StreamReader(responseStream, System.Text.Encoding.UTF8))
                    {
                        content = await contentReader.ReadToEndAsync();
                    }

                    // The body in the error message is cut to its first 100 characters so long
                    // payloads do not flood the message.
                    throw new InvalidOperationException($"Failed to POST request to url {url} with body (partial) {data.Substring(0, Math.Min(100, data.Length))}: {response.StatusCode}: {content}");
                };
            }
        }
        #endregion 

        #region Properties
        /// <summary>
        /// Gets the amount of time to wait before a response has been received.
        /// </summary>
        public TimeSpan Timeout => _httpClient?.Timeout ?? TimeSpan.FromMilliseconds(0);
        #endregion
    }
}
