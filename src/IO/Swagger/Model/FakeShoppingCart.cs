/*
 * Keeps cart entries, one per product Id, in an observable collection that callers reach only
 * through a read-only wrapper. The cart is saved as JSON in ShoppingCart.json under the persistent
 * data path. Each add, update or remove rewrites that file. Emptying the cart clears the list and
 * deletes the file.
 */
using IO.Swagger.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

namespace IO.Swagger.Model {
  [DataContract]
  public class FakeShoppingCart : ModelObject {

    ObservableCollection<FakeShoppingCartEntry> cartItems;

    /// <summary>
    /// This member is private but marked for JSON, so the serializer still writes and reads it.
    /// </summary>
    [DataMember(Name = "cartItems", EmitDefaultValue = false)]
    [JsonProperty(PropertyName = "cartItems")]
    ObservableCollection<FakeShoppingCartEntry> CartItems {
      get {
        if (cartItems == null) {
          cartItems = new ObservableCollection<FakeShoppingCartEntry>();
        }
        return cartItems;
      }
    }

    ReadOnlyObservableCollection<FakeShoppingCartEntry> ReadOnlyCartItems;

    public ReadOnlyObservableCollection<FakeShoppingCartEntry> Entries {
      get {
        // The wrapper is built once over the same collection, so it shows later changes and passes
        // on their change notifications.
        return ReadOnlyCartItems ?? (ReadOnlyCartItems = new ReadOnlyObservableCollection<FakeShoppingCartEntry>(CartItems));
      }
    }

    public void RemoveEntry(FakeShoppingCartEntry entry) {
      CartItems.Remove(entry);
            System.IO.File.WriteAllText(cachedShoppingCartFilePath, this.ToJson());
        }

    public void AddOrUpdateEntry(WooProduct product, int amount) {
            // Entries are matched by product Id. An existing entry has its amount replaced, not
            // added to: adding 2 and then 3 of one product leaves 3.
            FakeShoppingCartEntry existingEntry = CartItems.FirstOrDefault(x => x.Product.Id.Equals(product.Id));

            if (existingEntry == null)
            {
                existingEntry = new FakeShoppingCartEntry();
                existingEntry.Product = product;
                CartItems.Add(existingEntry);
                existingEntry.Amount = 0;
            }

            existingEntry.Amount = amount;
            System.IO.File.WriteAllText(cachedShoppingCartFilePath, this.ToJson());
        }

        public void EmptyCart()
        {
            CartItems.Clear();
            // The file is deleted rather than written empty, so LoadFromCache finds nothing and
            // the cart stays empty.
            System.IO.File.Delete(cachedShoppingCartFilePath);
        }

        public float TotalCost()
        {
            float total = 0;

            foreach (var item in CartItems)
            {
                // An entry with no amount or no unit price adds 0. For example, 2 at 1.5 plus 1 at
                // 4 gives 7.
                total += item.TotalCost;
            }

            return total;

        }


        string cachedShoppingCartFilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "ShoppingCart.json");
            }
        }

        public void LoadFromCache()
        {
            if (System.IO.File.Exists(cachedShoppingCartFilePath))
            {
                var savedCartJson = System.IO.File.ReadAllText(cachedShoppingCartFilePath);
                var savedCart = JsonConvert.DeserializeObject<FakeShoppingCart>(savedCartJson);

                if (savedCart != null)
                {
                    // Refilled in place, so an Entries wrapper made before the load shows the saved
                    // entries too.
                    CartItems.Clear();
                    foreach (var entry in savedCart.CartItems)
                        CartItems.Add(entry);
                }
            }
        }
    }
}
