using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Configuration Results
    /// </summary>
    [DataContract]
    public class ConfigurationAPIResult : APIResult
    {
        /// <summary>
        /// The default distance in miles used when prompting the user for items in geographic proximity.
        /// </summary>
        [JsonProperty]
        public int DefaultSearchDistanceMiles = 0;

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "filterFamilies", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "filterFamilies")]
        public List<WPFilterFamily> FilterFamilies { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "supportContactInfo", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "supportContactInfo")]
        public CustomerSupportContactInfo CustomerSupportContactInfo { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ConfigurationAPIResult {\n");
            var filterFamiliesString = string.Empty;
            // An omitted filterFamilies prints as no families.
            foreach (var family in FilterFamilies ?? new List<WPFilterFamily>())
            {
                filterFamiliesString += family.ToString();
            }
            sb.Append("  FilterFamilies: ").Append(filterFamiliesString).Append("\n");
            sb.Append("  CustomerSupportContactInfo: ").Append(this.CustomerSupportContactInfo).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Fixed file in persistent data storage; ProductDrillDownModel reads its filter families
        /// from here.
        /// </summary>
        public static string CachedConfigurationFilPath
        {
            get
            {
                return System.IO.Path.Combine(Application.persistentDataPath, "Configuration.json");
            }
        }
    }
}
