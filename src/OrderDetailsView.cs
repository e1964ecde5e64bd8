/*
 * Shows the WooOrder assigned to Model. On each Showing it rebuilds the item list from OrderItems
 * and ShippingItems, fills the totals, refund and support fields, then sets the status fields
 * through ApplyOrderStatusSettings. The cancel button opens a confirmation dialog whose Yes button
 * asks WooClient to cancel the order; on success it swaps in the returned order and refreshes the
 * status. Tapping an item opens a tracked ProductDetailView that is closed along with this view.
 * Entry and exit slide via MainView.SlideTabHorizontal, with closing done in two passes so the
 * slide can finish.
 */
using System;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using UnityEngine;
using TMPro;

using IO.Swagger.Model;

/// <summary>
/// Projects a WooOrder object.
/// </summary>
internal class OrderDetailsView : ViewWithHeader
{
    protected OrderDetailsView(WidgetDriver Driver) : base(Driver)
    {
        Initialized += OrderDetailsView_Initialized;
        Showing += OrderDetailsView_Showing;
        Shown += OrderDetailsView_Shown;
        Closing += OrderDetailsView_Closing;
        Closed += OrderDetailsView_Closed;
    }
    public OrderItem OrderItemTemplate { get; set; }
    public ShippingItem ShippingItemTemplate { get; set; }
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Transform OrderItemsContainer;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI SubTotalPriceText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI ShippingTotalText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI TotalPriceText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button CancelOrderButton;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI OrderStatusText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI OrderNumberText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI OrderPlacedText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI ErrorLabel;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI RefundAmountLabel;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI RefundAmountText;
    [AutoLink]
    [SerializeField]
    private Button SupportPhoneButton;
    [AutoLink]
    [SerializeField]
    private Button SupportEmailButton;
    [AutoLink]
    [SerializeField]
    private TextMeshProUGUI SupportPhoneButtonText;
    [AutoLink]
    [SerializeField]
    private TextMeshProUGUI SupportEmailButtonText;
    [AutoLink]
    [SerializeField]
    private GameObject BusyIcon;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal GameObject CancelOrderConfirmationDialog;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button CancelOrderConfirmationDialogYesButton;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button CancelOrderConfirmationDialogNoButton;

    /// <summary>
    /// Holds the product detail opened from an item, or null. It is cleared when that view closes,
    /// so Closed only calls Close on one that is still open.
    /// </summary>
    private ProductDetailView ProductDetail;
    private CanvasGroup CanvasGroup;
    /// <summary>
    /// True between the cancelled first Close and the second Close that fires when the slide-out
    /// ends.
    /// </summary>
    private bool ClosingDelayedForSlide;

