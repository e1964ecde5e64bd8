using System.Collections.Generic;
using System.IO;
using System.Linq;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App.Tests.AppRun;

namespace App.Tests
{
    /// <summary>
    /// The catalogue through the app's scene and the server stand-in: sub-categories, the product
    /// list and its search, product detail, add to cart, favourites and sharing.
    /// </summary>
    [Collection("Server")]
    public class CatalogueTests
    {
        /// <summary>
        /// The tint the selected tab's button image is expected to carry.
        /// </summary>
        private static readonly Color Selected = new Color(0.93f, 0.45f, 0.13f);

        /// <summary>
        /// Runs before each test. Deleting both saved files keeps favourites and cart entries of an
        /// earlier test out of this one; the favourites test later restarts without deleting them,
        /// to show that they persist.
        /// </summary>
        public CatalogueTests(ServerFixture Fixture)
        {
            AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            foreach (var Kept in new[] { "FavoriteList.json", "ShoppingCart.json" })
                File.Delete(Path.Combine(Application.persistentDataPath, Kept));
            Start();
            // Waits until the filter families and price tiers have come from the server, and only
            // then enters as a guest.
            Run.Until(() => DataLayer.Instance.DrillDownModel.WPFilterFamilies.Count > 0 && WooClient.PriceTiers != null);
            Tap("GuestButton");
        }

        /// <summary>
        /// The asserts read this cart, and one test also fills it directly, without the popup.
        /// </summary>
        private static FakeShoppingCart Cart => DataLayer.Instance.Cart;

        /// <summary>Opens the product list of a category's sub-category (1-based, as listed).</summary>
        private static void Browse(string CategoryButton, int SubCategory)
        {
            // The category tap only opens the sub-category view; the sub-category tap then waits
            // for Loaded, so the list already has its server answer.
            Tap(CategoryButton);
            Tap($"SubCategoryButtonTemplate(Clone)#{SubCategory}", Loaded);
        }

        /// <summary>The list has its answer: no "Refreshing..." any more.</summary>
        private static bool Loaded() => Shown("ScrollRect") && !(Shown("NoDataLabel") && Host.Text("NoDataLabel") == "Refreshing...");

        /// <summary>The names of the products the grid shows, row by row.</summary>
        private static List<string> Names() =>
            Enumerable.Range(1, Count("ProductCell(Clone)")).Select(N => Host.Find($"ProductCell(Clone)#{N}").transform)
                .OrderBy(Cell => -((RectTransform)Cell.parent).anchoredPosition.y).ThenBy(Cell => Cell.GetSiblingIndex())
                .Select(Cell => Cell.Find("Views/NameLabel").GetComponent<TMPro.TMP_Text>().text).ToList();

        private static int Count(string Name)
        {
            // Counts matches from #1 upward and stops at the first gap, so it gives 0 when none is
            // shown; Shown turns a failed lookup into false.
            int N = 0;
            while (Shown($"{Name}#{N + 1}"))
                N++;
            return N;
        }

        private static void Apply()
        {
            // The search tab's small apply button; the wait lasts until the list no longer says
            // Refreshing...
            Tap("ApplyButton_Small", Loaded);
        }

        /// <summary>Opens the product detail of a product the grid shows.</summary>
        private static void Open(string Product)
        {
            // Walks the grid's name labels from #1 until one matches, so the product must be among
            // the cells shown. The same index then picks that cell's Views to tap, and the wait
            // ends once the detail view's related products appear.
            int N = 1;
            while (Host.Text($"ProductCell(Clone)/Views/NameLabel#{N}") != Product)
                N++;
            Tap($"ProductCell(Clone)/Views#{N}", () => Shown("RelatedProductItem(Clone)"));
        }

