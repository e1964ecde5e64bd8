using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class ProductListResult : APIResult
    {

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "total_pages", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "total_pages")]
        public int? TotalPages { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "page", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "page")]
        public int? Page { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "products", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "products")]
        public List<WooProduct> Products { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ProductListResult {\n");
            sb.Append("  Page: ").Append(Page).Append("\n");
            sb.Append("  TotalPages: ").Append(TotalPages).Append("\n");
            // An omitted products field prints as no products. Each entry is formatted with its own
            // ToString.
            foreach(var product in Products ?? new List<WooProduct>())
            {
                sb.Append("  Product: ").Append( product).Append("\n");
            }
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
