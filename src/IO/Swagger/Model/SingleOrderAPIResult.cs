using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// One order, e.g. as it stands after its cancellation.
    /// </summary>
    [DataContract]
    public class SingleOrderAPIResult : APIResult
    {
        [DataMember(Name = "order", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "order")]
        public WooOrder Order { get; set; }
    }
}
