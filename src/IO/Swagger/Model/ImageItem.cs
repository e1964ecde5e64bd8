/*
 * Represents a server object with an optional full-size Image and Thumbnail file reference, plus
 * the in-memory Texture2D loaded for each. The two load methods first try the file's local name,
 * fall back to its URL, store the result in the matching texture field and report it through a
 * callback. With cacheByIdNotUrl set, they move the download to the item's own file path. The
 * IsCached checks look at memory, the local file and the loader's cache. The Ensure methods load
 * and then unload at once, so only the on-disk copy is kept, and Unload destroys the texture and
 * cancels any pending buffered load.
 */
using System;
using System.Text;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using UnityEngine;

namespace IO.Swagger.Model {
  [DataContract]
  public class ImageItem :  ServerObject {
    /// <summary>
    /// Null until a load or save sets it; UnloadThumbnail destroys the texture and sets this back
    /// to null.
    /// </summary>
    protected Texture2D thumbnailTexture;
    /// <summary>
    /// Same life cycle as thumbnailTexture, driven by LoadImage, SaveImageTexture, MipMappify and
    /// UnloadImage.
    /// </summary>
    protected Texture2D imageTexture;
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageItem" /> class.
    /// </summary>
    public ImageItem() {
    }

    /// <summary>
    /// A texture for the product on display
    /// </summary>
    /// <value>Texture image</value>
    public Texture2D ThumbnailTexture {
      get { return thumbnailTexture; }
      protected set { thumbnailTexture = value; }
    }

    public Texture2D ImageTexture {
      get { return imageTexture; }
      protected set { imageTexture = value; }
    }

    /// <summary>
    /// Checks from cheapest to costliest: texture in memory, file at the item's full path, loader
    /// cache keyed by that path's file URI, then loader cache keyed by the remote URL.
    /// </summary>
    public bool ThumbnailIsCached(){
      if(ThumbnailTexture != null)
        return true; // cached in this instance
      if(this.Thumbnail != null && this.Thumbnail.GetFilename() != null){
        var localPath = this.Thumbnail.GetFullPath();
        if(File.Exists(localPath)){
          return true;
        }
        // The local path is turned into an absolute file URI because the loader's cache may hold
        // the file under that key rather than under the plain path.
        var uriFromPath = new System.Uri(localPath);
        if(LeanLoader.cachedImageExists(uriFromPath.AbsoluteUri)){
          return true;
        }

      }
      if(this.Thumbnail != null && this.Thumbnail.Url != null && LeanLoader.cachedImageExists(this.Thumbnail.Url)){
        return true;
      }
      return false;
    }

    public void LoadThumbnail(System.Action<Texture2D> onLoad, bool cacheByIdNotUrl = false){
      // This null check comes before the in-memory check, so a thumbnail texture kept after
      // Thumbnail is cleared is not returned.
      if(this.Thumbnail == null) {
        onLoad.Invoke(null);
        return;
      }

      if(this.ThumbnailTexture != null) {
        onLoad.Invoke(ThumbnailTexture);
        return;
      }

      // The local file is tried first; the network is used only when that callback yields null.
      this.Thumbnail.GetFilename().LoadTexture(existingTexture => {
        if(existingTexture != null) {
          this.ThumbnailTexture = existingTexture;

          onLoad.Invoke(existingTexture);
        }
        else {
          this.Thumbnail.Url.LoadTextureFromUrl(textureFromNetwork => {
            if(textureFromNetwork != null) {
              this.ThumbnailTexture = textureFromNetwork;

              // Moves the loader's file, named from the escaped URL, to the thumbnail's full path,
              // replacing any file already there, so a later ThumbnailIsCached finds it with
              // File.Exists.
              if(cacheByIdNotUrl) {
                string escapedUrl = LeanLoader.escapedName(this.Thumbnail.Url);
                if(File.Exists(escapedUrl)) {
                  string thumbnailLocalPath = this.Thumbnail.GetFullPath();
                  if(File.Exists(thumbnailLocalPath)) {
                    File.Delete(thumbnailLocalPath);
                  }
    
                  File.Move(escapedUrl, thumbnailLocalPath);
                }
              }

              onLoad.Invoke(textureFromNetwork);
            }
            else {
              onLoad.Invoke(null);
            }
          });
        }
      });

    }

