using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class VisualizationModel : ModelObject
    {
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "productId", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "productId")]
        public string ProductId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public SizeItem Size;

        /// <summary>
        /// 
        /// </summary>
        public UrlItem TextureImage;

        /// <summary>
        /// Compared with "polished" in Glossiness; left unset, it gives the default smoothness.
        /// </summary>
        public string Finish;

        /// <summary>
        /// Need to know this so that we can create the right mesh (tile or slab).
        /// </summary>
        /// <value></value>
        public WooProductDefinition.ProductTypeEnum ProductType;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="onLoad"></param>
        public void LoadTexture(Action<Texture2D> onLoad)
        {
            // A missing image is reported as a null texture rather than skipped, so onLoad is
            // always called.
            if (TextureImage == null)
            {
                onLoad(null);
                return;
            }

            TextureImage.LoadAsImage(onLoad);
        }

        /// <summary>
        /// 
        /// </summary>
        public void UnloadTexture()
        {
            if (TextureImage != null)
            {
                TextureImage.Unload();
            }
        }

        /// <summary>
        /// Smoothness for rendering: 0.9 for a polished finish, 0.5 for anything else.
        /// </summary>
        public float Glossiness
        {
            get
            {
                if ("polished".Equals(Finish))
                {
                    return 0.9f;
                }
                return 0.5f;
            }
        }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class VisualizationModel {\n");
            sb.Append("  ProductId: ").Append(ProductId).Append("\n");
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
