/*
 * Appends one escaped name=value pair to a URI string, with "?" before the first pair and "&" once
 * the URI contains "?"; a null name or value becomes empty.
 */
namespace ZendeBex.NetUtilities
{
    public class UriQueryHelper : IUriQueryHelper
    {
        public const string QUERY_SEPARATOR = "?";
        public const string VALUE_SEPARATOR = "=";
        public string AddQueryString(string uri, string name, string value)
        {
            return uri + (uri.Contains(QUERY_SEPARATOR) ? "&" : QUERY_SEPARATOR)
                + System.Uri.EscapeDataString(name ?? string.Empty) + VALUE_SEPARATOR
                + System.Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