        [Fact]
        public void BrowseCategoriesToTheirProductListsAndBackToTheHomeRoot()
        {
            Browse("FullSlabsButton", 1);
            Assert.Equal("Slabs", Host.Text("SubCategoryNameLabel"));
            Assert.Equal("Natural Stone", Host.Text("SubCategoryButtonTemplate(Clone)/Label"));
            Assert.Equal("BRAND", Host.Text("FilterTemplate(Clone)/Button/FilterTemplateButtonText#5"));
            Assert.Equal(6, Names().Count);
            Assert.DoesNotContain("Carrara White Marble", Names());

            // Home closes both the sub-category view and its product list.
            Tap("HomeButton");
            Assert.False(Shown("ProductSubCategoriesView(Clone)"));
            Assert.False(Shown("ProductList(Clone)"));
            Browse("HotDealsButton", 3);
            Assert.Equal(new[] { "Basalt Black Porcelain" }, Names());
            Tap("ProductList(Clone)/Frame/CloseButton");
            Tap("ProductSubCategoriesView(Clone)/Frame/CloseButton");

            Tap("LiquidationButton");
            // The fourth Liquidation sub-category opens a Coming Soon view instead of a list, so
            // this tap has no Loaded wait.
            Tap("SubCategoryButtonTemplate(Clone)#4");
            Assert.True(Shown("ComingSoonView(Clone)"));
            Assert.False(Shown("ProductList(Clone)"));
        }

        [Fact]
        public void OffersTabListsTheFlashDeals()
        {
            Tap("OffersButton", Loaded);
            Assert.Equal(Selected, Get<Image>("OffersButtonImage").color);
            var Count = Names().Count;
            Assert.Equal(6, Count);
            // Cell images arrive after the names; waiting for every loading icon to go makes sure
            // each cell's texture is set before the loop checks it.
            Run.Until(() => !Shown("LoadingIcon"));
            for (int N = 1; N <= Count; N++)
            {
                Assert.EndsWith("left", Host.Text($"ProductCell(Clone)/Views/OfferFrame/ExpirationDateLabel#{N}"));
                Assert.NotNull(Get<RawImage>($"ProductCell(Clone)/Views/Image#{N}").texture);
            }
            // The Offers list is a tab's root, so it shows neither a close button nor a back
            // button.
            Assert.False(Shown("ProductList(Clone)/Frame/CloseButton"));
            Assert.False(Shown("BackButton"));
        }

        [Fact]
        public void ProductListSaysWhyNothingIsFoundAndScrollsBackToTheTop()
        {
            Tap("OffersButton", Loaded);
            var First = Names()[0];
            // A verticalNormalizedPosition of 0 scrolls the list to its bottom. The cells then
            // show other products, so the first name drops out of Names, which reads only the
            // cells that exist.
            Host.Set("ScrollRect", 0f, "verticalNormalizedPosition");
            Settle();
            Assert.DoesNotContain(First, Names());
            // The search view is hidden while the list is scrolled down; scroll-to-top brings back
            // both the first product and the search view.
            Assert.False(Shown("SearchView(Clone)"));
            Tap("ScrollToTopButton");
            Settle();
            Assert.Equal(First, Names()[0]);
            Assert.True(Shown("SearchView(Clone)"));

            Tap("SearchButton");
            Host.Type("SearchTextBox", "no such stone");
            Apply();
            // With no match, the label first suggests a wider distance. Slider value 4 shows None,
            // and after that the label says Unavailable.
            Assert.Equal("Try increasing the distance", Host.Text("NoDataLabel"));
            Host.Set("DistanceLimitSlider", 4f, "value");
            Assert.Equal("None", Host.Text("DistanceLimitLabel"));
            Apply();
            Assert.Equal("Unavailable", Host.Text("NoDataLabel"));
            Assert.Empty(Names());
        }

