using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class ServerObject : ModelObject
    {
        /// <summary>
        /// Delegate for getting callbacks on caching messages.
        /// </summary>
        /// <param name="message"></param>
        public delegate void CacheMessageReceiver(string message);

        /// <summary>
        /// Static, so one listener list is shared by every server object.
        /// </summary>
        public static CacheMessageReceiver OnCacheMessage;

        #region Object Management

        /// <summary>
        /// Caches the object but NOT those items contained in the server object.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="cachingComplete"></param>
        public virtual void Cache(CacheLevel level, Action cachingComplete)
        {
            // Nothing to do by default.
            if (cachingComplete != null)
            {
                cachingComplete();
            }
        }

        /// <summary>
        /// Gets the caching level of this object.
        /// </summary>
        /// <returns></returns>
        public virtual CacheLevel GetCacheLevel()
        {
            return CacheLevel.None;
        }

        /// <summary>
        /// Queue is created lazily so objects that never cache do not allocate one.
        /// </summary>
        protected bool isCaching = false;
        protected NoArgumentActionCallbackQueue cacheQueue;
        protected NoArgumentActionCallbackQueue CacheQueue
        {
            get
            {
                if (cacheQueue == null)
                {
                    cacheQueue = new NoArgumentActionCallbackQueue();
                }

                return cacheQueue;
            }
        }

        /// <summary>
        /// Different levels of caching. Currently focused on our hierarchy.
        /// </summary>
        public enum CacheLevel
        {
            None = 0, // Nothing cached. Typically requires the service to get info.
            TopLevel = 1, // For group items. Means get basic info for collecting all the data, but not sub items.
            Full = 2, // Get infor for item and all sub items (if any).
        }

        /// <summary>
        /// Sends a cache message to registered listeners.
        /// </summary>
        /// <param name="msg"></param>
        protected void SendCacheMessage(string msg)
        {
            if (OnCacheMessage != null)
            {
                OnCacheMessage.Invoke(msg);
            }
        }

        /// <summary>
        /// Deletes this instance and all sub items. Removes from disk and memory.
        /// </summary>
        public virtual void Delete()
        {

        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Server updated at time
        /// </summary>
        /// <value>Server updated at time</value>
        [DataMember(Name = "updatedAt", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Server soft deleted at time
        /// </summary>
        /// <value>Server soft deleted at time</value>
        [DataMember(Name = "deletedAt", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "deletedAt")]
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ServerObject {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("  UpdatedAt: ").Append(UpdatedAt).Append("\n");
            sb.Append("  DeletedAt: ").Append(DeletedAt).Append("\n");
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
