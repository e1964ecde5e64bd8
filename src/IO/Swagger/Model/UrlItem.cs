using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Url item.
    /// This item manages a url that points to maybe an image or a file.
    /// The object can manage caching, loading, unloading and validating that the file exists.
    /// </summary>
    [DataContract]
    public class UrlItem : ModelObject
    {
        /// <summary>
        /// Gets the path to the downloaded file or Url if a file is not downloaded.
        /// </summary>
        /// <returns></returns>
        public string LoadableTextureFilePath()
        {
            // Prefers the file saved under this item's own name, then the LeanLoader cache keyed
            // by the URL; an empty string means neither exists.
            var path = FullPath();
            if (System.IO.File.Exists(path))
            {
                return path;
            }
            else if (LeanLoader.cachedImageExists(Url))
            {
                return LeanLoader.escapedName(Url);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the extension for the file.
        /// </summary>
        /// <returns></returns>
        public string GetExtension()
        {
            // Find the marker for the extension.
            if (Url != null)
            {
                // Taken from the URL's path alone, so neither a query string nor a dot in the host
                // ends up in the extension.
                return Path.GetExtension(Url.Split('?', '#')[0]);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the hashed id for the url.
        /// </summary>
        public string Id
        {
            // String hash of the URL, used as the local file name. It throws when Url is null.
            get
            {
                return Url.GetHashCode().ToString();
            }
        }

        /// <summary>
        /// Gets the file name, excluding path.
        /// </summary>
        /// <returns></returns>
        public string GetFilename()
        {
            return GetFilename(Id, GetExtension());
        }

        /// <summary>
        /// Gets the file name with full path.
        /// </summary>
        /// <returns></returns>
        public string GetFullPath()
        {
            return GetFullPath(Id, GetExtension());
        }

        /// <summary>
        /// Gets the file name for the hash and extension.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetFilename(string id, string extension)
        {
            // Image names are built by TextureExtensions so they match what its texture loading
            // expects; other types are plain id + extension.
            if (extension.Equals(".png") || extension.Equals(".jpg"))
            {
                return TextureExtensions.GetFullFileName(id, extension);
            }

            return id + extension;
        }

        /// <summary>
        /// Gets the full path to the file for the id and extension.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static string GetFullPath(string id, string extension)
        {
            return System.IO.Path.Combine(Application.persistentDataPath, GetFilename(id, extension));
        }

        /// <summary>
        /// Gets the full path to the file.
        /// </summary>
        /// <returns></returns>
        public string FullPath()
        {
            return System.IO.Path.Combine(Application.persistentDataPath, this.GetFilename());
        }

        /// <summary>
        /// Gets the local data of the file.
        /// </summary>
        /// <returns></returns>
        public byte[] LocalBytes()
        {
            var path = FullPath();
            if (System.IO.File.Exists(path))
            {
                return System.IO.File.ReadAllBytes(path);
            }
            return null;
        }

        /// <summary>
        /// Static access for getting the local bytes for an ID and extension.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static byte[] LocalBytes(string id, string extension)
        {
            // Only png, jpg and json are looked up; any other extension returns null without
            // touching the disk.
            string filename = null;
            if (extension.Equals(".png") || extension.Equals(".jpg"))
            {
                // This texture name is checked as given, not combined with persistentDataPath as
                // the json branch is.
                filename = TextureExtensions.GetFullFileName(id, extension);
            } else if (extension.Equals(".json"))
            {
                filename = GetFullPath(id, extension);
            }

            if (filename != null && System.IO.File.Exists(filename))
            {
                return System.IO.File.ReadAllBytes(filename);
            }

            return null;
        }

        /// <summary>
        /// Gets whether or not the extension type looks like it is for a text file.
        /// </summary>
        public bool IsText
        {
            get
            {
                var extension = GetExtension();
                return extension.Equals(".json");
            }
        }

        /// <summary>
        /// Gets whether or not the extension type looks like it is for an image file.
        /// </summary>
        public bool IsImage
        {
            get
            {
                var extension = GetExtension();
                return (extension.Equals(".png") || extension.Equals(".jpg"));
            }
        }

        /// <summary>
        /// Caches the object but NOT those items contained in the server object.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="cachingComplete"></param>
        public void Cache(ServerObject.CacheLevel level, Action cachingComplete)
        {
            // Items that are neither text nor image have nothing to cache here, and complete at
            // once.
            if (this.IsText)
            {
                LoadAsTextFromUrl((text) =>
                {
                    cachingComplete?.Invoke();
                });
            }
            else if (this.IsImage)
            {
                TextureExtensions.LoadTextureFromUrl(Url, (textureFromNetwork) =>
                {
                    cachingComplete?.Invoke();
                });
            }
            else
            {
                cachingComplete?.Invoke();
            }
        }

        /// <summary>
        /// Gets the caching level of this object.
        /// </summary>
        /// <returns></returns>
        public ServerObject.CacheLevel GetCacheLevel()
        {
            // Images always report None here, even when a file exists on disk.
            if (IsText)
            {
                var path = FullPath();
                return System.IO.File.Exists(path) ? ServerObject.CacheLevel.Full : ServerObject.CacheLevel.None;
            }

            return ServerObject.CacheLevel.None;
        }

        /// <summary>
        /// Loads the object from disk or network cache.
        /// </summary>
        /// <param name="onLoad"></param>
        public void LoadAsText(Action<string> onLoad = null)
        {
            // Disk first; the network is used only when no local file exists, and then the
            // download is saved to disk.
            var localText = LoadAsTextFromDisk();
            if (localText != null)
            {
                onLoad?.Invoke(localText);
            }
            else
            {
                LoadAsTextFromUrl((textFromNetwork) =>
                {
                    onLoad?.Invoke(textFromNetwork);
                });
            }
        }

        public void LoadAsTextFromUrl(Action<string> onLoad = null)
        {
            if (this.Url == null)
            {
                Debug.LogError(">>>> Attempting to load a file with a null url!");
                onLoad?.Invoke(null);
                return;
            }

            // LeanLoader's own cache is bypassed, so text is always fetched fresh and stored under
            // FullPath instead.
            LeanLoader.load(this.Url, new LLOptions().setUseCache(false).setOnLoad((text) =>
            {
                if (text != null)
                {
                    // Write it to disk.
                    System.IO.File.WriteAllText(FullPath(), text);
                }

                // Called with null when the download fails, so callers must handle a null string.
                onLoad?.Invoke(text);
            }));
        }

        /// <summary>
        /// Checks the disk for the file. If it exists, loads and returns the text.
        /// If False, returns null.
        /// </summary>
        /// <returns></returns>
        public static string LoadAsTextFromDisk(string id, string extension)
        {
            var path = GetFullPath(id, extension);
            if (!System.IO.File.Exists(path))
            {
                Debug.LogWarning("LoadAsTextFromDisk: File does not exist: " + path);
                return null;
            }
            return System.IO.File.ReadAllText(path);
        }

        /// <summary>
        /// Static access for writing to disk.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="id"></param>
        /// <param name="extension"></param>
        public static void WriteAsTextToDisk(string text, string id, string extension)
        {
            System.IO.File.WriteAllText(GetFullPath(id, extension), text);
        }

        /// <summary>
        /// Checks the disk for the file. If it exists, loads and returns the text.
        /// If False, returns null.
        /// </summary>
        /// <returns></returns>
        public string LoadAsTextFromDisk()
        {
            return LoadAsTextFromDisk(this.Id, GetExtension());
        }

        /// <summary>
        /// Writes the UrlItem to disk as text to UrlItem id as name of file + extension.
        /// </summary>
        /// <param name="text"></param>
        public void WriteAsTextToDisk(string text)
        {
            System.IO.File.WriteAllText(FullPath(), text);
        }

        protected Texture2D texture;

        /// <summary>
        /// Gets the loaded texture, if any.
        /// </summary>
        /// <value></value>
        public Texture2D Texture
        {
            get { return texture; }
            protected set { texture = value; }
        }

        /// <summary>
        /// Loads the texture version of the Url.
        /// </summary>
        /// <param name="onLoad"></param>
        /// <param name="cacheByIdNotUrl"></param>
        public void LoadAsImage(Action<Texture2D> onLoad, bool cacheByIdNotUrl = false)
        {
            // Order matters: a null Url is rejected before Id or GetFilename would hash it, then
            // the in-memory texture, then the disk, then the network.
            if (Url == null)
            {
                onLoad(null);
                return;
            }

            if (Texture != null)
            {
                onLoad(Texture);
                return;
            }

            // Check to see if the file already exists. If so, load that.
            TextureExtensions.LoadTexture(GetFilename(), (existingTexture) =>
            {
                if (existingTexture != null) // We found it in the file system.
                {
                    Texture = existingTexture;
                    onLoad(existingTexture);
                }
                else // Download it.
                {
                    TextureExtensions.LoadTextureFromUrl(Url, (textureFromNetwork) =>
                    {
                        if (textureFromNetwork != null)
                        {
                            Texture = textureFromNetwork;
                            // For textures only, the url will cache the file but under the name of a hash of the url.
                            // We then can rename that file to our own name, preferably using the PNG extension.
                            if (cacheByIdNotUrl)
                            {
                                // The downloaded file is moved, not copied, so it leaves
                                // LeanLoader's cache and only this item's own path finds it later.
                                var savedAssetPath = LeanLoader.escapedName(Url);
                                if (System.IO.File.Exists(savedAssetPath))
                                {
                                    var moveToPath = this.GetFullPath();
                                    if (System.IO.File.Exists(moveToPath)) // Problem.
                                    {
                                        // File.Move throws if the target exists, so the old file
                                        // is removed first.
                                        System.IO.File.Delete(moveToPath);
                                    }
                                    System.IO.File.Move(savedAssetPath, moveToPath);
                                }
                            }

                            onLoad(textureFromNetwork);
                        }
                        else
                        {
                            onLoad(null);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Unloads the file if a texture is loaded.
        /// </summary>
        public void Unload()
        {
            // Destroys the Unity texture so its memory is released; dropping the reference alone
            // would not free it.
            if (Texture)
            {
                GameObject.Destroy(Texture);
                Texture = null;
            }
        }

        /// <summary>
        /// Gets or Sets Url
        /// </summary>
        [DataMember(Name = "url", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UrlItem {\n");
            sb.Append("  Url: ").Append(Url).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
}
