namespace ZendeBex.NetUtilities.Http
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using ZendeBex.ILog;
    using ZendeBex.Log;

    /// <summary>
    /// A static class for working with HTTP request.
    /// </summary>
    public static class HttpRequest
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name);
        #region Public Methods
        /// <summary>
        /// Sends the given HTTP post and returns the server response. Note returns string.Empty if
        /// !response.StatusCode == HttpStatusCode.Ok (200)
        /// </summary>
        /// <param name="URL">
        /// The HTTP address.
        /// </param>
        /// <param name="contentType">
        /// The content type.
        /// </param>
        /// <param name="clientData">
        /// The client data.
        /// </param>
        /// <param name="userLogin">
        /// The user login.
        /// </param>
        /// <param name="userPassword">
        /// The user password.
        /// </param>
        /// <returns>
        /// the result of operation
        /// </returns>
        public static string RequestPost(string URL, HttpContentType contentType, string clientData, string userLogin, string userPassword)
        {
            // Stays empty unless the status code is 200, so a caller cannot tell an
            // empty body from a failed request.
            string serverResponse = string.Empty;

            try
            {
                WebRequest request = CreateWebRequest(URL, contentType, clientData, userLogin, userPassword);

                WebResponse response = request.GetResponse();
                // Compares the numeric status code, so the reason phrase sent by the server
                // does not matter.
                if (((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
                {
                    using (Stream dataStream = response.GetResponseStream())
                    {
                        // Open the stream using a StreamReader for easy access.
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            // Read the content.
                            serverResponse = reader.ReadToEnd();
                        }
                    }
                }
                else
                {
                    // This branch only logs; the method still returns the empty string below.
                    logger.Error("Failed POST request to " + URL + " with status " + ((HttpWebResponse)response).StatusDescription);
                }

                // The response is closed only on this path; if reading throws, the catch below
                // returns without closing it.
                response.Close();

                return serverResponse;
            }
            catch (Exception e)
            {
                // Any failure, including a 4xx or 5xx reply that GetResponse raises as a
                // WebException, ends up here and gives the empty string.
                logger.Error("Exception: " + e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends the given HTTP get and returns the server response.
        /// </summary>
        /// <param name="URL">
        /// The HTTP address.
        /// </param>
        /// <param name="userLogin">
        /// The user login.
        /// </param>
        /// <param name="userPassword">
        /// The user password.
        /// </param>
        /// <returns>
        /// the server resposne
        /// </returns>
        public static string RequestGet(string URL, string userLogin, string userPassword)
        {
            string serverResponse = string.Empty;

            try
            {
                WebRequest request = WebRequest.Create(URL);

                // The header is added only when both login and password are non-empty; one of them
                // alone sends no credentials.
                if (!string.IsNullOrEmpty(userLogin) && !string.IsNullOrEmpty(userPassword))
                {
                    string authInfo = userLogin + ":" + userPassword;
                    // Encoding.Default is the machine's ANSI code page, so non-ASCII credentials
                    // encode differently from machine to machine.
                    authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
                    request.Headers["Authorization"] = "Basic " + authInfo;
                }

                request.Method = "GET";

                WebResponse response = request.GetResponse();
                // Same status code test as RequestPost; on any other status the method returns
                // the empty string without logging.
                if (((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
                {
                    // Get the stream containing content returned by the server.
                    Stream dataStream = response.GetResponseStream();

                    // Open the stream using a StreamReader for easy access.
                    StreamReader reader = new StreamReader(dataStream);

                    // Read the content.
                    serverResponse = reader.ReadToEnd();

                    // Cleanup the streams and the response.
                    reader.Close();
                    dataStream.Close();
                }

                response.Close();

                return serverResponse;
            }
            catch (Exception e)
            {
                logger.Error("Exception: " + e.Message);
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Overload that cannot be cancelled; it passes CancellationToken.None.
        /// </summary>
        public static async Task<string> RequestPostAsync(string url, HttpContentType contentType, string clientData, string userLogin, string userPassword)
        {
            return await RequestPostAsync(url, contentType, clientData, userLogin, userPassword, CancellationToken.None);
        }

        /// <summary>
        /// Sends the given HTTP post and returns the server response.
        /// </summary>
        /// <exception cref="OperationCanceledException">
        /// Whenever the request is canceled via <see cref="HttpWebRequest.Abort"/> or the given <paramref name="cancellationToken"/> is in the canceled state
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Whenever the request fails
        /// </exception>
        /// <returns>
        /// the result of operation
        /// </returns>
        public static async Task<string> RequestPostAsync(string url, HttpContentType contentType, string clientData, string userLogin, string userPassword, CancellationToken cancellationToken)
        {
            string serverResponse;

            try
            {
                var request = CreateWebRequest(url, contentType, clientData, userLogin, userPassword);

                // The token is not passed to GetResponseAsync, so the wait itself is never cut
                // short; the token is only checked once the reply has arrived.
                var response = await request.GetResponseAsync();
                // When the token is cancelled after the reply arrives, the response is left
                // unclosed and the cancellation goes to the caller.
                cancellationToken.ThrowIfCancellationRequested();

                var httpWebResponse = (HttpWebResponse)response;
                // Unlike RequestPost, any code in the success range is accepted, not just 200.
                if (HttpExtensions.IsSuccessRange(httpWebResponse.StatusCode))
                {
                    serverResponse = GetServerResponse(httpWebResponse);
                }
                else
                {
                    // Thrown inside the try, so the catch below wraps it in a second
                    // InvalidOperationException and the message reads "Exception: Failed POST
                    // ...".
                    throw new InvalidOperationException("Failed POST request to " + url + " with status " + httpWebResponse.StatusDescription);
                }

                httpWebResponse.Close();
            }
            catch (OperationCanceledException)
            {
                // Rethrown unwrapped so callers can tell cancellation apart from failure; the
                // general catch below would otherwise wrap it.
                throw;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Exception: " + e.Message, e);
            }

            return serverResponse;
        }

        /// <summary>
        /// Creates the web request.
        /// </summary>
        /// <param name="URL">
        /// The HTTP address.
        /// </param>
        /// <param name="contentType">
        /// The HTTP Content Type.
        /// </param>
        /// <param name="clientData">
        /// The client HTTP Body Data.
        /// </param>
        /// <param name="userLogin">
        /// The HTTP header Authentication (user name).
        /// </param>
        /// <param name="userPassword">
        /// The HTTP header Authentication (password).
        /// </param>
        /// <returns>
        /// WebRequest instance.
        /// </returns>
        private static WebRequest CreateWebRequest(string URL, HttpContentType contentType, string clientData, string userLogin, string userPassword)
        {
            // Left empty when credentials are missing; InitializeWebRequest then swallows the
            // ArgumentNullException that AddHeaderToRequest throws, so no Authorization header is
            // sent.
            string authorization = string.Empty;

            if (!string.IsNullOrEmpty(userLogin) && !string.IsNullOrEmpty(userPassword))
            {
                authorization = userLogin + ":" + userPassword;
                authorization = Convert.ToBase64String(Encoding.Default.GetBytes(authorization));
                authorization = "Basic " + authorization;
            }

            WebRequest request = InitializeWebRequest(URL, "Authorization", authorization);

            return CreatePostRequest(contentType, clientData, request);
        }

        /// <summary>
        /// Posts data using the given arguments.
        /// </summary>
        /// <param name="url">
        /// The url to send the request to.
        /// </param>
        /// <param name="contentType">
        /// The content type of the request body.
        /// </param>
        /// <param name="clientData">
        /// The request body.
        /// </param>
        /// <param name="requestHeaders">
        /// The request headers.
        /// </param>
        /// <returns>
        /// The status of the response and the server response.
        /// </returns>
        public static async Task<ResponseData> PostAsync(string url, HttpContentType contentType, string clientData, Dictionary<string, string> requestHeaders)
        {
            // requestHeaders must not be null, because the foreach in InitializeWebRequest
            // enumerates it, and every entry must have a non-empty name and value.
            var request = InitializeWebRequest(url, requestHeaders);

            return await PostAsync(contentType, clientData, request);
        }

        /// <summary>
        /// Performs an asynchronous POST request with the following arguments.
        /// </summary>
        /// <param name="url">
        /// The url to post to.
        /// </param>
        /// <param name="contentType">
        /// The request content type.
        /// </param>
        /// <param name="clientData">
        /// The request body.
        /// </param>
        /// <param name="headerParameterName">
        /// The header parameter name.
        /// </param>
        /// <param name="headerParameterValue">
        /// The header parameter value.
        /// </param>
        /// <returns>
        /// The response data.
        /// </returns>
        public static async Task<ResponseData> PostAsync(string url, HttpContentType contentType, string clientData, string headerParameterName, string headerParameterValue)
        {
            var request = InitializeWebRequest(url, headerParameterName, headerParameterValue);

            return await PostAsync(contentType, clientData, request);
        }

        /// <summary>
        /// Performs an asynchronous GET request with the following arguments.
        /// </summary>
        /// <param name="url">
        /// The url to post to.
        /// </param>
        /// <param name="requestHeaders">
        /// The collection of header parameters and their corresponding values.
        /// </param>
        /// <returns>
        /// The response data.
        /// </returns>
        public static async Task<ResponseData> GetAsync(string url, Dictionary<string, string> requestHeaders)
        {
            // A header with an empty name or value throws ArgumentNullException here; the
            // dictionary overload does not swallow it, unlike the single-header overload.
            var request = InitializeWebRequest(url, requestHeaders);
            request.Method = "GET";

            string responseContent;
            HttpStatusCode responseStatusCode;

            // SendRequestAsync also hands back error replies, so a 4xx or 5xx body and status
            // reach the caller instead of an exception.
            using (var httpResponse = await SendRequestAsync(request))
            {
                responseContent = GetServerResponse(httpResponse);
                responseStatusCode = httpResponse.StatusCode;
            }

            return new ResponseData(responseContent, responseStatusCode);
        }

        /// <summary>
        /// No headers are set on this overload.
        /// </summary>
        public static async Task<ResponseData> GetAsync(string url)
        {
            var request = WebRequest.Create(url);
            request.Method = "GET";

            string responseContent;
            HttpStatusCode responseStatusCode;

            using (var httpResponse = await SendRequestAsync(request))
            {
                responseContent = GetServerResponse(httpResponse);
                responseStatusCode = httpResponse.StatusCode;
            }

            return new ResponseData(responseContent, responseStatusCode);
        }

        /// <summary>
        /// Performs an asynchronous PUT request with the following arguments.
        /// </summary>
        /// <param name="url">
        /// The url to post to.
        /// </param>
        /// <param name="contentType">
        /// The request content type.
        /// </param>
        /// <param name="messageContent">
        /// The request body.
        /// </param>
        /// <param name="requestHeaders">
        /// The headers of the request.
        /// </param>
        /// <returns>
        /// The response data.
        /// </returns>
        public static async Task<ResponseData> PutAsync(string url, HttpContentType contentType, string messageContent, Dictionary<string, string> requestHeaders)
        {
            var request = InitializeWebRequest(url, requestHeaders);
            // The returned request is ignored because the method changes the same request object
            // in place.
            CreateWebRequest(contentType, messageContent, request, "PUT");

            string responseContent;
            HttpStatusCode responseStatusCode;
            using (var httpResponse = await SendRequestAsync(request))
            {
                responseContent = GetServerResponse(httpResponse);
                responseStatusCode = httpResponse.StatusCode;
            }

            return new ResponseData(responseContent, responseStatusCode);
        }

        /// <summary>
        /// A WebException carries the server's reply on HTTP error codes; returning it lets callers
        /// read the status and body. On network failures e.Response is null, so the original
        /// exception is rethrown.
        /// </summary>
        private static async Task<HttpWebResponse> SendRequestAsync(WebRequest request)
        {
            WebResponse webResponse;

            try
            {
                webResponse = await request.GetResponseAsync();
            }
            catch (WebException e)
            {
                if (e.Response == null)
                {
                    throw;
                }

                webResponse = e.Response;
            }

            return (HttpWebResponse)webResponse;
        }

        /// <summary>
        /// Initializes an instance of <see cref="WebRequest"/> using the provided arugments.
        /// </summary>
        /// <param name="url">
        /// The address to make the request to.
        /// </param>
        /// <param name="headerParameterName">
        /// The header parameter name.
        /// </param>
        /// <param name="headerParameterValue">
        /// The header parameter value.
        /// </param>
        /// <returns>
        /// The initialized instance of <see cref="WebRequest"/>.
        /// </returns>
        private static WebRequest InitializeWebRequest(string url, string headerParameterName, string headerParameterValue)
        {
            // The header is optional here: when the name or value is null or empty, the
            // ArgumentNullException from AddHeaderToRequest is caught and the request goes out
            // without it.
            var request = WebRequest.Create(url);
            try
            {
                AddHeaderToRequest(headerParameterName, headerParameterValue, request);
            }
            catch (ArgumentNullException)
            {
                // Do nothing, no header was provided
            }

            return request;
        }

        /// <summary>
        /// Adds a header to the <see cref="WebRequest"/>.
        /// </summary>
        /// <param name="headerParameterName">
        /// The header parameter name.
        /// </param>
        /// <param name="headerParameterValue">
        /// The header parameter value.
        /// </param>
        /// <param name="request">
        /// The request to add the header to.
        /// </param>
        private static void AddHeaderToRequest(string headerParameterName, string headerParameterValue, WebRequest request)
        {
            // Both the name and the value must be non-empty; an empty value counts the same as
            // null.
            if (!string.IsNullOrEmpty(headerParameterName) && !string.IsNullOrEmpty(headerParameterValue))
            {
                request.Headers[headerParameterName] = headerParameterValue;
            }
            else
            {
                // Names the empty argument in the exception; when both are empty, the name is the
                // one reported.
                string nullParamType = "headerParameterValue";
                if (string.IsNullOrEmpty(headerParameterName))
                {
                    nullParamType = "headerParameterName";
                }

                throw new ArgumentNullException(nullParamType, "At least one of the given header parameters is null or empty");
            }
        }

        /// <summary>
        /// Initializes an instance of <see cref="WebRequest"/> using the provided arugments.
        /// </summary>
        /// <param name="url">
        /// The address to make the request to.
        /// </param>
        /// <param name="requestHeaders">
        /// The collection of header parameters and their corresponding values.
        /// </param>
        /// <returns>
        /// The initialized instance of <see cref="WebRequest"/>.
        /// </returns>
        private static WebRequest InitializeWebRequest(string url, Dictionary<string, string> requestHeaders)
        {
            var request = WebRequest.Create(url);
            foreach (var header in requestHeaders)
            {
                AddHeaderToRequest(header.Key, header.Value, request);
            }

            return request;
        }

        /// <summary>
        /// Creates a POST request.
        /// </summary>
        /// <param name="contentType">
        /// The contenty type of the request.
        /// </param>
        /// <param name="clientData">
        /// The client data for the request body.
        /// </param>
        /// <param name="request">
        /// The request to create.
        /// </param>
        /// <returns>
        /// An instance of <see cref="WebRequest"/> initialized to make an HTTP POST request.
        /// </returns>
        private static WebRequest CreatePostRequest(HttpContentType contentType, string clientData, WebRequest request)
        {
            return CreateWebRequest(contentType, clientData, request, "POST");
        }

        /// <summary>
        /// Write client data to the request body.
        /// </summary>
        /// <param name="contentType">
        /// The content type.
        /// </param>
        /// <param name="clientData">
        /// The client data.
        /// </param>
        /// <param name="request">
        /// The web request.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Exception.
        /// </exception>
        private static WebRequest CreateWebRequest(HttpContentType contentType, string clientData, WebRequest request, string requestMethod)
        {
            // The method must be set before WriteDataToStream, since GetRequestStream is not
            // allowed on a GET request.
            request.Method = requestMethod;

            if (!string.IsNullOrEmpty(clientData))
            {
                WriteDataToStream(contentType, clientData, request);
            }
            else
            {
                // An empty body still sends an explicit zero Content-Length header for POST and
                // PUT.
                request.ContentLength = 0;
            }

            return request;
        }

        private static void WriteDataToStream(HttpContentType contentType, string clientData, WebRequest request)
        {
            // ContentLength has to be the UTF-8 byte count, not the character count; for "é" it is
            // 2 bytes against 1 character.
            byte[] sendData = Encoding.UTF8.GetBytes(clientData);

            // The content type and length must be set before GetRequestStream, since headers
            // cannot change once the body stream is open.
            request.ContentType = FormatContentType(contentType);
            request.ContentLength = sendData.Length;

            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(sendData, 0, sendData.Length);
            }
        }

        /// <summary>
        /// Formats the content type for the request.
        /// </summary>
        /// <param name="contentType">
        /// The HTTP Content Type.
        /// </param>
        /// <returns>
        /// The content type to use on the request.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// Exception.
        /// </exception>
        private static string FormatContentType(HttpContentType contentType)
        {
            // Every supported type is under "application/"; for example HttpContentJson gives
            // "application/json".
            string contentTypeString = "application/";

            switch (contentType)
            {
                case HttpContentType.HttpContentPairs:
                    contentTypeString += "x-www-form-urlencoded";
                    break;
                case HttpContentType.HttpContentJson:
                    contentTypeString += "json";
                    break;
                case HttpContentType.HttpContentJsonPatch:
                    contentTypeString += "json-patch+json";
                    break;
                default:
                    // Any other enum value fails here before the request stream is opened.
                    throw new InvalidOperationException("Unknown Http ContentType when Post Http Data");
            }

            return contentTypeString;
        }

        private static string GetServerResponse(WebResponse response)
        {
            // The ?? throw turns a missing body stream into a clear error instead of a
            // NullReferenceException inside StreamReader.
            using (Stream dataStream = response.GetResponseStream() ?? throw new InvalidOperationException("Null response"))
            {
                // Open the stream using a StreamReader for easy access.
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    // Read the content.
                    return reader.ReadToEnd();
                }
            }
        }
            
        /// <summary>
        /// This is where the POST method and the body are applied, after the headers have been set
        /// on the request.
        /// </summary>
        private static async Task<ResponseData> PostAsync(HttpContentType contentType, string clientData, WebRequest request)
        {
            request = CreatePostRequest(contentType, null, request);
            if (!string.IsNullOrEmpty(clientData))
            {
                // The request stream is awaited, so no pool thread blocks while it waits for a
                // free connection.
                byte[] sendData = Encoding.UTF8.GetBytes(clientData);
                request.ContentType = FormatContentType(contentType);
                request.ContentLength = sendData.Length;
                using (Stream stream = await request.GetRequestStreamAsync())
                {
                    await stream.WriteAsync(sendData, 0, sendData.Length);
                }
            }

            string responseContent;
            HttpStatusCode responseStatusCode;

            using (var httpResponse = await SendRequestAsync(request))
            {
                responseContent = GetServerResponse(httpResponse);
                responseStatusCode = httpResponse.StatusCode;
            }

            return new ResponseData(responseContent, responseStatusCode);
        }
    }
}
