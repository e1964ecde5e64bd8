using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using UnityEngine;

namespace IO.Swagger.Model {
  /// <summary>
  /// A catalogue product. Equality and hashing use Id alone, so copies from the server compare
  /// equal.
  /// </summary>
  [DataContract]
  public class WooProductDefinition : ServerObject {

    protected Texture2D thumbnailTexture;

    /// <summary>
    /// Initializes a new instance of the <see cref="WooProductDefinition" /> class.
    /// </summary>
    public WooProductDefinition() {
    }

    public enum ProductTypeEnum {
      SLAB, // default
      TILE,
      ALL,
    }

    /// <summary>
    /// Matches without regard to case, and any unknown value becomes SLAB. ProductType must not be
    /// null.
    /// </summary>
    public ProductTypeEnum ProductTypeAsEnum {
      get {
        if(ProductType.ToLower().Equals("tile")){
          return ProductTypeEnum.TILE;
        }
        else if(ProductType.ToLower().Equals("all")){
          return ProductTypeEnum.ALL;
        }
        return ProductTypeEnum.SLAB;
      }
    }

    public enum MaterialTypeEnum {
      NATURAL,
      ENGINEERED,
      PORCELAIN,
      ALL, // default
    }

    /// <summary>
    /// Any unknown value falls back to ALL. MaterialType must not be null.
    /// </summary>
    public MaterialTypeEnum MaterialTypeAsEnum {
      get {
        if(MaterialType.ToLower().Equals("engineered")){
          return MaterialTypeEnum.ENGINEERED;
        }
        else if(MaterialType.ToLower().Equals("porcelain")){
          return MaterialTypeEnum.PORCELAIN;
        }
        else if(MaterialType.ToLower().Equals("natural")){
          return MaterialTypeEnum.NATURAL;
        }
        else if(MaterialType.ToLower().Equals("all")){
          return MaterialTypeEnum.ALL;
        }
        return MaterialTypeEnum.ALL;
      }
    }

    /// <summary>
    /// VisualizationTexture must be set, or this throws.
    /// </summary>
    public VisualizationModel VisualizationModelForProduct(){
      var model = new VisualizationModel(){
        Size = this.Size,
        Finish = this.Finish,
        ProductType = this.ProductTypeAsEnum,
        TextureImage = new UrlItem(){
          Url = this.VisualizationTexture.Url
        }
      };

      return model;
    }

    /// <summary>
    /// A texture for the product on display
    /// </summary>
    /// <value>Thumbnail texture image</value>
    public Texture2D ThumbnailTexture {
      get { return thumbnailTexture; }
      protected set { thumbnailTexture = value; }
    }

