namespace ZendeBex.NetUtilities.Http
{
    /// <summary>
    /// The http request data.
    /// </summary>
    public class HttpRequestData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the request type.
        /// </summary>
        public HttpRequestType HttpReqType { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// Gets or sets the login.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }
        #endregion
    }
}
