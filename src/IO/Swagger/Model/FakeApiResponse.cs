using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Wrapper for a list of offers under the JSON key "offers".
    /// </summary>
    [DataContract]
    public class FakeApiResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FakeApiResponse" /> class.
        /// </summary>
        public FakeApiResponse()
        {

        }

        /// <summary>
        /// Gets or Sets Offers
        /// </summary>
        [DataMember(Name = "offers", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "offers")]
        public List<WooProduct> Offers { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class FakeApiResponse {\n");
            sb.Append("  Offers: \n");
            // A null list prints as no offers.
            foreach (var offer in Offers ?? new List<WooProduct>())
            {
                // Each offer is appended through its own ToString.
                sb.Append(offer).Append("\n");
            }
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