    /// <summary>
    /// Load texture from url or filepath (if it exists)
    /// </summary>
    /// <param name="onLoad">Callback receiving the loaded texture</param>
    public void LoadThumbnail(System.Action<Texture2D> onLoad, bool cacheByIdNotUrl = false){
      if(this.Thumbnail == null) {
        onLoad.Invoke(null);
        return;
      }

      if(this.ThumbnailTexture != null) {
        onLoad.Invoke(ThumbnailTexture);
        return;
      }

      this.Thumbnail.GetFilename().LoadTexture(existingTexture => {
        if(existingTexture != null) {
          this.ThumbnailTexture = existingTexture;

          onLoad.Invoke(existingTexture);
        }
        else {
          this.Thumbnail.Url.LoadTextureFromUrl(textureFromNetwork => {
            if(textureFromNetwork != null) {
              this.ThumbnailTexture = textureFromNetwork;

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

    public virtual void Unload(){
      // Uses Unity's object bool check, so a texture that has already been destroyed is skipped.
      if(ThumbnailTexture) {
        GameObject.Destroy(ThumbnailTexture);
        ThumbnailTexture = null;
      }
    }

    /// <summary>
    /// Gets the brand name for this product
    /// </summary>
    /// <returns>The brand friendly name</returns>
    public string GetBrandFriendlyName(){
      if(Brand == null){
        return string.Empty;
      }
      return Brand.FriendlyName;
    }

    /// <summary>
    /// Does the specified product belong to the specified brand?
    /// </summary>
    /// <returns><c>true</c>, if this product is from the supplier brand, <c>false</c> otherwise.</returns>
    /// <param name="brand">A brand.</param>
    public bool MatchesBrand(Brand brand){
      // A null brand on either side counts as a match, so unbranded products pass every brand
      // filter.
      if(brand == null){
        return true;
      }
      if(this.Brand == null){
        return true;
      }
      return brand.Id.Equals(this.Brand.Id);
    }

    /// <summary>
    /// Does the specified product match this one
    /// </summary>
    /// <returns><c>true</c>, if the products share the same Id, <c>false</c> otherwise.</returns>
    /// <param name="other">Another Product</param>
    public bool Equals(WooProductDefinition other){
      if (other == null){
        return false;
      }

      return this.Id.Equals(other.Id);
    }

    /// <summary>
    /// Does the specified product match this one
    /// </summary>
    /// <returns><c>true</c>, if the products share the same Id, <c>false</c> otherwise.</returns>
    /// <param name="obj">Another object</param>
    public override bool Equals(object obj){
      if (obj == null){
        return false;
      }

      WooProductDefinition productObj = obj as WooProductDefinition;
      if (productObj == null){
        return false;
      }

      return this.Id.Equals(productObj.Id);
    }

    /// <summary>
    /// Must stay consistent with Equals, so both use Id alone.
    /// </summary>
    public override int GetHashCode(){
      return this.Id.GetHashCode();
    }

    /// <summary>
    /// Get or Set FriendlyName
    /// </summary>
    [DataMember(Name="friendlyName", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "friendlyName")]
    public string FriendlyName { get; set; }

    /// <summary>
    /// Get or Set Description
    /// </summary>
    [DataMember(Name="description", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "description")]
    public string Description { get; set; }

    /// <summary>
    /// Get or Set Size
    /// </summary>
    [DataMember(Name="size", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "size")]
    public SizeItem Size { get; set; }

    /// <summary>
    /// Get or Set SizeName
    /// </summary>
    [DataMember(Name="sizeName", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "sizeName")]
    public string SizeName { get; set; }

    /// <summary>
    /// Get or Set Finish
    /// </summary>
    [DataMember(Name="finish", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "finish")]
    public string Finish { get; set; }

    /// <summary>
    /// Get or Set FinishName
    /// </summary>
    [DataMember(Name="finishName", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "finishName")]
    public string FinishName { get; set; }

    /// <summary>
    /// Get or Set ColorTags
    /// </summary>
    [DataMember(Name="colorTags", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "colorTags")]
    public List<string> ColorTags { get; set; }

    /// <summary>
    /// Get or Set Brand
    /// </summary>
    [DataMember(Name="brand", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "brand")]
    public Brand Brand { get; set; }

    /// <summary>
    /// A texture for the product thumbnail
    /// </summary>
    /// <value>Thumbnail texture image</value>
    [DataMember(Name="thumbnail", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "thumbnail")]
    public FileItem Thumbnail { get; set; }

    /// <summary>
    /// Collection of detail images
    /// </summary>
    [DataMember(Name="detailImages", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "detailImages")]
    public List<UrlItem> DetailImages { get; set; }

    /// <summary>
    /// Specifies the texture to render the product
    /// </summary>
    /// <value>VisualizationTexture image</value>
    [DataMember(Name="visualizationTexture", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "visualizationTexture")]
    public UrlItem VisualizationTexture { get; set; }

    /// <summary>
    /// Gets or Sets MaterialType
    /// </summary>
    [DataMember(Name="materialType", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "materialType")]
    public string MaterialType { get; set; }

    /// <summary>
    /// Get or Set ProductType
    /// </summary>
    [DataMember(Name="productType", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "productType")]
    public string ProductType { get; set; }

    /// <summary>
    /// Get or Set Usage
    /// </summary>
    [DataMember(Name="usage", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "usage")]
    public List<string> Usage { get; set; }

    /// <summary>
    /// Get the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
		public override string ToString() {
      var sb = new StringBuilder();
      sb.Append("class Product {\n");
      sb.Append("  FriendlyName: ").Append(FriendlyName).Append("\n");
      sb.Append("  Description: ").Append(Description).Append("\n");
      sb.Append("  Size: ").Append(Size).Append("\n");
      sb.Append("  SizeName: ").Append(SizeName).Append("\n");
      sb.Append("  Finish: ").Append(Finish).Append("\n");
      sb.Append("  FinishName: ").Append(FinishName).Append("\n");
      sb.Append("  ColorTags: ").Append(ColorTags).Append("\n");
      sb.Append("  Brand: ").Append(Brand).Append("\n");
      sb.Append("  Thumbnail: ").Append(Thumbnail).Append("\n");
      if(DetailImages != null){
        foreach(var imageItem in DetailImages){
          sb.Append("  ImageItem: ").Append(imageItem).Append("\n");
        }
      }
      sb.Append("  VisualizationTexture: ").Append(VisualizationTexture).Append("\n");
      sb.Append("  MaterialType: ").Append(MaterialType).Append("\n");
      sb.Append("  ProductType: ").Append(ProductType).Append("\n");
      sb.Append("  Usage: ").Append(Usage).Append("\n");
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