        [Fact]
        public void TheListLoadsAPageAheadOfTheRowsShownAndTheNextWhenScrolledNearTheEnd()
        {
            Browse("FullSlabsButton", 1);
            // Counts the products loaded so far, whether or not a cell shows them; inside this
            // test it shadows the static Loaded.
            int Loaded() => Get<ProductsScrollRectAdapter>("ScrollRect").Data.LazyListLoader.Count;
            // The first load fills 40 products, and settling more frames loads no more.
            Run.Until(() => Loaded() == 40);
            Settle();
            Assert.Equal(40, Loaded());

            // Scrolling to the end loads 5 more, giving 45; the second scroll reaches the new end,
            // so the last loaded product is on screen.
            Host.Set("ScrollRect", 0f, "verticalNormalizedPosition");
            Run.Until(() => Loaded() == 45);
            Host.Set("ScrollRect", 0f, "verticalNormalizedPosition");
            Settle();
            Assert.Equal("Mesa Travertine", Names().Last());
        }

        [Fact]
        public void ACellScrolledOntoAnotherProductLetsGoOfTheThumbnailItShowed()
        {
            Browse("FullSlabsButton", 1);
            Run.Until(() => !Shown("LoadingIcon"));
            var First = Get<ProductsScrollRectAdapter>("ScrollRect").Data.LazyListLoader[0].Product;
            Assert.NotNull(First.ThumbnailTexture);
            // Scrolling to the bottom reuses the first product's cell for another product, and the
            // cell lets go of its texture, leaving ThumbnailTexture null.
            Host.Set("ScrollRect", 0f, "verticalNormalizedPosition");
            Settle();
            Assert.Null(First.ThumbnailTexture);
        }

        [Fact]
        public void SearchTermPostcodeDistancePriceColoursFiltersAndSortingChangeTheListAndBackCancels()
        {
            Browse("FullSlabsButton", 1);
            Assert.False(Shown("SortTab"));
            Host.Type("SearchTextBox", "granite");
            Apply();
            Assert.Equal(new[] { "Absolute Black Granite", "Kashmir White Granite" }, Names());

            // An empty search term clears the earlier one; slider value 0 shows a distance of 25
            // miles around the typed postcode.
            Host.Type("SearchTextBox", "");
            Host.Type("ZipTextBox", "75201");
            Host.Set("DistanceLimitSlider", 0f, "value");
            Assert.Equal("25 miles", Host.Text("DistanceLimitLabel"));
            Apply();
            Assert.Equal(new[] { "Kashmir White Granite", "Calacatta Gold Marble", "Taj Mahal Quartzite" }, Names());
            // Price slider value 16 shows a limit of $800, which leaves one of the three products.
            Host.Set("PriceLimitSlider", 16f, "value");
            Assert.Equal("$800", Host.Text("PriceLimitLabel"));
            Apply();
            Assert.Equal(new[] { "Kashmir White Granite" }, Names());

            // Price and postcode are reset before a colour is tried; the first colour toggle alone
            // gives two products.
            Host.Set("PriceLimitSlider", 0f, "value");
            Host.Type("ZipTextBox", "");
            Host.Set("ColorToggleTemplate(Clone)#1", true, "isOn");
            Apply();
            Assert.Equal(new[] { "Kashmir White Granite", "Calacatta Gold Marble" }, Names());
            // Unticks the colour, then opens the second filter and ticks its second value, MARBLE.
            Host.Set("ColorToggleTemplate(Clone)#1", false, "isOn");
            Tap("FilterTemplate(Clone)/Button#2");
            Assert.Equal("MARBLE", Host.Text("FilterValueToggleTemplate(Clone)/Label#2"));
            Host.Set("FilterValueToggleTemplate(Clone)#2", true, "isOn");
            Apply();
            Assert.Equal(new[] { "Calacatta Gold Marble", "Fantasy Brown Marble" }, Names());

            Tap("SortButton");
            Assert.False(Shown("SearchTab"));
            // Ticking the third sort option unticks the first, and the full apply button reverses
            // the order of the two marble products.
            Host.Set("SortingOptionTemplate(Clone)#3", true, "isOn");
            Assert.False(Get<Toggle>("SortingOptionTemplate(Clone)#1").isOn);
            Tap("ApplyButton", Loaded);
            Assert.Equal(new[] { "Fantasy Brown Marble", "Calacatta Gold Marble" }, Names());

            // Back closes the search view without changing the list; the two products are still
            // there after leaving for Favorites and coming back Home.
            Tap("BackButton");
            Assert.False(Shown("SearchView(Clone)"));
            Assert.Equal(2, Names().Count);
            Tap("FavoritesButton");
            Tap("HomeButton");
            Assert.Equal(2, Names().Count);
        }

