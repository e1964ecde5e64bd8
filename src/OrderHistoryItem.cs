/*
 * Renders one WooOrder as a history row. Assigning Model writes its number, status, date and total
 * into the labels, and tapping the row button raises ItemClick with that order. The button is
 * subscribed in the Initializing event of the nested Internals class, which the IInternalsProvider
 * methods supply to the base Control.
 */
using System;
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using TMPro;
using UnityEngine;
using IO.Swagger.Model;

public class OrderHistoryItem : Control, IInternalsProvider
{
    protected OrderHistoryItem(WidgetDriver Driver) : base(Driver)
    {

    }
    public WidgetDriver OrderDetailsViewTemplate { get; set; }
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
    internal TextMeshProUGUI OrderStatusText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI TotalText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button ItemSelectButton;

    private WooOrder _Model;
    internal event System.Action<WooOrder> ItemClick;
    private void OrderHistoryItem_Initializing()
    {
        // Skipped outside play mode, so the click handler is wired only while the game runs.
        if (!Application.isPlaying) return;
        ItemSelectButton.Click += ItemSelectButton_Click;
    }
    public WooOrder Model
    {
        get { return _Model; }
        // Must not be null, because PopulateFields reads it without a check.
        set { _Model = value; PopulateFields(); }
    }
    private void PopulateFields()
    {
        OrderNumberText.text = Model.Id;
        OrderStatusText.text = WooOrder.OrderStatusCodeToOrderStatusFriendlyName(Model.OrderStatus);
        OrderPlacedText.text = Model.DateCreated.ToString();
        CurrencyFixer.FixCurrencyFormat();
        TotalText.text = Model.OrderTotal.GetValueOrDefault().ToString("C");
    }
    private void ItemSelectButton_Click(object Sender, EventArgs E)
    {
        // A tap with no subscribers is ignored.
        if (ItemClick == null) return;
        ItemClick(Model);
    }

    private readonly Pelnoria.BaseClassExplicitInterfaceInvoker<OrderHistoryItem> BaseInvoker = new Pelnoria.BaseClassExplicitInterfaceInvoker<OrderHistoryItem>();
    protected class Internals : Control.Internals
    {
        public Internals(OrderHistoryItem Owner) : base(Owner)
        {
            Initializing += Owner.OrderHistoryItem_Initializing;
        }
    }
    object IInternalsProvider.ConstructInternals()
    {
        return new OrderHistoryItem.Internals(this);
    }
    void IInternalsProvider.SetInternals(object Value)
    {
        // Forwards to the base class's explicit SetInternals through BaseInvoker.
        this.BaseInvoker.Invoke(this, "SetInternals", Value);
    }
}
