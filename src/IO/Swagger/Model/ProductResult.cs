using Newtonsoft.Json;

namespace IO.Swagger.Model
{   
    /// <summary>
    /// 
    /// </summary>
    [JsonObject]
    public class ProductResult : APIResult
    {
        /// <summary>
        /// 
        /// </summary>
        public WooProduct Product;
    }
}