        [Fact]
        public void ProductDetailShowsTheOfferOpensRelatedProductsFavouritesSharesCallsAndCountsTheCart()
        {
            var Opened = new List<string>();
            Browse("FullSlabsButton", 1);
            Host.Type("SearchTextBox", "soapstone");
            Apply();
            Open("Barroca Soapstone");
            Assert.Equal(
                new[] { "Barroca Soapstone", "Nordic Stoneworks", "<b>$1,650.00</b>", "Honed", "3cm", "Min Order 1", "Qty 3" },
                new[] { "NameLabel", "BrandLabel", "PriceLabel", "FinishLabel", "ThicknessLabel", "MinOrderLabel", "QuantityLabel" }.Select(L => Host.Text("ProductDetailView(Clone)/" + L)));
            Assert.Equal("Soft gray-black soapstone, heat proof & easy to repair.", Host.Text("DescriptionLabel"));
            Assert.Equal("Barroca Soapstone", Host.Text("ProductDetailView(Clone)/Frame/TitleLabel"));
            // The badge on the add button is hidden while the cart is empty.
            Assert.False(Shown("AddToCartButtonNotification"));
            // There are two detail images. Scrolling the image strip fully right turns the second
            // page toggle on and the first off.
            Run.Until(() => !Shown("DetailImage(Clone)/LoadingIcon(Clone)"));
            Assert.Equal(2, Count("DetailImage(Clone)"));
            Assert.NotNull(Get<RawImage>("DetailImage(Clone)#2").texture);
            Host.Set("ImagesScrollRect", 1f, "horizontalNormalizedPosition");
            Settle();
            Assert.Equal(new[] { false, true }, new[] { 1, 2 }.Select(N => Get<Toggle>($"PageToggle(Clone)#{N}").isOn));

            // Ticking the favourite toggle favourites product 108 at once, and unticking it
            // removes that favourite again.
            Host.Set("FavoriteToggle", true, "isOn");
            Assert.True(DataLayer.Instance.Favorites.IsFavorited(new WooProduct { Id = "108" }));
            Host.Set("FavoriteToggle", false, "isOn");
            Assert.Empty(DataLayer.Instance.Favorites.Favorites);

            // The handler is removed right after the tap, so only the call button's URL is
            // collected.
            Application.URLOpened += Opened.Add;
            Tap("CallButton");
            Application.URLOpened -= Opened.Add;
            Assert.Equal(new[] { "tel:+1 (214) 555-0142" }, Opened);
            // Sharing writes a log line that names the product and attaches the file 108-1.png as
            // image/png.
            Tap("ProductDetailView(Clone)/ShareButton");
            Assert.Contains(ServerFixture.Log, L => L.StartsWith("[NativeShare]") && L.Contains("It's called 'Barroca Soapstone'") && L.Contains("108-1.png") && L.Contains("type=\"image/png\""));

            // Each related item opens a second detail view on top, seen as NameLabel#2. The wait
            // also needs more related items than before, which the new view's list adds. Closing
            // #2 takes away only that view.
            foreach (var Container in new[] { "RelatedProductContainer", "MoreProductsFromSellerContainer" })
            {
                var Name = Host.Text(Container + "/RelatedProductItem(Clone)/ProductNameText");
                int Related = Count("RelatedProductItem(Clone)");
                Tap(Container + "/RelatedProductItem(Clone)/ItemSelectButton", () => Shown("ProductDetailView(Clone)/NameLabel#2") && Count("RelatedProductItem(Clone)") > Related);
                Assert.Equal(Name, Host.Text("ProductDetailView(Clone)/NameLabel#2"));
                Tap("ProductDetailView(Clone)/Frame/CloseButton#2");
                Assert.False(Shown("ProductDetailView(Clone)#2"));
            }

            // Two entries with quantities 2 and 1 make both badges show 2, so the badges count
            // entries, not the 3 units.
            Cart.AddOrUpdateEntry(new WooProduct { Id = "101" }, 2);
            Cart.AddOrUpdateEntry(new WooProduct { Id = "102" }, 1);
            Assert.Equal("2", Host.Text("AddToCartButtonNotificationText"));
            Assert.Equal("2", Host.Text("ShoppingCartButtonNotificationText"));
        }

