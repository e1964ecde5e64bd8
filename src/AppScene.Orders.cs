using System;
using Pelnoria;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Widget = Pelnoria.ComponentModel.Widget;

public static partial class AppScene
{
    /// <summary>
    /// The cart tab with its row and summary, the order history tab with its rows, the order
    /// details with their item and shipping lines, and bid my project with its confirmation.
    /// </summary>
    static partial void BuildOrders(AppMaster AppMaster, MainView MainView)
    {
        // Makes a named child carrying a T and returns that component.
        T Add<T>(Transform Parent, string Name) where T : Component => Child(Parent, Name, typeof(T)).GetComponent<T>();
        // A listener wired in the inspector.
        void Wire(UnityEngine.UI.Button Button, UnityEngine.Object Target, string Method) => Button.onClick.AddPersistentListener(Target, Method);
        // The text the designer typed on the named object.
        void Label(Widget View, string Name, string Text)
        {
            var Object = View.Driver.transform.FindInDescendants(Name).gameObject;
            (Object.GetComponent<TextMeshProUGUI>() ?? Object.AddComponent<TextMeshProUGUI>()).text = Text;
        }
        void Options(Widget View, string Name, params string[] Texts)
        {
            // Texts go after the options the dropdown already has; calling this twice for one
            // dropdown lists them twice.
            foreach (var Text in Texts)
                View.Driver.transform.FindInDescendants(Name).GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(Text));
        }

        // The cart's row, an inactive object that the cart copies: the product's fields, the
        // quantity field and the menu button, with the pop-up menu beside them.
        var Row = Child(UIRoot, "ShoppingCartItem");
        Row.SetActive(false);
        var Item = Row.AddComponent<ShoppingCartItem>();
        // The same transform is both the item's NonMenuItems and the parent of the fields below.
        var Fields = Item.NonMenuItems = Child(Row.transform, "NonMenuItems").transform.AsRectTransform();
        Item.Thumbnail = Add<RawImage>(Fields, "Thumbnail");
        Item.ProductNameText = Add<TextMeshProUGUI>(Fields, "ProductNameText");
        Item.BrandText = Add<TextMeshProUGUI>(Fields, "BrandText");
        Item.SizeText = Add<TextMeshProUGUI>(Fields, "SizeText");
        Item.PriceText = Add<TextMeshProUGUI>(Fields, "PriceText");
        Item.EditQuantityInputField = Add<TMP_InputField>(Fields, "EditQuantityInputField");
        // nameof keeps the handler name checked by the compiler; renaming the method breaks the
        // build rather than the click.
        Wire(Add<UnityEngine.UI.Button>(Fields, "MenuButton"), Item, nameof(ShoppingCartItem.MenuButton_Click));
        Item.PopupMenu = Child(Row.transform, "PopupMenu");
        // The menu's buttons live under PopupMenu, a sibling of NonMenuItems rather than a child
        // of it.
        Wire(Add<UnityEngine.UI.Button>(Item.PopupMenu.transform, "DeleteCartItemButton"), Item, nameof(ShoppingCartItem.DeleteCartItemButton_Click));
        Wire(Add<UnityEngine.UI.Button>(Item.PopupMenu.transform, "DismissPopupMenuButton"), Item, nameof(ShoppingCartItem.DismissPopupMenuButton_Click));

        MainView.ShoppingCartTemplate = Template<ShoppingCart>("ShoppingCart", Cart =>
        {
            Cart.Title = "Shopping Cart";
            Cart.CloseButton = false;
            Cart.ShoppingCartItemTemplate = Item;
            var Summary = Cart.Driver.transform.FindInDescendants("ShoppingCartSummary").GetComponent<ShoppingCartSummary>();
            Summary.TotalPriceText = Add<TextMeshProUGUI>(Summary.transform, "TotalPriceText");
            // Nesting comes first: transform.Find on the next line looks only at direct children
            // of the summary.
            Nest(Cart, "ShoppingCartSummary", "ProceedToCheckoutButton");
            Wire(Summary.transform.Find("ProceedToCheckoutButton").GetComponent<UnityEngine.UI.Button>(), Summary, nameof(ShoppingCartSummary.ProceedToCheckoutButton_Click));
            Wire(Add<UnityEngine.UI.Button>(Summary.transform, "ContinueShoppingButton"), Summary, nameof(ShoppingCartSummary.ContinueShoppingButton_Click));
            Nest(Cart, "SupportPhoneButton", "SupportPhoneButtonText");
            Nest(Cart, "SupportEmailButton", "SupportEmailButtonText");
        }).Driver;

        // Each template is built before the view that holds it: rows before their lists, details
        // before history, confirmation before the bid view.
        var OrderItem = Template<OrderItem>("OrderItem");
        var ShippingItem = Template<ShippingItem>("ShippingItem");
        var OrderDetails = View<OrderDetailsView>("OrderDetailsView", "Order Details", "BusyIcon", "ErrorLabel", (Action<OrderDetailsView>)(View =>
        {
            // The order history view shows it once its order is set.
            View.Autoshow = false;
            View.OrderItemTemplate = OrderItem;
            View.ShippingItemTemplate = ShippingItem;
            // The dialog's yes and no buttons sit inside it, and its own text is the question.
            Nest(View, "CancelOrderConfirmationDialog", "CancelOrderConfirmationDialogYesButton", "CancelOrderConfirmationDialogNoButton");
            Label(View, "CancelOrderConfirmationDialog", "Are you sure you want to cancel this order?");
            Label(View, "RefundAmountLabel", "Refunded");
            Nest(View, "SupportPhoneButton", "SupportPhoneButtonText");
            Nest(View, "SupportEmailButton", "SupportEmailButtonText");
        }));
        var HistoryItem = Template<OrderHistoryItem>("OrderHistoryItem");
        MainView.OrderHistoryTemplate = Template<OrderHistoryView>("OrderHistoryView", View =>
        {
            View.Title = "Order History";
            View.CloseButton = false;
            View.OrderHistoryItemTemplate = HistoryItem;
            View.OrderDetailsViewTemplate = OrderDetails;
            Label(View, "NotLoggedInLabel", "Log in to see your orders.");
            Label(View, "NoItemsUI", "You have not placed any orders yet.");
        }).Driver;

        var Confirmation = View<BidMyProjectConfirmationView>("BidMyProjectConfirmationView", "Thank You", (Action<BidMyProjectConfirmationView>)(View =>
            View.ContinueShoppingButton = Add<UnityEngine.UI.Button>(View.Driver.transform, "ContinueShoppingButton")));
        Set(AppMaster, "_BidMyProjectViewTemplate", View<BidMyProjectView>("BidMyProjectView", "Bid My Project", (Action<BidMyProjectView>)(View =>
        {
            View.BidMyProjectConfirmationTemplate = Confirmation.Driver;
            // Options show in the order given here.
            Options(View, "IndustryRoleDropdown", "Fabricator", "Contractor", "Designer", "Homeowner");
            Options(View, "ApplicationDropdown", "Kitchen Countertops", "Bathroom Vanities", "Flooring", "Walls", "Outdoor");
            Options(View, "ProductRequestedDropdown", "Natural Stone Slabs", "Quartz Slabs", "Porcelain Slabs", "Tiles");
            Options(View, "PrefabOrCutToSizeDropdown", "Prefab", "Cut to Size");
        })).Driver);
    }
}
