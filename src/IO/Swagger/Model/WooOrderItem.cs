using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// One product line of an order.
    /// </summary>
    [DataContract]
    public class WooOrderItem : ServerObject
    {
        /// <summary>
        /// The offer ordered, at the price paid
        /// </summary>
        [DataMember(Name = "product", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "product")]
        public WooProduct Product { get; set; }

        [DataMember(Name = "quantity", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "quantity")]
        public int? Quantity { get; set; }

        /// <summary>
        /// The status code: pending, delivered or cancelled
        /// </summary>
        [DataMember(Name = "shippingStatus", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "shippingStatus")]
        public string ShippingStatus { get; set; }

        /// <summary>
        /// The shipping status as the shop shows it; an unknown code is shown as it is.
        /// </summary>
        public static string ShippingStatusCodeToShippingStatusFriendlyName(string code)
        {
            switch (code)
            {
                case "pending": return "Awaiting shipment";
                case "delivered": return "Delivered";
                case "cancelled": return "Cancelled";
                default: return code;
            }
        }
    }
}