        [Fact]
        public void AddToCartKeepsTheQuantityBetweenTheMinimumAndWhatThereIsAddsUpdatesAndGoesToTheCart()
        {
            Browse("LiquidationButton", 2);
            Open("Atlas Pure White Quartz");
            // The popup starts at the minimum quantity, 3. $2,280.00 for 3 units makes $760 a
            // unit, so 5 units later gives $3,800.00.
            Tap("ProductDetailView(Clone)/AddToCartButton");
            Assert.Equal(("3", "QUANTITY (MINIMUM 3)", "$2,280.00", "Add to Cart"),
                (Host.Text("CartPopupQuantityInputField"), Host.Text("QuantityInputFieldLabel"), Host.Text("CartPopupSubtotalText"), Host.Text("AddToCartButtonText")));

            // Typing ends with the field's filter: less than the minimum shows the minimum.
            Host.Type("CartPopupQuantityInputField", "2");
            Assert.Equal(("3", "$2,280.00"), (Host.Text("CartPopupQuantityInputField"), Host.Text("CartPopupSubtotalText")));
            // An empty field lets taps pass through the button.
            Host.Type("CartPopupQuantityInputField", "");
            Assert.Throws<System.InvalidOperationException>(() => Host.Tap("CartPopupAddToCartButton"));
            Assert.Empty(Cart.Entries);
            Assert.Equal("Add to Cart", Host.Text("AddToCartButtonText"));

            Host.Type("CartPopupQuantityInputField", "5");
            Assert.Equal("$3,800.00", Host.Text("CartPopupSubtotalText"));
            Tap("CartPopupAddToCartButton");
            // One entry, product 203 with quantity 5; the badge shows 1 and the popup's button
            // turns to Go to Cart.
            Assert.Equal(("203", 5), (Cart.Entries.Single().Product.Id, Cart.Entries.Single().Amount.Value));
            Assert.Equal("1", Host.Text("AddToCartButtonNotificationText"));
            Assert.Equal("Go to Cart", Host.Text("AddToCartButtonText"));

            Tap("AddToCartView(Clone)/Frame/CloseButton");
            // The buy button reopens the popup for the product already in the cart, showing its
            // quantity and Update on the button.
            Tap("ProductDetailView(Clone)/BuyButton");
            Assert.Equal(("5", "Update"), (Host.Text("CartPopupQuantityInputField"), Host.Text("AddToCartButtonText")));
            // More than there is becomes what there is.
            Host.Type("CartPopupQuantityInputField", "50");
            Tap("CartPopupAddToCartButton");
            Assert.Equal(18, Cart.Entries.Single().Amount);
            // With the quantity unchanged, the next tap goes to the cart: the Shopping Cart tab is
            // selected and the popup is gone.
            Tap("CartPopupAddToCartButton");
            Assert.Equal(MainView.Tab.ShoppingCart, MainView.CurrentTab);
            Assert.True(Shown("ShoppingCart(Clone)"));
            Assert.Equal(Selected, Get<Image>("ShoppingCartButtonImage").color);
            Assert.False(Shown("AddToCartView(Clone)"));
        }