    /// <summary>
    /// The callback runs after the load whether or not a texture arrived, since the loaded texture
    /// is ignored.
    /// </summary>
    public void EnsureThumbnailCached(System.Action cachingComplete = null, bool cacheByIdNotUrl = false){
      if(ThumbnailIsCached()){
        cachingComplete?.Invoke();
      }
      else {
        LoadThumbnail(texture => {
          // Frees the texture loaded just to fill the cache, so only the disk or loader copy
          // stays.
          UnloadThumbnail();
          cachingComplete?.Invoke();
        }, cacheByIdNotUrl);
      }
    }

    public void UnloadThumbnail(){
      if(ThumbnailTexture != null) {
        GameObject.Destroy(ThumbnailTexture);
        ThumbnailTexture = null;
      }

      // Cancels any buffered request for the thumbnail URL; it is skipped when the loader
      // singleton has no instance.
      if(Thumbnail != null && Singleton<BufferedTextureLoader>.Instance != null) {
        Singleton<BufferedTextureLoader>.Instance.CancelTextureLoad(this.Thumbnail.Url);
      }

    }

    /// <summary>
    /// Save thumbnail texture
    /// </summary>
    /// <param name="texture">Loaded texture</param>
    public void SaveThumbnailTexture(UnityEngine.Texture2D texture) {
      // Thumbnail is dereferenced with no null check here, so it must be set before calling; the
      // texture is also kept as the in-memory thumbnail.
      texture.Save(Thumbnail.GetFilename());
      ThumbnailTexture = texture;
    }

    /// <summary>
    /// Save image texture
    /// </summary>
    /// <param name="texture">Loaded texture</param>
    public void SaveImageTexture(UnityEngine.Texture2D texture) {
      // Unlike SaveThumbnailTexture, this does nothing when Image is null.
      if(Image!= null){
        string path = Image.GetFilename();
        texture.Save(path);
        ImageTexture = texture;
      }
    }

    public bool ImageTextureFileExists(){
      if(Image != null){
        return File.Exists(Image.GetFullPath());
      }
      return false;
    }

    /// <summary>
    /// Returns an empty string, not null, when there is no Image.
    /// </summary>
    public string LoadableImageTextureFilePath(){
      if(Image == null){
        return string.Empty;
      }
      return Image.LoadableTextureFilePath();
    }

    public string LoadableThumbnailTextureFilePath(){
      if(Thumbnail == null){
        return string.Empty;
      }
      return Thumbnail.LoadableTextureFilePath();
    }

    public string ImageTextureFilePath(){
      if(Image != null){
        return Image.GetFullPath();
      }
      return string.Empty;
    }

    public string ThumbnailTextureFilePath(){
      if(Thumbnail != null){
        return Thumbnail.GetFullPath();
      }
      return string.Empty;
    }

    public bool ImageIsCached(){
      if(ImageTexture != null)
        return true; // cached in this instance
      if(this.Image != null && this.Image.GetFilename() != null){
        var localPath = this.Image.GetFullPath();
        if(File.Exists(localPath)){
          return true;
        }
        var uriFromPath = new System.Uri(localPath);
        if(LeanLoader.cachedImageExists(uriFromPath.AbsoluteUri)){
          return true;
        }
      }
      if(this.Image != null && this.Image.Url != null && LeanLoader.cachedImageExists(this.Image.Url)){
        return true;
      }
      return false;
    }

    public void EnsureImageCached(System.Action cachingComplete = null){
      if(ImageIsCached()){
        cachingComplete?.Invoke();
      }
      else {
        LoadImage(texture => {
          UnloadImage();
          cachingComplete?.Invoke();
        });
      }
    }

