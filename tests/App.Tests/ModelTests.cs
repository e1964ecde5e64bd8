/*
 * Tests model classes and helpers: saving and loading textures, the URL texture cache, concurrent
 * image loads, URL extension parsing, caching completion, result printing, JSON defaults, a
 * simulated pager, purchase quantity limits, search form encoding, the product drill-down filter
 * families, and cart and favourites persistence. Tests that fetch files use the shared
 * ServerFixture's local server URL and wait for asynchronous callbacks with Run.Until, which polls
 * until a condition holds. Relative file names resolve into the fixture's data folder, so files
 * written by one step can be read back by the next.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using IO.Swagger.Model;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static App.Tests.Run;
using MT = IO.Swagger.Model.WooProductDefinition.MaterialTypeEnum;
using OC = IO.Swagger.Model.WooProduct.OfferCategoryEnum;
using PT = IO.Swagger.Model.WooProductDefinition.ProductTypeEnum;

namespace App.Tests
{
    /// <summary>The model's own rules, and the texture helpers; files go to the fixture's data folder.</summary>
    [Collection("Server")]
    public class ModelTests
    {
        /// <summary>
        /// Shared across the "Server" collection; supplies the base URL of the local server the URL
        /// tests fetch from.
        /// </summary>
        private readonly ServerFixture Fixture;

        public ModelTests(ServerFixture Fixture) => this.Fixture = Fixture;

        [Fact]
        public void Texture_SavedAsPngAndJpg_LoadsBackFromFile()
        {
            // A 4 by 2 texture has 8 pixels, matching the 8 red colors repeated below.
            var Red = new Texture2D(4, 2, TextureFormat.RGBA32, false);
            Red.SetPixels(Enumerable.Repeat(new Color(1, 0, 0), 8).ToArray());
            Red.Save("red.png");
            Red.SaveToJPG("red.jpg", 90);
            // Missing starts as Red, so it can only be null if the callback really ran with null
            // for the absent file.
            Texture2D Png = null, Jpg = null, Missing = Red;
            "red.png".LoadTexture(Texture => Png = Texture);
            "red.jpg".LoadTexture(Texture => Jpg = Texture);
            "none.png".LoadTexture(Texture => Missing = Texture);

            // PNG is lossless, so pixels match exactly; JPG is lossy, so only size and rough color
            // are checked.
            Assert.Equal(Red.GetPixels(), Png.GetPixels());
            Assert.Equal((4, 2), (Jpg.width, Jpg.height));
            Assert.All(Jpg.GetPixels(), Pixel => Assert.True(Pixel.r > 0.9f && Pixel.g < 0.1f));
            Assert.Null(Missing);
        }

        [Fact]
        public void Texture_FromUrl_IsKeptInTheCache()
        {
            string Url = Fixture.Url + "/images/102-thumb.png";
            Texture2D First = null, Second = null;
            Url.LoadTextureFromUrl(Texture => First = Texture);
            // The URL load is asynchronous, so the test polls until the callback has delivered a
            // texture.
            Until(() => First != null);
            Assert.Equal(16, First.width);
            Assert.True(LeanLoader.cachedImageExists(Url));

            // The cached file is overwritten with a 2 by 2 image; the second load returning width
            // 2 instead of the server's 16 proves it read the cache.
            File.WriteAllBytes(LeanLoader.escapedName(Url), new Texture2D(2, 2).EncodeToPNG());
            Url.LoadTextureFromUrl(Texture => Second = Texture);
            Until(() => Second != null);
            Assert.Equal(2, Second.width);
        }

        [Fact]
        public void ImageItem_LoadedTwiceAtOnce_GivesBothCallersOneLiveTexture()
        {
            var Item = new ImageItem { Image = new FileItem { Id = "overlapping", Type = "image/png", Url = Fixture.Url + "/images/102-1.png" } };
            var Loaded = new List<Texture2D>();
            // Both loads start before either has finished, so they overlap on the same item.
            Item.LoadImage(Loaded.Add);
            Item.LoadImage(Loaded.Add);
            Until(() => Loaded.Count == 2);
            // A frame runs first so any texture destroyed at frame end is gone; both results must
            // still be live and identical.
            EngineLoop.Frame();

            Assert.True(Loaded[0] && Loaded[1]);
            Assert.Same(Loaded[0], Loaded[1]);
            Assert.Same(Loaded[0], Item.ImageTexture);
        }

        [Fact]
        public void FileAndUrlItems_TakeTheExtensionFromTheUrlPath()
        {
            // Query and fragment are ignored; a path with no dot gives an empty extension.
            string[] Urls = { "http://127.0.0.1:8316/images/102-1.png?v=2", "https://cdn.example.com/files/clip", "https://cdn.example.com/files/clip.mp4#start" };
            Assert.Equal(new[] { ".png", "", ".mp4" }, Urls.Select(Url => new UrlItem { Url = Url }.GetExtension()));
            // FileItem with a Type set still takes the extension from the URL path.
            Assert.Equal(new[] { ".png", "", ".mp4" }, Urls.Select(Url => new FileItem { Type = "video", Url = Url }.GetExtension()));
            Assert.True(new UrlItem { Url = Urls[0] }.IsImage);
        }

        [Fact]
        public void UrlItem_OfAFileThatIsNeitherTextNorImage_CompletesItsCaching()
        {
            bool Cached = false;
            // No waiting follows, so for this kind of file the completion callback runs before
            // Cache returns.
            new UrlItem { Url = Fixture.Url + "/files/clip.mp4" }.Cache(ServerObject.CacheLevel.Full, () => Cached = true);
            Assert.True(Cached);
        }

        [Fact]
        public void Results_WithoutTheirLists_PrintAsText()
        {
            // Empty JSON leaves the lists unset, yet ToString still prints the labelled line.
            Assert.Contains("Orders: \n", JsonConvert.DeserializeObject<OrderHistoryAPIResult>("{}").ToString());
            Assert.Contains("Page: 2\n", JsonConvert.DeserializeObject<ProductListResult>("{\"page\":2}").ToString());
        }

        [Fact]
        public void Visualization_WithoutAFinish_HasTheDefaultGloss()
        {
            // With no finish given, glossiness falls back to 0.5.
            Assert.Equal(0.5f, JsonConvert.DeserializeObject<VisualizationModel>("{\"productId\":\"101\"}").Glossiness);
        }

        [Fact]
        public void SimulatedProvider_HandsOutItsPagesInTurn()
        {
            // Seven items with page size 3 give pages 1–3, 4–6 and 7; a fourth request reports
            // "unknown" with no items.
            var Provider = new SimulatedPagedDataProvider<int>(Enumerable.Range(1, 7).ToList(), 3);
            var Answers = new List<string>();
            for (int Page = 0; Page < 4; Page++)
                Provider.FetchNextPage((Error, Items) => Answers.Add(Error + ":" + string.Join(",", Items)), 3);

            Assert.Equal(new[] { ":1,2,3", ":4,5,6", ":7", "unknown:" }, Answers);
            // The indexer gives the item at index 6 and the int default 0 past the end.
            Assert.Equal((7, 0), (Provider[6], Provider[7]));
        }

        [Fact]
        public void PurchaseQuantity_StaysWithinMinimumAndStock()
        {
            // With minimum 3 and stock 10: 0 rises to 3, 5 stays 5 and 12 drops to 10; with stock
            // 2 below the minimum the result is 0.
            var Offer = new WooProduct { MinQuantity = 3, AmountAvailable = 10 };
            Assert.Equal(new[] { 3, 5, 10 }, new[] { 0, 5, 12 }.Select(Offer.ValidatePurchaseQuantity));
            Assert.Equal(0, new WooProduct { MinQuantity = 3, AmountAvailable = 2 }.ValidatePurchaseQuantity(2));
        }

        [Fact]
        public void SearchCriteria_SendOnlyWhatIsSet()
        {
            var Term = new WPFilterTerm { Key = "color", Values = new List<string> { "white", "cream" } };
            var Family = new WPFilterFamily
            {
                Tag = "natural_slabs", HotDealsOnly = true, ProductType = PT.SLAB, OfferType = OC.NEW, MaterialType = MT.NATURAL,
                FilterGroups = new List<WPFilterGroup> { new WPFilterGroup { Label = "Color Shade", Options = new List<WPFilterChoice> { new WPFilterChoice { Label = "Light", Filters = new List<WPFilterTerm> { Term } } } } },
            };
            // Encodes the criteria into a WWWForm and reads back the raw form body as text.
            string Fields(ProductSearchCriteria Criteria)
            {
                var Form = new WWWForm();
                Criteria.AddFormFields(Form);
                return Encoding.UTF8.GetString(Form.data);
            }

            // Family fields come first, then each filter term value as a repeated "color[]" entry
            // (brackets percent-encoded), then the search term with "+" for space and the zip code
            // with distance 0 although no limit was set.
            Assert.Equal("filter_family=natural_slabs&hot_deals_only=true&product_type=slab&offer_type=new&material_type=natural&color%5B%5D=white&color%5B%5D=cream"
                + "&product_or_color_name=white+marble&zip_code=75201&distance=0&order_by=price_asc",
                Fields(new ProductSearchCriteria { FilterSelections = Family, SearchTerm = "white marble", ZipCode = "75201", SortingKey = "price_asc" }));
            // A distance limit without a zip code sends nothing; only the price limit goes out.
            Assert.Equal("max_price=99.5", Fields(new ProductSearchCriteria { DistanceLimit = 25, PriceLimit = 99.5f }));
        }

        [Fact]
        public void SearchCriteria_SendThePriceWithAPoint_WhateverTheCulture()
        {
            var Culture = CultureInfo.CurrentCulture;
            var Comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            Comma.NumberFormat.NumberDecimalSeparator = ",";
            // A comma decimal separator would print 99,5 if the value were formatted with the
            // current culture.
            CultureInfo.CurrentCulture = Comma;
            try
            {
                var Form = new WWWForm();
                new ProductSearchCriteria { PriceLimit = 99.5f }.AddFormFields(Form);
                Assert.Equal("max_price=99.5", Encoding.UTF8.GetString(Form.data));
            }
            finally
            {
                // CurrentCulture stays changed for later code on the thread, so it is restored
                // even if the assertion fails.
                CultureInfo.CurrentCulture = Culture;
            }
        }

        /// <summary>
        /// Each row maps a category and subcategory to the expected family tag, hot-deals flag and
        /// product, offer and material types; Remnants gives no filter set.
        /// </summary>
        [Theory]
        [InlineData("Tiles", "Quartz", "tiles", false, PT.TILE, OC.ALL, MT.ALL)]
        [InlineData("Liquidation", "Natural Stone", "natural_slabs", false, PT.SLAB, OC.LIQUIDATION, MT.NATURAL)]
        [InlineData("Liquidation", "Quartz", "engineered_slabs", false, PT.SLAB, OC.LIQUIDATION, MT.ENGINEERED)]
        [InlineData("Liquidation", "Tiles", "tiles", false, PT.TILE, OC.LIQUIDATION, MT.ALL)]
        [InlineData("Liquidation", "Porcelain", "porcelain_slabs", false, PT.SLAB, OC.LIQUIDATION, MT.PORCELAIN)]
        [InlineData("Slabs", "Natural Stone", "natural_slabs", false, PT.SLAB, OC.NEW, MT.NATURAL)]
        [InlineData("Slabs", "Quartz", "engineered_slabs", false, PT.SLAB, OC.NEW, MT.ENGINEERED)]
        [InlineData("Slabs", "Porcelain", "porcelain_slabs", false, PT.SLAB, OC.NEW, MT.PORCELAIN)]
        [InlineData("Slabs", "Flash Deals", "hot_deal_slabs", true, PT.SLAB, OC.NEW, MT.ALL)]
        [InlineData("Flash Deals", "Natural Stone", "natural_slabs", true, PT.SLAB, OC.ALL, MT.NATURAL)]
        [InlineData("Flash Deals", "Quartz", "engineered_slabs", true, PT.SLAB, OC.ALL, MT.ENGINEERED)]
        [InlineData("Flash Deals", "Porcelain", "porcelain_slabs", true, PT.SLAB, OC.ALL, MT.PORCELAIN)]
        [InlineData("Flash Deals", "none", "all_hot_deals", true, PT.ALL, OC.ALL, MT.ALL)]
        [InlineData("Flash Deals", "Tiles", "tiles", true, PT.TILE, OC.ALL, MT.ALL)]
        [InlineData("Remnants", "none", null, false, PT.SLAB, OC.ALL, MT.ALL)]
        public void DrillDown_GivesTheFilterSetOfEachBranch(string Category, string SubCategory, string Tag, bool HotDeals, PT Type, OC Offer, MT Material)
        {
            var Model = new GameObject("DrillDown").AddComponent<ProductDrillDownModel>();
            // One family per tag, each with no filter groups, so only the branch choice decides
            // the result.
            Model.WPFilterFamilies = new[] { "natural_slabs", "engineered_slabs", "porcelain_slabs", "hot_deal_slabs", "all_hot_deals", "tiles" }
                .Select(Name => new WPFilterFamily { Tag = Name, FilterGroups = new List<WPFilterGroup>() }).ToList();
            Model.SetSelectedCat(Category);
            Model.SetSelectedSubCat(SubCategory);
            var Set = Model.GetFilterSet();

            // Set?.Tag keeps the null case for Remnants comparable to a null expected tag.
            Assert.Equal(Tag, Set?.Tag);
            if (Set != null)
                Assert.Equal((HotDeals, Type, Offer, Material), (Set.HotDealsOnly, Set.ProductType, Set.OfferType, Set.MaterialType));
            // The hot-deals flag appears only on the returned set; the configured families keep it
            // unset.
            Assert.DoesNotContain(Model.WPFilterFamilies, Family => Family.HotDealsOnly);
            Object.DestroyImmediate(Model.gameObject);
        }

        [Fact]
        public void DrillDown_WhoseFamilyIsNotInTheConfiguration_GivesItsTagWithNoFilters()
        {
            var Model = new GameObject("DrillDown").AddComponent<ProductDrillDownModel>();
            // Only "tiles" is configured, yet Slabs / Quartz still yields the engineered_slabs
            // tag, with empty filter groups.
            Model.WPFilterFamilies = new List<WPFilterFamily> { new WPFilterFamily { Tag = "tiles", FilterGroups = new List<WPFilterGroup>() } };
            Model.SetSelectedCat("Slabs");
            Model.SetSelectedSubCat("Quartz");
            var Set = Model.GetFilterSet();

            Assert.Equal(("engineered_slabs", PT.SLAB, OC.NEW, MT.ENGINEERED), (Set.Tag, Set.ProductType, Set.OfferType, Set.MaterialType));
            Assert.Empty(Set.FilterGroups);
            Object.DestroyImmediate(Model.gameObject);
        }

        [Fact]
        public void CartAndFavourites_AreKeptInTheirFiles()
        {
            WooProduct Offer(string Id, float Price) => new WooProduct { Id = Id, PriceInfo = new PriceInfo { PricePerUnit = Price } };
            var (Slab, Tile) = (Offer("a", 2.5f), Offer("b", 4f));
            var Cart = new FakeShoppingCart();
            // Adding the same product again replaces its amount with 3 instead of adding, and
            // keeps its first position.
            Cart.AddOrUpdateEntry(Slab, 2);
            Cart.AddOrUpdateEntry(Tile, 1);
            Cart.AddOrUpdateEntry(Slab, 3);
            var Kept = new FakeShoppingCart();
            // A new cart reads the saved file, so each add has already been written.
            Kept.LoadFromCache();
            Assert.Equal(new[] { ("a", 3), ("b", 1) }, Kept.Entries.Select(Entry => (Entry.Product.Id, Entry.Amount.Value)));
            // 3 × 2.5 + 1 × 4 = 11.5.
            Assert.Equal(11.5f, Kept.TotalCost());
            // Emptying also clears the saved state, since the next cart loads with no entries.
            Kept.EmptyCart();
            Cart = new FakeShoppingCart();
            Cart.LoadFromCache();
            Assert.Empty(Cart.Entries);
            Cart.AddOrUpdateEntry(Tile, 2);
            var Shown = new FakeShoppingCart();
            // Entries is taken before loading, and still shows the loaded entry, so loading fills
            // the existing list instead of replacing it.
            var Entries = Shown.Entries;
            Shown.LoadFromCache();
            Assert.Equal(new[] { ("b", 2) }, Entries.Select(Entry => (Entry.Product.Id, Entry.Amount.Value)));
            Shown.EmptyCart();

            var Favorites = new FakeFavorites();
            Favorites.AddFavorite(Slab);
            // A second product with id "a" at another price does not add another favourite.
            Favorites.AddFavorite(Offer("a", 1f));
            Favorites.AddFavorite(Tile);
            // Removal is saved too: only "a" survives in a freshly loaded list.
            Favorites.RemoveFavorite(Tile);
            var KeptFavorites = new FakeFavorites();
            KeptFavorites.LoadFromCache();
            Assert.Equal(new[] { "a" }, KeptFavorites.Favorites.Select(Favorite => Favorite.Product.Id));
            Assert.True(KeptFavorites.IsFavorited(Slab));
        }
    }
}
