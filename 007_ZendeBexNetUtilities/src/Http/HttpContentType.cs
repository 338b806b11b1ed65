/*
 * Lists request body formats: key-value pairs, JSON, JSON Patch, or unknown.
 */
namespace ZendeBex.NetUtilities.Http
{
    public enum HttpContentType
    {
        Unknown = 0,

        HttpContentPairs = 1,

        HttpContentJson = 2,

        HttpContentJsonPatch = 3
    }
}