    /// <summary>
    /// Load texture from url or filepath (if it exists)
    /// </summary>
    /// <param name="onLoad">Callback receiving the loaded texture</param>
    public void LoadImage(System.Action<Texture2D> onLoad, bool cacheByIdNotUrl = false){
      // Memory is checked before Image, so a texture already loaded is returned even if Image is
      // later null.
      if(ImageTexture != null) {
        onLoad.Invoke(ImageTexture);
        return;
      }
      
      if(this.Image == null) {
        onLoad.Invoke(null);
        return;
      }

      // The texture is stored and passed on only when the field is empty or already holds this
      // same texture.
      this.Image.GetFilename().LoadTexture(loadedTexture => {
        if(loadedTexture != null) {
          // Guards against a texture that already exists being swapped for a second copy: the copy
          // is destroyed and the existing texture kept.
          if(ImageTexture != null && ImageTexture != loadedTexture){
            GameObject.Destroy(loadedTexture);
          }
          else {
            ImageTexture = loadedTexture;
          }
          onLoad.Invoke(ImageTexture);
        }
        else {
          this.Image.Url.LoadTextureFromUrl(textureFromNetwork => {
            if(textureFromNetwork != null) {
              // A second load may finish after the first has already set ImageTexture; the first
              // is kept and the second copy destroyed.
              if(ImageTexture != null){
                GameObject.Destroy(textureFromNetwork);
              }
              else {
                ImageTexture = textureFromNetwork;
              }

                // Runs even when the downloaded copy was destroyed above, so the file move still
                // fills the per-item cache.
                if(cacheByIdNotUrl) {
                  string escapedUrl = LeanLoader.escapedName(this.Image.Url);
                  if(File.Exists(escapedUrl)) {
                    string imageLocalPath = this.Image.GetFullPath();
                    if(File.Exists(imageLocalPath)) {
                      File.Delete(imageLocalPath);
                    }

                    File.Move(escapedUrl, imageLocalPath);
                  }
                }

              // Passes the stored field, which may be the earlier texture rather than the one just
              // downloaded.
              onLoad.Invoke(ImageTexture);
            }
            else {
              onLoad.Invoke(null);
            }
          });
        }
      });
    }

    public void UnloadImage(){
      if(ImageTexture != null) {
        GameObject.Destroy(ImageTexture);
        ImageTexture = null;
      }

      if(Image != null && Singleton<BufferedTextureLoader>.Instance != null) {
        Singleton<BufferedTextureLoader>.Instance.CancelTextureLoad(this.Image.Url);
      }
    }

    /// <summary>
    /// Deletes both file references; textures held in memory are not destroyed here.
    /// </summary>
    public override void Delete() {
      Thumbnail?.Delete();
      Image?.Delete();
    }

    /// <summary>
    /// Mipmappify texture.
    /// </summary>
    public void MipMappify(){
      // Skips when there is no texture or it already has a mip chain, so repeated calls rebuild it
      // at most once.
      if(ImageTexture == null || ImageTexture.mipmapCount > 1){
        return;
      }

      // The true argument requests mipmaps; Apply uploads the copied pixels and builds the smaller
      // levels from them.
      var newImageTexture = new Texture2D(ImageTexture.width, ImageTexture.height, ImageTexture.format, true);
      newImageTexture.SetPixels(ImageTexture.GetPixels());
      newImageTexture.Apply();

      // The single-level original is destroyed, so any other holder of that reference is left with
      // a destroyed texture.
      GameObject.Destroy(ImageTexture);
      ImageTexture = newImageTexture;
    }

    /// <summary>
    /// Takes the last path segment of the image URL, e.g. "a/b/c.png" gives "c.png"; a missing
    /// Image or empty URL gives an empty string.
    /// </summary>
    public string GetSourceFileName(){
      string source = this.Image != null ? this.Image.Url : string.Empty;
      if(string.IsNullOrEmpty(source)){
        return string.Empty;
      }
      return Path.GetFileName(source);
    }

    /// <summary>
    /// A texture for the product on display
    /// </summary>
    /// <value>Texture image</value>
    [DataMember(Name="image", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "image")]
    public FileItem Image { get; set; }

    /// <summary>
    /// A texture for the product thumbnail
    /// </summary>
    /// <value>Thumbnail texture image</value>
    [DataMember(Name="thumbnail", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "thumbnail")]
    public FileItem Thumbnail { get; set; }

    /// <summary>
    /// Get the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
		public override string ToString() {
      // Null Image or Thumbnail appends nothing after its label.
      var sb = new StringBuilder();
      sb.Append("class ImageItem {\n");
      sb.Append("  Image: ").Append(Image).Append("\n");
      sb.Append("  Thumbnail: ").Append(Thumbnail).Append("\n");
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// Get the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
		public override string ToJson() {
			return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

  }
}
