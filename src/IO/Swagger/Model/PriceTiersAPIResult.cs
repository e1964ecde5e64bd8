using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class PriceTiersAPIResult : APIResult
    {
        /// <summary>
        /// The list of price zones and their min/max.
        /// </summary>
        [DataMember(Name = "tiers", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "tiers")]
        public List<PriceTier> Tiers { get; set; }
    }

    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class PriceTier : ServerObject
    {
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "min_dist", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "min_dist")]
        public int MinimumDistance { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "max_dist", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "max_dist")]
        public int MaximumDistance { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "cost", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "cost")]
        public decimal Cost { get; set; }
    }
}
