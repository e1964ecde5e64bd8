using System;
using Pelnoria;
using Pelnoria.ComponentModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public static partial class AppScene
{
    /// <summary>
    /// Builds the catalogue's view templates and hands them to AppMaster and MainView. The
    /// add-to-cart view and the related item are built once and shared: the product detail view and
    /// every favorites row hold the same template.
    /// </summary>
    static partial void BuildCatalogue(AppMaster AppMaster, MainView MainView)
    {
        // The search view's colour for a selected item.
        var Orange = new Color(0.93f, 0.45f, 0.13f);
        // Lookups search everything under the widget's driver object by name, not only its direct
        // children.
        Transform Find(Widget Widget, string Name) => Widget.Driver.transform.FindInDescendants(Name);
        void Fill(Widget Widget) => Widget.Driver.transform.AsRectTransform().Maximize();
        void Label(Widget Widget, string Name, string Text) => Find(Widget, Name).GetComponent<TMP_Text>().text = Text;
        void Hide(Widget Widget, params string[] Names)
        {
            foreach (var Name in Names)
                Find(Widget, Name).gameObject.SetActive(false);
        }
        // The main view fills the screen and its tabs fill it: the product grid shows as many rows as fit.
        Fill(MainView);
        Find(MainView, "MainArea").AsRectTransform().Maximize();

        // A prefab the views instantiate: an asset, outside the scene.
        GameObject Asset(string Name, params Type[] Components)
        {
            var Prefab = Child(null, Name, Components);
            Resources.Register(Name, Prefab);
            return Prefab;
        }

        // The target field is named by a string, so the compiler does not check it against
        // AppMaster.
        Set(AppMaster, "_ProductSubCategoriesViewTemplate", View<ProductSubCategoriesView>("ProductSubCategoriesView", null, (Action<ProductSubCategoriesView>)(View =>
        {
            // The button template sits in the layout its copies join; it holds a caption and a picture.
            Fill(View);
            var Button = Find(View, "SubCategoryButtonTemplate");
            // Marked as the template before it moves into the layout its copies will join.
            Button.GetComponent<WidgetDriver>().Widget.IsTemplate = true;
            Child(Button, "Label", typeof(TextMeshProUGUI));
            Child(Child(Button, "Panel").transform, "Image", typeof(Image));
            // false keeps the button's local position and size instead of its world position.
            Button.SetParent(Child(View.Driver.transform, "SubCategories").transform, false);
        })).Driver);

        Set(AppMaster, "_SearchViewTemplate", Template<SearchView>("SearchView", View =>
        {
            // Across the top of the screen: collapsed to its top panel, expanded downwards.
            Fill(View);
            // A pivot on the top edge keeps the top still when the height changes, so the view
            // grows and shrinks downwards.
            View.Driver.transform.AsRectTransform().pivot = new Vector2(0.5f, 1);
            View.SelectedItemColor = Orange;
            View.UnselectedItemColor = new Color(0.6f, 0.6f, 0.6f);
            View.RegularItemColor = Color.black;
            Nest(View, "Content", "TopPanel", "SearchTab", "SortTab", "ApplyButton", "ApplyButton_Small", "CollapseButton");
            Nest(View, "TopPanel", "BackButton", "SearchButton", "SortButton");
            Nest(View, "SearchTab", "SearchTextBox", "ZipTextBox", "DistanceLimitSlider", "DistanceLimitLabel", "PriceLimitSlider",
                "PriceLimitLabel", "AdvancedButton", "ColorsScrollRectContent", "FiltersScrollRectContent");
            Nest(View, "AdvancedButton", "AdvancedButtonIcon");
            Nest(View, "ColorsScrollRectContent", "ColorToggleTemplate");
            Nest(View, "ColorToggleTemplate", "ColorToggleTemplateBackground");
            Nest(View, "FiltersScrollRectContent", "FilterTemplate");
            Nest(View, "SortTab", "SortingOptionTemplate");
            // Only the top panel and the search tab show at first; the sort tab and these buttons
            // start hidden.
            Hide(View, "SortTab", "ApplyButton", "ApplyButton_Small", "CollapseButton");
            Find(View, "TopPanel").AsRectTransform().sizeDelta = new Vector2(1080, 160);
            var Price = Find(View, "PriceLimitSlider").GetComponent<Slider>();
            Price.wholeNumbers = true;
            // Whole steps up to 5000; the minimum is left as the slider already has it.
            Price.maxValue = 5000;
            Find(View, "DistanceLimitSlider").GetComponent<Slider>().wholeNumbers = true;

            // One row per sorting option, one toggle of the sort tab's group each.
            var SortingOption = Find(View, "SortingOptionTemplate").gameObject.AddComponent<Toggle>();
            // The group sits on the sort tab, outside the template, so an instantiated copy of the
            // template keeps referring to this same group and only one sorting option is on at a
            // time.
            SortingOption.group = Find(View, "SortTab").gameObject.AddComponent<ToggleGroup>();
            Child(SortingOption.transform, "Label", typeof(TextMeshProUGUI));

            // A filter group: its name on a button that opens its values, one toggle per value.
            var Filter = Find(View, "FilterTemplate");
            var Opener = Child(Filter, "Button", typeof(UnityEngine.UI.Button));
            // The caption already on the template moves onto the new button; false keeps its local
            // layout.
            Find(View, "FilterTemplateButtonText").SetParent(Opener.transform, false);
            var Value = Child(Child(Filter, "Values").transform, "FilterValueToggleTemplate", typeof(Toggle));
            Child(Value.transform, "Label", typeof(TextMeshProUGUI));
            Child(Value.transform, "Background", typeof(Image), typeof(Outline));
        }).Driver);

        Set(AppMaster, "_ProductListTemplate", Template<ProductList>("ProductList", List =>
        {
            Fill(List);
            List.CloseButton = false;
            var ScrollRect = Find(List, "ScrollRect").GetComponent<ScrollRect>();
            ScrollRect.transform.AsRectTransform().Maximize();
            ScrollRect.horizontal = false;
            // The Mask clips cells that scroll past the viewport.
            ScrollRect.viewport = Child(ScrollRect.transform, "Viewport", typeof(Mask)).transform.AsRectTransform();
            ScrollRect.viewport.Maximize();
            ScrollRect.content = Child(ScrollRect.viewport, "Grid").transform.AsRectTransform();
            // The grid's prototype cell: a button over the product's picture and labels.
            var Cell = Child(ScrollRect.content, "ProductCell").transform.AsRectTransform();
            // Two cells per row (numCellsPerGroup below): 2 × 540 = 1080 wide, the same 1080 width
            // given to the search view's top panel.
            Cell.sizeDelta = new Vector2(540, 720);
            var Views = Child(Cell, "Views", typeof(UnityEngine.UI.Button)).transform;
            Views.AsRectTransform().Maximize();
            Child(Views, "Image", typeof(RawImage));
            foreach (var Name in new[] { "NameLabel", "BrandLabel", "PriceLabel", "ListPriceLabel", "SizeLabel", "FinishLabel" })
                Child(Views, Name, typeof(TextMeshProUGUI));
            Child(Child(Views, "OfferFrame").transform, "ExpirationDateLabel", typeof(TextMeshProUGUI));
            Child(Views, "LoadingIcon", typeof(Image));
            // The adapter takes the cell built above as its prototype through its private
            // "_Params" field.
            Set(Find(List, "ScrollRect").GetComponent<ProductsScrollRectAdapter>(), "_Params", new GridParams { cellPrefab = Cell, numCellsPerGroup = 2 });
        }).Driver);

        var AddToCart = Template<AddToCartView>("AddToCartView", View =>
        {
            Fill(View);
            Find(View, "CartPopupQuantityInputField").gameObject.AddComponent<ProductQuantityFilter>();
            Nest(View, "CartPopupAddToCartButton", "AddToCartButtonText");
            Label(View, "QuantityInputFieldLabel", "QUANTITY");
            Label(View, "AddToCartButtonText", "Add to Cart");
        });

        var RelatedItem = Template<ProductOfferItem>("RelatedProductItem", Item => Nest(Item, "OfferFrame", "OfferExpirationDateLabel"));

        Set(AppMaster, "_ProductDetailViewTemplate", View<ProductDetailView>("ProductDetailView", null, "AddToCartButtonNotification", (Action<ProductDetailView>)(View =>
        {
            Fill(View);
            Nest(View, "AddToCartButton", "AddToCartButtonNotification");
            Nest(View, "AddToCartButtonNotification", "AddToCartButtonNotificationText");
            Nest(View, "ProductImagesContainer", "ImagesScrollRect", "PageToggleGroup");
            // The image pager spans the view's width, one square page per picture.
            var Container = Find(View, "ProductImagesContainer").AsRectTransform();
            (Container.anchorMin, Container.anchorMax, Container.pivot, Container.sizeDelta) = (Vector2.up, Vector2.one, new Vector2(0.5f, 1), new Vector2(0, 1080));
            var Images = Find(View, "ImagesScrollRect").gameObject;
            Images.transform.AsRectTransform().Maximize();
            var ScrollRect = Images.GetComponent<ScrollRectEx>();
            // Pages scroll sideways only.
            ScrollRect.vertical = false;
            ScrollRect.viewport = Child(Images.transform, "Viewport").transform.AsRectTransform();
            ScrollRect.viewport.Maximize();
            ScrollRect.content = Child(ScrollRect.viewport, "Images").transform.AsRectTransform();
            View.AddToCartViewTemplate = AddToCart.Driver;
            View.RelatedProductItemTemplate = RelatedItem;
            View.DetailImagePrefab = Asset("DetailImage", typeof(RawImage), typeof(AspectRatioFitter));
            View.LoadingIconPrefab = Asset("LoadingIcon", typeof(Image));
            View.PageTogglePrefab = Asset("PageToggle", typeof(Toggle));
            AddVisualizer(View);
        })).Driver);

        var FavoriteItem = Template<FavoriteListItem>("FavoriteListItem", Item =>
        {
            Nest(Item, "NonMenuItems", "Thumbnail", "ProductNameText", "PriceText", "SizeText", "BrandText", "FinishLabel",
                "OfferFrame", "FavoritedTimeText", "ItemSelectButton", "MenuButton");
            Nest(Item, "OfferFrame", "OfferExpirationDateLabel");
            Nest(Item, "PopupMenu", "AddToCartButton", "RemoveFavoriteButton", "DismissPopupMenuButton");
            Hide(Item, "PopupMenu");
            Item.AddToCartViewTemplate = AddToCart.Driver;
        });
        MainView.FavoriteListTemplate = Template<FavoriteList>("FavoriteList", View =>
        {
            Fill(View);
            View.Title = "Favorites";
            View.CloseButton = false;
            View.FavoriteListItemTemplate = FavoriteItem;
            Find(View, "NoDataLabel").gameObject.AddComponent<TextMeshProUGUI>().text = "You have no favorites yet";
        }).Driver;

        // Fill is the whole setup: the share view only needs to cover the screen.
        Set(AppMaster, "_ShareViewTemplate", View<ShareView>("ShareView", "Share", (Action<ShareView>)Fill).Driver);
    }
}
