/*
 * Lists the HTTP methods told apart here: GET, POST, or unknown.
 */
namespace ZendeBex.NetUtilities.Http
{

    public enum HttpRequestType
    {

        Unknown = 0,

        Get = 1,

        Post = 2
    }
}
