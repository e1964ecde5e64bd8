using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model
{
    /// <summary>
    /// The logged-in user's profile, as fetched, updated or after a password change.
    /// </summary>
    [DataContract]
    public class UserProfileAPIResult : APIResult
    {
        [DataMember(Name = "profile", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "profile")]
        public WooUserProfile UserProfile { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UserProfileAPIResult {\n");
            sb.Append("  UserProfile: ").Append(UserProfile).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
