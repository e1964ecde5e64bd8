/*
 * Keeps the favorites list and saves it as JSON in FavoriteList.json under the persistent data
 * path. Add and remove rewrite the whole file after every call. Membership uses FavoriteItem
 * equality, which compares only product Ids, so a new item with just Product set matches a stored
 * one. LoadFromCache replaces the in-memory list with the saved one.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;

namespace IO.Swagger.Model {
  [DataContract]
  public class FakeFavorites : ModelObject {

          List<FavoriteItem> favorites;

          [DataMember(Name = "favorites", EmitDefaultValue = false)]
          [JsonProperty(PropertyName = "favorites")]
          public List<FavoriteItem> Favorites 
          { 
              get
              {
                if(favorites == null)
                {
                    favorites = new List<FavoriteItem>();
                }
                return favorites;
              }
          }

      public void AddFavorite(WooProduct offer)
      {
            FavoriteItem favoriteItemToAdd = new FavoriteItem() { Product = offer, CreatedAt = System.DateTime.Now};
            // If the product is already a favorite, the first item and its original CreatedAt are
            // kept, but the file is still rewritten.
            if (!Favorites.Contains(favoriteItemToAdd))
            {
                 this.Favorites.Add(favoriteItemToAdd);
            } 
            File.WriteAllText(this.cachedFavoritesListFilePath, this.ToJson());
      }

      public void RemoveFavorite(WooProduct offer)
      {
            FavoriteItem favoriteItemToRemove = new FavoriteItem() { Product = offer };
            // Removes the first stored item with the same product Id. If none matches, nothing is
            // removed and the file is still rewritten.
            this.Favorites.Remove(favoriteItemToRemove);
            File.WriteAllText(this.cachedFavoritesListFilePath, this.ToJson());
      }

      public bool IsFavorited(WooProduct offer){
          FavoriteItem favoriteItem = new FavoriteItem() { Product = offer};
            return this.Favorites.Contains(favoriteItem);
      }

          string cachedFavoritesListFilePath {
              get
              {
                return Path.Combine(Application.persistentDataPath, "FavoriteList.json");
              }
          }

          public void LoadFromCache()
          {
              if (File.Exists(cachedFavoritesListFilePath))
              {
                  var savedFavoritesListJson = File.ReadAllText(cachedFavoritesListFilePath);
                  var savedFavorites = JsonConvert.DeserializeObject<FakeFavorites>(savedFavoritesListJson);

                  if (savedFavorites != null)
                  {
                      // Takes a copy of the saved items, so this instance does not share its list
                      // with the temporary deserialized object.
                      this.favorites = new List<FavoriteItem>(savedFavorites.favorites);
                  }
              }
          }
  }
}
