using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Named filter with its list of option strings, as received from the server.
    /// </summary>
    [DataContract]
    public class FilterGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterGroup" /> class.
        /// </summary>
        public FilterGroup() {}
        
        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

          /// <summary>
        /// Gets or Sets Options
        /// </summary>
        [DataMember(Name = "options", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "options")]
        public List<string> Options { get; set; }



        public override string ToString()
        {
                // Options must be non-null; e.g. Name "size" with Options [S, M] prints "( Name:
                // size Options => S,M) ".
                string optionsString = string.Join(",", Options.ToArray());

             return "( Name: " + Name + " Options => " + optionsString + ") ";
            
        }


    }
}