    private void OrderDetailsView_Initialized(System.Object Sender, System.EventArgs E)
    {
        // Used to block input while a cancellation request is pending.
        CanvasGroup = Driver.GetComponent<CanvasGroup>();

        SupportPhoneButton.Click += SupportPhoneButton_Click;
        SupportEmailButton.Click += SupportEmailButton_Click;

        CancelOrderConfirmationDialog.SetActive(false);
        CancelOrderButton.Click += CancelOrderButton_Click;
        CancelOrderConfirmationDialogYesButton.Click += CancelOrderConfirmationDialogYesButton_Click;
        CancelOrderConfirmationDialogNoButton.Click += CancelOrderConfirmationDialogNoButton_Click;
    }
    private void OrderDetailsView_Shown(System.Object Sender, System.EventArgs E)
    {
        MainView.SlideTabHorizontal(this, In: true);
    }
    private void OrderDetailsView_Closing(object Sender, WindowClosingEventArgs E)
    {
        if (ClosingDelayedForSlide)
        {
            // Second pass: the close proceeds with Destroy off, and the flag is reset so the next
            // close slides out again.
            E.Destroy = false;
            ClosingDelayedForSlide = false;
        }
        else
        {
            //Cancel it, closes for slide, then closes.
            E.Cancel = true;
            ClosingDelayedForSlide = true;
            // Close is passed as Done, so it runs again when the tween completes and reaches the
            // branch above.
            MainView.SlideTabHorizontal(this, In: false, Done: Close);
        }
    }
    private void OrderDetailsView_Showing(System.Object Sender, System.EventArgs E)
    {
        SupportPhoneButtonText.text = Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Phone;
        SupportEmailButtonText.text = Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Email;
        // Each child is detached before Destroy because Unity destroys objects only at the end of
        // the frame. Without SetParent(null), childCount would never drop and the loop would not
        // end.
        while (OrderItemsContainer.childCount > 0)
        {
            Transform Child = OrderItemsContainer.GetChild(0);
            Child.SetParent(null);
            UnityEngine.Object.Destroy(Child.gameObject);
        }
        // Item rows get a click handler and shipping rows do not. Both go into the same container,
        // items first.
        foreach (WooOrderItem Item in Model.OrderItems)
        {
            OrderItem ItemObject = (OrderItem)OrderItemTemplate.Spawn(OrderItemsContainer);
            ItemObject.Item = Item;
            ItemObject.OrderItemClick += OrderItem_Click;
            ItemObject.Driver.gameObject.SetActive(true);
        }
        foreach (WooShippingItem Item in Model.ShippingItems)
        {
            ShippingItem ItemObject = (ShippingItem)ShippingItemTemplate.Spawn(OrderItemsContainer);
            ItemObject.Item = Item;
            ItemObject.Driver.gameObject.SetActive(true);
        }

        CurrencyFixer.FixCurrencyFormat();

        // Missing totals count as zero. The subtotal is derived as total minus shipping; for
        // example, a total of 25.00 with shipping of 5.00 gives 20.00.
        SubTotalPriceText.text = (Model.OrderTotal.GetValueOrDefault() - Model.OrderShipping.GetValueOrDefault()).ToString("C");
        TotalPriceText.text = Model.OrderTotal.GetValueOrDefault().ToString("C");
        ShippingTotalText.text = Model.OrderShipping.GetValueOrDefault().ToString("C");
        UnityEngine.Debug.LogWarning("Order: " + Model.ToJson());
        float RefundAmount = Model.RefundedTotal.GetValueOrDefault();
        // The refund label and amount appear only for a positive refund; a null RefundedTotal
        // reads as 0 and hides both.
        RefundAmountLabel.gameObject.SetActive(RefundAmount > 0);
        RefundAmountText.gameObject.SetActive(RefundAmount > 0);
        RefundAmountText.text = RefundAmount.ToString("C");

        ApplyOrderStatusSettings();
    }
    /// <summary>
    /// Settable only from outside, and NonSerialized on the backing field keeps Unity from
    /// serializing the order. It must be set before the view is shown, because Showing reads it
    /// without a null check.
    /// </summary>
    [field: NonSerialized] public WooOrder Model { private get; set; }
    private void CancelOrderButton_Click(object Sender, EventArgs E)
    {
        CancelOrderConfirmationDialog.SetActive(true);
    }
    /// <summary>
    /// Input is blocked and the busy icon shown until the WooClient callback runs. That callback
    /// undoes both and hides the dialog whether or not the request failed.
    /// </summary>
    private void CancelOrderConfirmationDialogYesButton_Click(object Sender, EventArgs E)
    {
        //Disable the dialog.
        CanvasGroup.interactable = false;
        //Make busy icon appear.
        BusyIcon.SetActive(true);
        //Disable error message.
        ErrorLabel.gameObject.SetActive(false);
        //Request a cancellation.
        Singleton<WooClient>.Instance.CancelOrder(
            Model,
            delegate (string Error, SingleOrderAPIResult Result)
            {
                //Enable the dialog.
                CanvasGroup.interactable = true;
                //Make busy icon disappear.
                BusyIcon.SetActive(false);
                //Hide the dialog.
                CancelOrderConfirmationDialog.SetActive(false);
                // An empty or whitespace error string counts as success.
                if (string.IsNullOrWhiteSpace(Error))
                {
                    //Update status.
                    Model = Result.Order;
                    // Only the status fields are refreshed; items and totals keep what the last
                    // Showing built.
                    ApplyOrderStatusSettings();
                }
                else
                {
                    // The message stays visible until the next Yes click hides it.
                    ShowErrorMessage(Error);
                }
            });
    }
    private void CancelOrderConfirmationDialogNoButton_Click(object Sender, EventArgs E)
    {
        CancelOrderConfirmationDialog.SetActive(false);
    }
    /// <summary>
    /// Shared by Showing and a successful cancel. The cancel button is visible only while
    /// Model.CanBeCancelled() is true.
    /// </summary>
    private void ApplyOrderStatusSettings()
    {
        OrderNumberText.text = Model.Id;
        OrderStatusText.text = WooOrder.OrderStatusCodeToOrderStatusFriendlyName(Model.OrderStatus);
        OrderPlacedText.text = Model.DateCreated.ToString();
        CancelOrderButton.Driver.gameObject.SetActive(Model.CanBeCancelled());
    }
    private void OrderItem_Click(WooOrderItem OrderItem)
    {
        // Spawned under AppMaster.UIRoot rather than inside this view, and the Closed handler
        // clears the reference.
        ProductDetail = (ProductDetailView)AppMaster.ProductDetailViewTemplate.Spawn(AppMaster.UIRoot);
        ProductDetail.Model = OrderItem.Product;
        ProductDetail.Closed += ProductDetail_Closed;
    }
    private void ProductDetail_Closed(object Sender, EventArgs E)
    {
        ProductDetail = null;
    }
    private void OrderDetailsView_Closed(object Sender, System.EventArgs E)
    {
        //When a product was clicked, and we're navigating back, the order order details was closed while product detail is showing.
        //It looks wrong and it's confusing.
        //Close that view too.
        ProductDetail?.Close();
    }
    /// <summary>
    /// Static because both handlers read the support contact info from DataLayer at click time
    /// rather than from the button texts.
    /// </summary>
    private static void SupportEmailButton_Click(System.Object Sender, System.EventArgs E)
    {
        Application.OpenURL($"mailto:{ Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Email }");
    }
    private static void SupportPhoneButton_Click(System.Object Sender, System.EventArgs E)
    {
        // The phone number is trimmed before the tel: URL is built.
        Application.OpenURL($"tel:{ Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Phone.Trim() }");
    }
    private void ShowErrorMessage(string Message)
    {
        ErrorLabel.gameObject.SetActive(true);
        ErrorLabel.text = Message;
    }
}
