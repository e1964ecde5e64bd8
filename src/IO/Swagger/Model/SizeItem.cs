using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Size item
    /// </summary>
    [DataContract]
    public class SizeItem : ModelObject
    {
        /// <summary>
        /// Sizes are stored in centimetres and converted to inches for display.
        /// </summary>
        private const float cmPerIn = 2.54f;
        /// <summary>
        /// Get an inch by inch representation of the size.
        /// </summary>
        /// <value></value>
        public string FriendlyString
        {
            get
            {
                // Rounds each side separately; for example 320 x 160 cm gives 126x63in. A missing
                // dimension counts as 0.
                return Mathf.RoundToInt(this.Width.GetValueOrDefault() / cmPerIn) + "x" + Mathf.RoundToInt(this.Length.GetValueOrDefault() / cmPerIn) + "in";
            }
        }

        /// <summary>
        /// Gets a square foot representation for the size.
        /// </summary>
        /// <value></value>
        public string SquareFootString
        {
            get
            {
                // Converts to inches, multiplies, then divides by 144 square inches per square
                // foot; 320 x 160 cm is about 126 x 63 in, 7936 sq in, rounded to 55sf.
                return Mathf.RoundToInt((this.Width.GetValueOrDefault() / cmPerIn) * (this.Length.GetValueOrDefault() / cmPerIn) / 144f) + "sf";
            }
        }

        /// <summary>
        /// Gets or Sets Width
        /// </summary>
        [DataMember(Name = "width", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "width")]
        public float? Width { get; set; }

        /// <summary>
        /// Gets or Sets Length
        /// </summary>
        [DataMember(Name = "length", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "length")]
        public float? Length { get; set; }

        /// <summary>
        /// Gets or Sets Thickness
        /// </summary>
        [DataMember(Name = "thickness", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "thickness")]
        public float? Thickness { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class SizeItem {\n");
            sb.Append("  Width: ").Append(Width).Append("\n");
            sb.Append("  Length: ").Append(Length).Append("\n");
            sb.Append("  Thickness: ").Append(Thickness).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public override string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }
    }
}