        [Fact]
        public void FavouritesAreKeptAcrossRestartsAndOpenRemoveAndGoToTheCart()
        {
            Browse("FullSlabsButton", 1);
            foreach (var Product in new[] { "Calacatta Gold Marble", "Kashmir White Granite" })
            {
                Open(Product);
                Host.Set("FavoriteToggle", true, "isOn");
                Tap("ProductDetailView(Clone)/Frame/CloseButton");
            }
            // Restarts without deleting the saved files, so the two favourites must come back from
            // storage.
            Start();
            Tap("GuestButton");
            Tap("FavoritesButton");
            Assert.Equal("Favorites", Host.Text("FavoriteList(Clone)/Frame/TitleLabel"));
            Assert.False(Shown("FavoriteList(Clone)/NoDataLabel"));
            Assert.Equal(new[] { "Calacatta Gold Marble", "Kashmir White Granite" }, new[] { 1, 2 }.Select(N => Host.Text($"FavoriteListItem(Clone)/NonMenuItems/ProductNameText#{N}")));
            Assert.StartsWith("Favorited: ", Host.Text("FavoritedTimeText"));

            // The second item opens Kashmir White Granite's detail with its favourite toggle
            // already on.
            Tap("ItemSelectButton#2", () => Shown("RelatedProductItem(Clone)"));
            Assert.Equal("Kashmir White Granite", Host.Text("ProductDetailView(Clone)/NameLabel"));
            Assert.True(Get<Toggle>("FavoriteToggle").isOn);
            Tap("ProductDetailView(Clone)/Frame/CloseButton");

            // The first item's menu adds Calacatta Gold Marble, product 101, to the cart at
            // quantity 1.
            Tap("MenuButton#1");
            Tap("FavoriteListItem(Clone)/PopupMenu/AddToCartButton");
            Tap("CartPopupAddToCartButton");
            Assert.Equal(("101", 1), (Cart.Entries.Single().Product.Id, Cart.Entries.Single().Amount.Value));
            Tap("AddToCartView(Clone)/Frame/CloseButton");

            // Removing the first favourite leaves only Kashmir White Granite, product 106, both on
            // screen and in DataLayer.
            Tap("MenuButton#1");
            Tap("RemoveFavoriteButton");
            Assert.Equal("Kashmir White Granite", Host.Text("FavoriteListItem(Clone)/NonMenuItems/ProductNameText"));
            Assert.Equal(1, Count("FavoriteListItem(Clone)"));
            Assert.Equal("106", DataLayer.Instance.Favorites.Favorites.Single().Product.Id);
        }

        [Fact]
        public void TheHeadersShareButtonSharesTheAppRightAfterALogIn()
        {
            // Logs in directly, then waits until the callback has given a non-null value, whatever
            // that value is.
            string Error = null;
            WooClient.Instance.Login("demo", "demo1234", E => Error = E);
            Run.Until(() => Error != null);
            // Deleting the share image first means the later File.Exists check proves that the
            // invite wrote it anew.
            File.Delete(Path.Combine(Application.persistentDataPath, "Image_to_share.png"));
            Tap("HomeView(Clone)/Frame/ShareButton");
            Assert.Equal("Share", Host.Text("ShareView(Clone)/Frame/TitleLabel"));
            // The done button appears only after the invite has been tapped.
            Assert.False(Shown("DoneButton"));
            Tap("InviteButton");
            Assert.Contains(ServerFixture.Log, L => L.StartsWith("[NativeShare] subject=\"RaltaRo\"") && L.Contains("Image_to_share.png"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Image_to_share.png")));
            Tap("DoneButton");
            Assert.False(Shown("ShareView(Clone)"));
        }
    }
}
