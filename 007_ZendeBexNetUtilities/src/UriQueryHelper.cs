namespace ZendeBex.NetUtilities
{
    public class UriQueryHelper : IUriQueryHelper
    {
        public const string QUERY_SEPARATOR = "?";
        public const string VALUE_SEPARATOR = "=";
        public string AddQueryString(string uri, string name, string value)
        {
            return uri + QUERY_SEPARATOR + name + VALUE_SEPARATOR + value;
        }
    }
}
