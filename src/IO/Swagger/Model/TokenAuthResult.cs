using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A successful login: the token that authorizes the user's requests, and the user's login name.
    /// </summary>
    [DataContract]
    public class TokenAuthResult : APIResult
    {
        [DataMember(Name = "token", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [DataMember(Name = "username", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "username")]
        public string UserName { get; set; }
    }
}
