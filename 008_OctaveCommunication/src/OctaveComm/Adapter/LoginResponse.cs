/*
 * Holds a login reply read through Newtonsoft.Json, mapping the "token" and "userId" keys onto
 * properties.
 */
namespace Octave.Communication.OctaveComm.Adapter
{
    using Newtonsoft.Json;

    public class LoginResponse
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string Userid { get; set; }
    }
}
