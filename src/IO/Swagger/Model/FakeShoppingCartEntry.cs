using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model {
  [DataContract]
  public class FakeShoppingCartEntry {
    /// <summary>
    /// Initializes a new instance of the <see cref="FakeShoppingCartEntry" /> class.
    /// </summary>
    public FakeShoppingCartEntry() {

    }

    /// <summary>
    /// Gets or Sets Product
    /// </summary>
    [DataMember(Name = "offer", EmitDefaultValue = false)]
    [JsonProperty(PropertyName = "offer")]
    public WooProduct Product { get; set; }

    /// <summary>
    /// Gets or Sets Amount
    /// </summary>
    [DataMember(Name = "amount", EmitDefaultValue = false)]
    [JsonProperty(PropertyName = "amount")]
    public int? Amount { get; set; }

        public float TotalCost {
            get {
                // A missing amount or price counts as zero, e.g. 3 units at 2.5 give 7.5; Product
                // and its PriceInfo must not be null.
                return this.Amount.GetValueOrDefault(0) * this.Product.PriceInfo.PricePerUnit.GetValueOrDefault(0);
            }
        }
    }
 }
