using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class OrderHistoryAPIResult : APIResult
    {
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "orders", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "orders")]
        public List<WooOrder> Orders { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class OrderHistoryAPIResult {\n");
            var strOrders = string.Empty;
            // An omitted orders field prints as no orders.
            foreach(var order in Orders ?? new List<WooOrder>())
            {
                strOrders += order.ToString();
            }
            sb.Append("  Orders: ").Append(strOrders).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
