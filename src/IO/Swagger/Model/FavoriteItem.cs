using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace IO.Swagger.Model {
    /// <summary>
    /// Favourite entry whose identity is its product Id; CreatedAt plays no part in equality.
    /// </summary>
    [DataContract]
    public class FavoriteItem : ModelObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FavoriteItem" /> class.
        /// </summary>
        public FavoriteItem() { }

        /// <summary>
        /// Gets or Sets Product
        /// </summary>
        [DataMember(Name = "product", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "product")]
        public WooProduct Product { get; set; }
        /// <summary>
        /// Gets or Sets CreatedAt
        /// </summary>
        [DataMember(Name = "createdAt", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class SizeItem {\n");
            sb.Append("  Prodct: ").Append(Product).Append("\n");
            // A missing CreatedAt is printed as the current time, not as empty.
            sb.Append("  CreatedAt: ").Append((CreatedAt ?? DateTime.Now).ToString()).Append("\n");
            sb.Append("}\n");

            return sb.ToString();

        }
        public bool Equals(FavoriteItem other)
        {

            if (other == null)
                return false;
            // Both items must have a non-null Product, or this throws.
            return this.Product.Id.Equals(other.Product.Id);
        }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            FavoriteItem other = obj as FavoriteItem;
            if (other == null)
            {
                return false;
            }
            return this.Product.Id.Equals(other.Product.Id);
        }
           public override int GetHashCode()
        {
            // Hashes the same Id that Equals compares, keeping the two consistent for hashed
            // collections.
            return this.Product.Id.GetHashCode();
        }
    }
 }
