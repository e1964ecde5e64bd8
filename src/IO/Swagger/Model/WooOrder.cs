using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An order of the logged-in user, with its items and shipping lines.
    /// </summary>
    [DataContract]
    public class WooOrder : ServerObject
    {
        /// <summary>
        /// Sent with the id to cancel the order
        /// </summary>
        [DataMember(Name = "orderKey", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "orderKey")]
        public string OrderKey { get; set; }

        /// <summary>
        /// The status code: pending, processing, on-hold, completed, cancelled, refunded or failed
        /// </summary>
        [DataMember(Name = "orderStatus", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "orderStatus")]
        public string OrderStatus { get; set; }

        [DataMember(Name = "dateCreated", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "dateCreated")]
        public DateTime? DateCreated { get; set; }

        /// <summary>
        /// The whole order, shipping included
        /// </summary>
        [DataMember(Name = "orderTotal", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "orderTotal")]
        public float? OrderTotal { get; set; }

        [DataMember(Name = "orderShipping", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "orderShipping")]
        public float? OrderShipping { get; set; }

        [DataMember(Name = "refundedTotal", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "refundedTotal")]
        public float? RefundedTotal { get; set; }

        [DataMember(Name = "orderItems", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "orderItems")]
        public List<WooOrderItem> OrderItems { get; set; }

        [DataMember(Name = "shippingItems", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "shippingItems")]
        public List<WooShippingItem> ShippingItems { get; set; }

        /// <summary>
        /// Only an order not yet shipped can be cancelled: pending, processing or on hold.
        /// </summary>
        public bool CanBeCancelled()
        {
            return OrderStatus == "pending" || OrderStatus == "processing" || OrderStatus == "on-hold";
        }

        /// <summary>
        /// The status as the shop shows it; an unknown code is shown as it is.
        /// </summary>
        public static string OrderStatusCodeToOrderStatusFriendlyName(string code)
        {
            switch (code)
            {
                case "pending": return "Pending payment";
                case "processing": return "Processing";
                case "on-hold": return "On hold";
                case "completed": return "Completed";
                case "cancelled": return "Cancelled";
                case "refunded": return "Refunded";
                case "failed": return "Failed";
                default: return code;
            }
        }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WooOrder {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("  OrderStatus: ").Append(OrderStatus).Append("\n");
            sb.Append("  DateCreated: ").Append(DateCreated).Append("\n");
            sb.Append("  OrderTotal: ").Append(OrderTotal).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
