/*
 * Holds one postal address, with its company and phone, as plain string properties that JSON.NET
 * and the data-contract serializer both read and write under the lower-case keys named in their
 * attributes; ToString gives a readable dump of all eight fields.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model
{
    /// <summary>
    /// A postal address with its company and phone, e.g. the billing address of a profile.
    /// </summary>
    [DataContract]
    public class WooAddress : ModelObject
    {
        /// <summary>
        /// Each property carries two attributes naming the same key, so both serializers map it
        /// alike; EmitDefaultValue false leaves a null property out of data-contract output instead
        /// of writing it as null.
        /// </summary>
        [DataMember(Name = "company", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "company")]
        public string Company { get; set; }

        [DataMember(Name = "address1", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "address1")]
        public string Address1 { get; set; }

        [DataMember(Name = "address2", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "address2")]
        public string Address2 { get; set; }

        [DataMember(Name = "city", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [DataMember(Name = "state", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }

        /// <summary>
        /// The key is "postcode", all lower case, while the property is PostCode.
        /// </summary>
        [DataMember(Name = "postcode", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "postcode")]
        public string PostCode { get; set; }

        /// <summary>
        /// Two-letter country code
        /// </summary>
        [DataMember(Name = "country", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        [DataMember(Name = "phone", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Lists every field, Phone included, one per line with a two-space indent; a null
            // field appends nothing, so it shows as its bare label, e.g. "  Address2: ".
            var sb = new StringBuilder();
            sb.Append("class WooAddress {\n");
            sb.Append("  Company: ").Append(Company).Append("\n");
            sb.Append("  Address1: ").Append(Address1).Append("\n");
            sb.Append("  Address2: ").Append(Address2).Append("\n");
            sb.Append("  City: ").Append(City).Append("\n");
            sb.Append("  State: ").Append(State).Append("\n");
            sb.Append("  PostCode: ").Append(PostCode).Append("\n");
            sb.Append("  Country: ").Append(Country).Append("\n");
            sb.Append("  Phone: ").Append(Phone).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
