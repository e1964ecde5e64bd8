/*
 * Singleton component that holds app-wide data. On Start it requests the server configuration. On
 * success it passes the filter families to the drill-down model, stores the default search
 * distance in a static field, and writes the result to a cache file. The support contact info is
 * read lazily from that cache file. The cart and favorites are each created and loaded from their
 * own cache on first access.
 */
using IO.Swagger.Model;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using UnityEngine;

public class DataLayer : Singleton<DataLayer>
{
    /// <summary>
    /// Stays 0 until a configuration arrives successfully.
    /// </summary>
    public static int DefaultSearchDistanceMiles;

    #region Cosnstructors
    // Use Start in place of Contructor Since Singleton<DataLayer>
    // uses the constructor to get the instance.
    private void Start()
    {
        WooClient.Instance.FetchConfiguration(OnConfigurationReceived);
    }
    #endregion

    CustomerSupportContactInfo customerSupportContactInfo;

    public CustomerSupportContactInfo CustomerSupportContactInfo
    {
        get
        {
            // The cache file is read only while the field is null. If the file is missing or
            // deserializes to null, it is tried again on the next read. Once a value is held,
            // later writes to the file are not picked up.
            if (customerSupportContactInfo == null)
            {
                if (File.Exists(ConfigurationAPIResult.CachedConfigurationFilPath))
                {
                    var cachedConfigJson = File.ReadAllText(ConfigurationAPIResult.CachedConfigurationFilPath);
                    var resoult = JsonConvert.DeserializeObject<ConfigurationAPIResult>(cachedConfigJson);

                    if (resoult != null)
                    {
                        customerSupportContactInfo = resoult.CustomerSupportContactInfo;
                    }
                }
            }


            return customerSupportContactInfo;
        }
        protected set
        {
            customerSupportContactInfo = value;
        }
    }


    private void OnConfigurationReceived(string Error, ConfigurationAPIResult result)
    {
        // Only a result counts as success, since a failure whose error body has no message comes
        // with a null error too; only then is the configuration applied and written to the cache
        // file.
        if(result != null)
        {
            // DrillDownModel finds its component on this same GameObject, so a
            // ProductDrillDownModel must be attached there.
            DrillDownModel.WPFilterFamilies = result.FilterFamilies;
            DefaultSearchDistanceMiles = result.DefaultSearchDistanceMiles;
            // This write is what later reads of CustomerSupportContactInfo fall back to.
            File.WriteAllText(ConfigurationAPIResult.CachedConfigurationFilPath, result.ToJson());
            return;

        }

        Debug.Log("Failed to get configuration from server. Error: " + Error);

    }

    private FakeShoppingCart cart;

    public FakeShoppingCart Cart
    {
        get
        {
            if (cart == null)
            {
                // The cart is created and loaded once, on first access, and that same instance is
                // returned afterwards.
                cart = new FakeShoppingCart();
                cart.LoadFromCache();
            }
            return cart;
        }
    }

    private FakeFavorites favorites;

    public FakeFavorites Favorites
    {
        get
        {
            if (favorites == null)
            {
                favorites = new FakeFavorites();
                favorites.LoadFromCache();
            }
            return favorites;
        }
    }

    ProductDrillDownModel drillDownModel;

    public ProductDrillDownModel DrillDownModel
    {
        get
        {
            if (drillDownModel == null)
            {
                drillDownModel = gameObject.GetComponent<ProductDrillDownModel>();
            }

            return drillDownModel;
        }
    }
}
