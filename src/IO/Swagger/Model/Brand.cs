using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Server object carrying only a display name; the serialized key is "friendlyName".
    /// </summary>
    [DataContract]
    public class Brand : ServerObject
    {
        /// <summary>
        /// Gets or Sets FriendlyName
        /// </summary>
        [DataMember(Name = "friendlyName", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "friendlyName")]
        public string FriendlyName { get; set; }
                /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Brand {\n");
            sb.Append("  FriendlyName: ").Append(FriendlyName).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public override string ToJson()
        {
            // Serializes the whole object, including members inherited from ServerObject, as
            // indented JSON.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

    }
}
