using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model
{
    /// <summary>
    /// An offer: a product of the catalogue sold at a price, in an amount, from a minimum quantity.
    /// </summary>
    [DataContract]
    public class WooProduct : ServerObject
    {
        public enum OfferCategoryEnum
        {
            NEW,
            LIQUIDATION,
            ALL,
        }

        /// <summary>
        /// Gets or Sets FriendlyName
        /// </summary>
        [DataMember(Name = "friendlyName", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "friendlyName")]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [DataMember(Name = "description", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets PriceInfo
        /// </summary>
        [DataMember(Name = "priceInfo", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "priceInfo")]
        public PriceInfo PriceInfo { get; set; }

        /// <summary>
        /// Units still for sale
        /// </summary>
        [DataMember(Name = "amountAvailable", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "amountAvailable")]
        public int? AmountAvailable { get; set; }

        /// <summary>
        /// Fewest units sold in one purchase
        /// </summary>
        [DataMember(Name = "minQuantity", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "minQuantity")]
        public int? MinQuantity { get; set; }

        /// <summary>
        /// The catalogue product on offer
        /// </summary>
        [DataMember(Name = "product", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "product")]
        public WooProductDefinition Product { get; set; }

        /// <summary>
        /// The nearest quantity that can be bought: at least the minimum (and at least 1), at most
        /// the amount available; 0 when the amount available is below the minimum.
        /// </summary>
        public int ValidatePurchaseQuantity(int quantity)
        {
            int minimum = Math.Max(1, MinQuantity.GetValueOrDefault());
            int maximum = AmountAvailable ?? int.MaxValue;
            if (maximum < minimum)
            {
                return 0;
            }
            return Math.Min(Math.Max(quantity, minimum), maximum);
        }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WooProduct {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("  FriendlyName: ").Append(FriendlyName).Append("\n");
            sb.Append("  PriceInfo: ").Append(PriceInfo).Append("\n");
            sb.Append("  AmountAvailable: ").Append(AmountAvailable).Append("\n");
            sb.Append("  MinQuantity: ").Append(MinQuantity).Append("\n");
            sb.Append("  Product: ").Append(Product).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
