using System;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model {
    /// <summary>
    /// Base of the model types, giving them JSON and string output.
    /// </summary>
    [DataContract]
    public class ModelObject {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelObject" /> class.
        /// </summary>
        public ModelObject() {
        }

        /// <summary>
        /// Creates a new Guid
        /// </summary>
        public static string NewGuid(){
          return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
		    public override string ToString() {
          var sb = new StringBuilder();
          sb.Append("class ModelObject {\n");
          sb.Append("}\n");
          return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
		    virtual public string ToJson() {
			    // Virtual so that subclasses serialise their own fields. Newtonsoft serialises the
			    // runtime type either way.
			    return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

    }
}
