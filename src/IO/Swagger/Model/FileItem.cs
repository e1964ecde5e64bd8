/*
 * Describes a server file by its URL and type string and maps it to a local file under the
 * persistent data path. The local name comes from the item's Id plus an extension taken from Type
 * or the URL. Text items (type "json") are downloaded through LeanLoader without its cache and
 * written to that local file. Images go through TextureExtensions, and any other type falls back
 * to the base caching. LoadAsText uses the local copy first and downloads only when it is missing.
 * Static overloads take an Id and an extension so callers can reach the local copy without an
 * instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;
using System.CodeDom;
using System.IO;

namespace IO.Swagger.Model
{
    [DataContract]
    public class FileItem : ServerObject
    {

        public const string SERVER_TYPE_IMAGE = "image";
        public const string SERVER_TYPE_JSON = "json";
        public const string SERVER_TYPE_VIDEO = "video";
        public const string SERVER_TYPE_BUNDLE = "asset_bundle";
        public const string SERVER_TYPE_UNKNOWN = "unknown";

        /// <summary>
        /// Initializes a new instance of the <see cref="FileItem" /> class.
        /// </summary>
        public FileItem() { }

        /// <summary>
        /// The completion callback runs once the download returns, whether or not it succeeded. The
        /// level argument is used only on the base path.
        /// </summary>
        public override void Cache(CacheLevel level, Action cachingComplete)
        {
            if (IsText)
            {
                LoadAsTextFromUrl((text) => {
                    cachingComplete?.Invoke();
                });
            }
            else if (IsImage)
            {
                TextureExtensions.LoadTextureFromUrl(Url, (textureFromNetwork) => {
                    cachingComplete?.Invoke();
                });
            }
            else
            {
                base.Cache(level, cachingComplete);
            }
        }

        /// <summary>
        /// Only text items report Full, and only when their local file exists. For every other case
        /// the base class decides.
        /// </summary>
        public override ServerObject.CacheLevel GetCacheLevel()
        {
            if (IsText)
            {
                if (File.Exists(FullPath()))
                {
                    return CacheLevel.Full;
                }
            }

            return base.GetCacheLevel();
        }
  
        public void LoadAsText(Action<string> onLoad = null)
        {

            // A local copy is used however old it is, so a download happens only when the file is
            // missing.
            var textFromDisk = LoadAsTextFromDisk();

            if (textFromDisk != null)
            {
                onLoad?.Invoke(textFromDisk);
            }

            else
            {
                LoadAsTextFromUrl((string textFromNetwork) =>
                {
                    onLoad?.Invoke(textFromNetwork);
                });
            }
        }
        public void LoadAsTextFromUrl(Action<string> onLoad = null)
        {
            // A null URL passes null to the callback at once, so callers can treat null as failure
            // on either branch.
            if (Url == null)
            {
                Debug.LogError (">>>> Attempting to load a file with a null url!");
                onLoad?.Invoke(null);
            }
            else
            {
                LeanLoader.load(Url, new LLOptions().setUseCache(false).setOnLoad((string text) => {
                    // Only non-null text is written, so a failed download leaves any earlier local
                    // copy in place.
                    if (text != null)
                    {
                        File.WriteAllText(this.FullPath(), text);
                    }
                    onLoad?.Invoke(text);
                }));
            }
        }


        public static string LoadAsTextFromDisk(string id, string extension)
        {
            string localPath = GetFullPath(id, extension);

            // Returns null when there is no file; LoadAsText treats that null as the signal to
            // download.
            if (!File.Exists(localPath))
            {
                Debug.LogWarning("LoadAsTextFromDisk: File does not exist: " + localPath);
                return null;
            }

            return File.ReadAllText(localPath);
        }

        public static void WriteAsTextToDisk(string text, string id, string extension)
        {
            File.WriteAllText(GetFullPath(id, extension), text);
        }

        public string LoadAsTextFromDisk()
        {
            return LoadAsTextFromDisk(this.Id, GetExtension());
        }

        public void WriteAsTextToDisk(string text)
        {
            File.WriteAllText(this.FullPath(), text);
        }


        /// <summary>
        /// Prefers the file under this item's own name, then LeanLoader's cached image for the URL.
        /// An empty string means neither exists.
        /// </summary>
        public string LoadableTextureFilePath()
        {
            string localPath = this.FullPath();
            if (File.Exists(localPath))
            {
                return localPath;
            }

            if (LeanLoader.cachedImageExists(this.Url))
            {
                return LeanLoader.escapedName(this.Url);
            }

            return string.Empty;
        }


        public string GetExtension()
        {
            // Type "image/png" gives ".png", "image/jpg" gives ".jpg", and "json" gives ".json".
            // Any other Type, including a bare "image" or a null Type, falls back to the URL's
            // extension. With no URL the result is empty.
            if (Type != null)
            {

                if (Type.Equals(SERVER_TYPE_IMAGE + "/" + "png"))
                {
                    return ".png";
                }

                if (Type.Equals(SERVER_TYPE_IMAGE + "/" + "jpg"))
                {
                    return ".jpg";
                }

                if (Type.Equals(SERVER_TYPE_JSON))
                {
                    return ".json";

                }

                if (Url != null)
                {
                    // The extension is taken from the URL's path alone, e.g. ".../a.mp4?v=2" gives
                    // ".mp4"; a path whose last part has no dot gives an empty string.
                    return Path.GetExtension(Url.Split('?', '#')[0]);
                }
            }
            else if (Url != null)
            {
                return Path.GetExtension(Url.Split('?', '#')[0]);
            }

            return String.Empty;
        }

        public string GetFilename()
        {
            return GetFilename(this.Id, GetExtension());
        }

        public string GetFullPath()
        {
            return GetFullPath(this.Id, this.GetExtension());
        }

        public static string GetFilename(string id, string extension)
        {

            // Image extensions are named by TextureExtensions. Everything else is Id plus
            // extension, so Id "42" with ".json" gives "42.json".
            if (extension.Equals(".png") || extension.Equals(".jpg"))
            {
                return TextureExtensions.GetFullFileName(id, extension);
            }

            return id + extension;
        }

        public static string GetFullPath(string id, string extension)
        {

            return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, GetFilename(id, extension));
        }

        public string FullPath()
        {

            // Gives the same path as GetFullPath(); the text download and write steps use this
            // form.
            return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, this.GetFilename());
        }
        public byte[] LocalBytes()
        {
            var localPath = FullPath();

            if (File.Exists(localPath))
            {
                return File.ReadAllBytes(localPath);
            }

            return null;
        }

        public static byte[] LocalBytes(string id, string extension)
        {

            string localPath = null;
            // Only .png, .jpg and .json are looked up, and any other extension returns null. For
            // images the TextureExtensions name is used as it stands, without the persistent data
            // path that the instance overload adds.
            if (extension.Equals(".png") || extension.Equals(".jpg"))
            {
                localPath = TextureExtensions.GetFullFileName(id, extension);
            }
            else if (extension.Equals(".json"))
            {
                localPath = GetFullPath(id, extension);
            }


            if (localPath != null && File.Exists(localPath))
            {
                return File.ReadAllBytes(localPath);
            }

            return null;
        }

        /// <summary>
        /// Gets or Sets Url
        /// </summary>
        [DataMember(Name = "url", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        public bool IsText
        {

            get
            {
                // An exact match on "json" only; this is what sends an item down the text path in
                // Cache and GetCacheLevel.
                return (this.Type == SERVER_TYPE_JSON);
            }
        }
        public bool IsImage
        {

            get
            {
                // An item counts as an image either by the bare "image" type or by a .png or .jpg
                // extension. That extension may come from Type or from the URL.
                return (this.Type == SERVER_TYPE_IMAGE || this.GetExtension().Equals(".png") || this.GetExtension().Equals(".jpg"));
            }
        }
            /// <summary>
            /// Get the string presentation of the object
            /// </summary>
            /// <returns>String presentation of the object</returns>
            public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class FileItem {\n");
            sb.Append("  Url: ").Append(Url).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

    }
}
