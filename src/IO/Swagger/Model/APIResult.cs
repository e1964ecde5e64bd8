using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace IO.Swagger.Model
{
    /// <summary>
    /// API Result is the parent for all containing results from an API call to the app server.
    /// </summary>
    [DataContract]
    public class APIResult : ModelObject
    {
    }
}
