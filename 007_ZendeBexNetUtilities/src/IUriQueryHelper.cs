/*
 * Declares adding one name-value query parameter to a URI string and returning the resulting
 * string.
 */
namespace ZendeBex.NetUtilities
{
    public interface IUriQueryHelper
    {
        string AddQueryString(string uri, string name, string value);
    }
}
