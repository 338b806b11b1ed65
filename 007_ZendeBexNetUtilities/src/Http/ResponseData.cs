namespace ZendeBex.NetUtilities.Http
{
    using System.Net;

    /// <summary>
    /// Holds the body and status code of a reply, including error replies returned by
    /// SendRequestAsync.
    /// </summary>
    public class ResponseData
    {
        /// <summary>
        /// Gets or sets the server response.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// Gets or sets the response <see cref="HttpStatusCode"/>.
        /// </summary>
        public HttpStatusCode ResponseStatusCode { get; set; }

        /// <summary>
        /// Initializes a new instance of <see cref="ResponseData"/>.
        /// </summary>
        /// <param name="response">
        /// The server response.
        /// </param>
        /// <param name="statusCode">
        /// The status code of the response.
        /// </param>
        public ResponseData(string response, HttpStatusCode statusCode)
        {
            // May be an error page when the status is not in the success range.
            Response = response;
            ResponseStatusCode = statusCode;
        }
    }
}
