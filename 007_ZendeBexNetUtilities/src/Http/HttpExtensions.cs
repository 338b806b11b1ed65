/*
 * Extension methods that sort an HttpStatusCode into its hundreds class (informational, success,
 * redirection, client error or server error) by comparing its integer value with inclusive bounds.
 */
using System.Net;

namespace ZendeBex.NetUtilities.Http
{
    public static class HttpExtensions
    {
        /// <summary>
        /// Each pair of constants spans one block of a hundred codes; the blocks touch but do not
        /// overlap, so a code from 100 to 599 matches exactly one method.
        /// </summary>
        private const int INFORMATIONAL_RANGE_FROM = 100;
        private const int INFORMATIONAL_RANGE_TO = 199;

        private const int SUCCESS_RANGE_FROM = 200;
        private const int SUCCESS_RANGE_TO = 299;

        private const int REDIRECTION_RANGE_FROM = 300;
        private const int REDIRECTION_RANGE_TO = 399;

        private const int CLIENT_ERROR_RANGE_FROM = 400;
        private const int CLIENT_ERROR_RANGE_TO = 499;

        private const int SERVER_ERROR_RANGE_FROM = 500;
        private const int SERVER_ERROR_RANGE_TO = 599;

        public static bool IsInformationalRange(this HttpStatusCode httpStatusCode)
        {
            return IsInRange(httpStatusCode, INFORMATIONAL_RANGE_FROM, INFORMATIONAL_RANGE_TO);
        }

        public static bool IsSuccessRange(this HttpStatusCode httpStatusCode)
        {
            return IsInRange(httpStatusCode, SUCCESS_RANGE_FROM, SUCCESS_RANGE_TO);
        }

        public static bool IsRedirectionRange(this HttpStatusCode httpStatusCode)
        {
            return IsInRange(httpStatusCode, REDIRECTION_RANGE_FROM, REDIRECTION_RANGE_TO);
        }

        public static bool IsClientErrorRange(this HttpStatusCode httpStatusCode)
        {
            return IsInRange(httpStatusCode, CLIENT_ERROR_RANGE_FROM, CLIENT_ERROR_RANGE_TO);
        }

        public static bool IsServerErrorRange(this HttpStatusCode httpStatusCode)
        {
            return IsInRange(httpStatusCode, SERVER_ERROR_RANGE_FROM, SERVER_ERROR_RANGE_TO);
        }

        /// <summary>
        /// Both bounds are inclusive: 404 satisfies 400 &lt;= 404 &lt;= 499, so IsClientErrorRange
        /// is true, while 600 or 99 falls outside every range and makes all five methods return
        /// false.
        /// </summary>
        private static bool IsInRange(HttpStatusCode httpStatusCode, int from, int to)
        {
            var convertedValue = (int)httpStatusCode;
            return convertedValue >= from && convertedValue <=to;
        }

    }
}
