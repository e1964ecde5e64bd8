using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class RelatedProductsResult : APIResult
    {
        /// <summary>
        /// The list of related products.
        /// </summary>
        [DataMember(Name = "related", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "related")]
        public List<WooProduct> Related { get; set; }

        /// <summary>
        /// The list of products sold by the seller.
        /// </summary>
        [DataMember(Name = "bySeller", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "bySeller")]
        public List<WooProduct> BySeller { get; set; }
    }
}
