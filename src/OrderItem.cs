/*
 * A product list item for one order line that shows quantity times price and a shipping status,
 * and re-raises clicks together with the order line. Setting Item sets the base Model and then
 * fills the fields. Setup runs from ProductItem's initialization through the nested Internals
 * class, after the base item has finished its own setup.
 */
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using IO.Swagger.Model;
using System;
using MonoBehaviourExtensions = Pelnoria.Waitress.MonoBehaviourExtensions;
using QueuePriority = Pelnoria.Waitress.QueuePriority;
using TextMeshProUGUI = TMPro.TextMeshProUGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

internal class OrderItem : ProductItem, IInternalsProvider
{
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI ShippingStatusText;
	internal event Action<WooOrderItem> OrderItemClick;
	private WooOrderItem _Item;
	/// <summary>
	/// This is separate from ProductItem's private flag of the same name; the order-specific texts
	/// wait for this one.
	/// </summary>
	private bool IsIntialized = false;

	protected OrderItem(WidgetDriver Driver) : base(Driver)
	{
	}

	public WooOrderItem Item
	{
		get
		{
			return _Item;
		}
		set
		{
			_Item = value;
			// The Model setter already calls the overridden PopulateFields, and _Item is set by
			// then. The call below therefore fills the fields a second time.
			Model = _Item.Product;
			PopulateFields();
		}
	}

	private void OrderItem_Initializing()
	{
		// In edit mode, return early so no texts are filled and no click handler is attached.
		if (!(Application.isPlaying))
		{
			return;
		}
		IsIntialized = true;
		ItemClick += Item_Click;
	}

	protected override void PopulateFields()
	{
		base.PopulateFields();
		if (IsIntialized && Item != null)
		{
			// With Quantity 2, this gives "2 X " followed by the formatted price. If the product
			// or its price info is null, the result is just "2 X ".
			PriceText.text = Item.Quantity + " X " + Item.Product?.PriceInfo?.FormattedPriceInfo;
			ShippingStatusText.text = "Order Item Status: " + WooOrderItem.ShippingStatusCodeToShippingStatusFriendlyName(Item.ShippingStatus);
		}
	}

	private void Item_Click(WooProduct Obj)
	{
		if (OrderItemClick == null)
		{
			return;
		}
		OrderItemClick(Item);
	}

	object IInternalsProvider.ConstructInternals()
	{
		return new Internals(this);
	}

	void IInternalsProvider.SetInternals(object Value)
	{
		// OrderItem keeps no copy of the value; it is passed on through BaseInvoker under the name
		// SetInternals.
		BaseInvoker.Invoke(this, "SetInternals", new object[] {Value});
	}
	private readonly BaseClassExplicitInterfaceInvoker<OrderItem> BaseInvoker = new BaseClassExplicitInterfaceInvoker<OrderItem>();

	protected new class Internals : ProductItem.Internals
	{
		public Internals(OrderItem Owner) : base(Owner)
		{
			// This Initializing is ProductItem.Internals' override, so the handler runs only after
			// ProductItem_Initializing has done its own setup.
			Initializing += Owner.OrderItem_Initializing;
		}
	}
}
