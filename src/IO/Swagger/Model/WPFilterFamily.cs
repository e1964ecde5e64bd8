using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    /// <summary>
    /// The filters of one kind of product (its tag names it, e.g. "natural_slabs"), and the kind of
    /// offers it searches.
    /// </summary>
    [DataContract]
    public class WPFilterFamily : ModelObject
    {
        [DataMember(Name = "tag", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }

        [DataMember(Name = "hotDealsOnly", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "hotDealsOnly")]
        public bool HotDealsOnly { get; set; }

        [DataMember(Name = "productType", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "productType")]
        public WooProductDefinition.ProductTypeEnum ProductType { get; set; }

        [DataMember(Name = "offerType", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "offerType")]
        public WooProduct.OfferCategoryEnum OfferType { get; set; }

        [DataMember(Name = "materialType", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "materialType")]
        public WooProductDefinition.MaterialTypeEnum MaterialType { get; set; }

        [DataMember(Name = "filterGroups", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "filterGroups")]
        public List<WPFilterGroup> FilterGroups { get; set; }

        /// <summary>
        /// A deep copy, so the groups and options of the copy can be changed alone.
        /// </summary>
        public WPFilterFamily Clone()
        {
            var clone = (WPFilterFamily)MemberwiseClone();
            clone.FilterGroups = FilterGroups.Select(X => X.Clone()).ToList();
            return clone;
        }

        /// <summary>
        /// Adds the family's search fields, and each term of each option left in its groups as
        /// "key[]" values.
        /// </summary>
        public void AddFormFields(WWWForm form)
        {
            form.AddField("filter_family", Tag);
            form.AddField("hot_deals_only", HotDealsOnly ? "true" : "false");
            form.AddField("product_type", ProductType.ToString().ToLower());
            form.AddField("offer_type", OfferType.ToString().ToLower());
            form.AddField("material_type", MaterialType.ToString().ToLower());
            foreach (var term in FilterGroups.SelectMany(X => X.Options).SelectMany(X => X.Filters))
            {
                GenieAPIUtils.AddListToForm(term.Key, term.Values, ref form);
            }
        }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WPFilterFamily {\n");
            sb.Append("  Tag: ").Append(Tag).Append("\n");
            sb.Append("  FilterGroups: ").Append(string.Concat(FilterGroups)).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }

    /// <summary>
    /// One filter of a family (e.g. "Color Shade") and its options.
    /// </summary>
    [DataContract]
    public class WPFilterGroup : ModelObject
    {
        [DataMember(Name = "label", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }

        [DataMember(Name = "options", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "options")]
        public List<WPFilterChoice> Options { get; set; }

        public WPFilterGroup Clone()
        {
            return new WPFilterGroup { Label = this.Label, Options = this.Options.Select(X => X.Clone()).ToList() };
        }

        public override string ToString()
        {
            return "class WPFilterGroup { Label: " + Label + " Options: " + string.Concat(Options) + "}\n";
        }
    }
}
