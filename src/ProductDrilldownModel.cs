/*
 * Tracks a two-level product category choice, a top category and a subcategory, and turns it into
 * a filter family for product queries. The filter families come lazily from the configuration JSON
 * cached on disk. Callers set the category, and optionally the subcategory, before calling
 * GetFilterSet. Both selections start as DEFAULT_SELECTION and can be put back with
 * ResetCategorySelections.
 */
using IO.Swagger.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProductDrillDownModel : MonoBehaviour
{
    /// <summary>
    /// Backing field for WPFilterFamilies; null means not yet loaded, and the setter can replace it
    /// or force a reload by passing null.
    /// </summary>
    List<WPFilterFamily> wpFilterFamilies;
    public List<WPFilterFamily> WPFilterFamilies
    {
        get
        {
            // If no cached file exists, the empty list stays and the file is not read again. If
            // the file omits filterFamilies, the field goes back to null and the next read tries
            // the file again.
            if (wpFilterFamilies == null)
            {
                wpFilterFamilies = new List<WPFilterFamily>();

                if (System.IO.File.Exists(ConfigurationAPIResult.CachedConfigurationFilPath))
                {
                    var json = System.IO.File.ReadAllText(ConfigurationAPIResult.CachedConfigurationFilPath);

                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigurationAPIResult>(json);
                    // A file holding only JSON null deserializes to null, which keeps the empty
                    // list.
                    if (result != null)
                    {
                        wpFilterFamilies = result.FilterFamilies;
                    }
                }
            }
        
            return wpFilterFamilies;
        }

        set {
            wpFilterFamilies = value;
        }
    }
        
    
    /// <summary>
    /// Static, so every instance shares it. A null value marks a category with no subcategory step,
    /// while "Tiles" has an empty list. Lookups hand out these list instances themselves, so
    /// editing a returned list changes the table for everyone.
    /// </summary>
    protected static Dictionary<string, List<string>> categoryDrilldown = new Dictionary<string, List<string>>()
    {
        {
            "Liquidation",
            new List<string>()
            {
                "Natural Stone",
                "Quartz",
                "Porcelain",
                "Tiles"
            }
        },
        {
            "Slabs",
            new List<string>()
            {
                "Natural Stone",
                "Quartz",
                "Porcelain",
                "Flash Deals"
            }
        },
        {
            "Flash Deals",
            new List<string>()
            {
                "Natural Stone",
                "Quartz",
                "Porcelain",
                "Tiles"
            }
        },
        {
            "Tiles",
            new List<string>()
        },
        {
            "Remnants",null
        },
        {
            "Bid My Job",null
        },
    };

    /// <summary>
    /// Sentinel for "nothing chosen"; GetFilterSet's Flash Deals branch tests for it explicitly.
    /// </summary>
    public const string DEFAULT_SELECTION = "none";

    protected string selectedCat = DEFAULT_SELECTION;
    protected string selectedSubCat = DEFAULT_SELECTION;
    public void ResetCategorySelections()
    {
        this.selectedCat = DEFAULT_SELECTION;
        this.selectedSubCat = DEFAULT_SELECTION;
    }

    public string GetSelectedCat()
    {
        return this.selectedCat;
    }

    public string GetSelectedSubCat()
    {
        return this.selectedSubCat;
    }

    /// <summary>
    /// No validation is done here. GetFilterSet compares the value case-sensitively and calls
    /// Equals on it, so it must not be null.
    /// </summary>
    public void SetSelectedCat(string cat)
    {
        this.selectedCat = cat;
    }

    public void SetSelectedSubCat(string subCat)
    {
        this.selectedSubCat = subCat;
    }

    public List<string> GetTopLevelCategories()
    {
        // Returns a new list, so changing it does not touch the table.
        return categoryDrilldown.Keys.ToList();
    }

    public List<string> GetSubCategoryForCategory(string cat)
    {
        // Returns null both for an unknown category and for "Remnants" or "Bid My Job"; a null cat
        // throws from ContainsKey.
        if (categoryDrilldown.ContainsKey(cat))
        {
            return categoryDrilldown[cat];
        }

        return null;
    }

    /// <summary>
    /// Maps the selection to a tag plus type, offer and material overrides. For example, "Slabs"
    /// with "Quartz" gives "engineered_slabs", SLAB, NEW, ENGINEERED, with hot deals off.
    /// </summary>
    public WPFilterFamily GetFilterSet()
    {
        if (this.selectedCat.Equals("Tiles"))
        {
            return CreateFilterSet("tiles", false, WooProductDefinition.ProductTypeEnum.TILE , WooProduct.OfferCategoryEnum.ALL, WooProductDefinition.MaterialTypeEnum.ALL);
        }
        else if (this.selectedCat.Equals("Liquidation"))
        {
            if (this.selectedSubCat.Equals("Natural Stone"))
            {
                return CreateFilterSet("natural_slabs", false, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.LIQUIDATION, WooProductDefinition.MaterialTypeEnum.NATURAL);
            }
            else if (this.selectedSubCat.Equals("Quartz"))
            {
                return CreateFilterSet("engineered_slabs", false, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.LIQUIDATION, WooProductDefinition.MaterialTypeEnum.ENGINEERED);
            }
            else if (this.selectedSubCat.Equals("Tiles"))
            {
                return CreateFilterSet("tiles", false, WooProductDefinition.ProductTypeEnum.TILE, WooProduct.OfferCategoryEnum.LIQUIDATION, WooProductDefinition.MaterialTypeEnum.ALL);
            }
            else
            {
                return CreateFilterSet("porcelain_slabs", false, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.LIQUIDATION, WooProductDefinition.MaterialTypeEnum.PORCELAIN);
            }
        }
        else if (this.selectedCat.Equals("Slabs"))
        {
            if (this.selectedSubCat.Equals("Natural Stone"))
            {
                return CreateFilterSet("natural_slabs", false, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.NEW, WooProductDefinition.MaterialTypeEnum.NATURAL);
            }
            else if (this.selectedSubCat.Equals("Quartz"))
            {
                return CreateFilterSet("engineered_slabs", false, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.NEW, WooProductDefinition.MaterialTypeEnum.ENGINEERED);
            }
            else if (this.selectedSubCat.Equals("Porcelain"))
            {
                return CreateFilterSet("porcelain_slabs", false, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.NEW, WooProductDefinition.MaterialTypeEnum.PORCELAIN);
            }
            else
            {
                return CreateFilterSet("hot_deal_slabs", true, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.NEW, WooProductDefinition.MaterialTypeEnum.ALL);
            }

        }
        else if (this.selectedCat.Equals("Flash Deals"))
        {
            if (this.selectedSubCat.Equals("Natural Stone"))
            {
                return CreateFilterSet("natural_slabs", true, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.ALL, WooProductDefinition.MaterialTypeEnum.NATURAL);
            }
            else if (this.selectedSubCat.Equals("Quartz"))
            {
                return CreateFilterSet("engineered_slabs", true, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.ALL, WooProductDefinition.MaterialTypeEnum.ENGINEERED);
            }
            else if (this.selectedSubCat.Equals("Porcelain"))
            {
                return CreateFilterSet("porcelain_slabs", true, WooProductDefinition.ProductTypeEnum.SLAB, WooProduct.OfferCategoryEnum.ALL, WooProductDefinition.MaterialTypeEnum.PORCELAIN);
            }
            else if (this.selectedSubCat.Equals(DEFAULT_SELECTION))
            {
                // With no subcategory chosen, every product type and material is allowed, limited
                // to hot deals.
                return CreateFilterSet("all_hot_deals", true, WooProductDefinition.ProductTypeEnum.ALL, WooProduct.OfferCategoryEnum.ALL, WooProductDefinition.MaterialTypeEnum.ALL);
            }
            else
            {
                // Reached by "Tiles" and by any unrecognized subcategory.
                return CreateFilterSet("tiles", true, WooProductDefinition.ProductTypeEnum.TILE, WooProduct.OfferCategoryEnum.ALL, WooProductDefinition.MaterialTypeEnum.ALL);

            }
        }

        // Reached for "Remnants", "Bid My Job", DEFAULT_SELECTION or any unknown top category.
        Debug.LogError("Asking for a filter set, but you have not drilled down. So returning a null set!");
        return null;
    }

    /// <summary>
    /// Clones the family so the overrides below do not change the shared cached configuration. A tag
    /// missing from the cached families, or no families at all, gives the tag with no filter groups.
    /// </summary>
    protected WPFilterFamily CreateFilterSet(string tag, bool hotDealsOnly, WooProductDefinition.ProductTypeEnum productTypeEnum, WooProduct.OfferCategoryEnum offerCategoryEnum, WooProductDefinition.MaterialTypeEnum materialType)
    {
        var filters =  (this.WPFilterFamilies?.FirstOrDefault(X => X.Tag == tag) ?? new WPFilterFamily { Tag = tag, FilterGroups = new List<WPFilterGroup>() }).Clone();
        // These four settings always replace whatever the cached family held, on the clone only.
        filters.HotDealsOnly = hotDealsOnly;
        filters.ProductType = productTypeEnum;
        filters.OfferType = offerCategoryEnum;
        filters.MaterialType = materialType;

        return filters;
    }
}
