/*
 * A clickable card showing a product's thumbnail, name, price, size and brand. The texts are
 * filled once play-mode initialization has run and again each time Model is set. PopulateFields is
 * virtual so subclasses can add fields. Internals connects Control's initialization to
 * ProductItem_Initializing, which then raises Internals' own overridden Initializing event so that
 * subclass handlers run afterwards.
 */
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using System;
using TextMeshProUGUI = TMPro.TextMeshProUGUI;
using Button = Pelnoria.WindowsAndWidgets.Forms.Button;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

internal class ProductItem : Control, IInternalsProvider
{
	[AutoLink, SerializeField, HideInInspector] internal RawImage Thumbnail;
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI ProductNameText;
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI PriceText;
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI SizeText;
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI BrandText;
	[AutoLink, SerializeField, HideInInspector] internal Button ItemSelectButton;
	internal event Action<WooProduct> ItemClick;
	private Internals _Internals;
	private bool IsIntialized = false;
	private WooProduct WooProductToShow;

	protected ProductItem(WidgetDriver Driver) : base(Driver)
	{
	}

	private void ProductItem_Initializing()
	{
		// In edit mode, filling the fields and wiring the click are skipped, but subclass
		// initialization is still raised below.
		if (Application.isPlaying)
		{
			IsIntialized = true;
			PopulateFields();
			ItemSelectButton.Click += ItemSelectButton_Click;
		}

		_Internals.OnInitializing();
	}

	public WooProduct Model
	{
		get
		{
			return WooProductToShow;
		}
		set
		{
			WooProductToShow = value;
			PopulateFields();
		}
	}

	protected virtual void PopulateFields()
	{
		if (IsIntialized && Model != null)
		{
			// The thumbnail arrives through a callback, so the texture is set whenever loading
			// finishes, possibly after the texts below.
			Model.Product.LoadThumbnail((Texture) => { Thumbnail.texture = Texture;}, false);
			ProductNameText.text = Model.FriendlyName;
			PriceText.text = Model.PriceInfo.FormattedPriceInfo;
			// Gives the size's friendly string, then its square-foot string wrapped in a black
			// rich-text color tag.
			SizeText.text = string.Format("{0}, <color=black>{1}</color>", Model.Product.Size.FriendlyString, Model.Product.Size.SquareFootString);
			BrandText.text = Model.Product.GetBrandFriendlyName();
		}
	}

	private void ItemSelectButton_Click(object Sender, EventArgs E)
	{
		if (ItemClick == null)
		{
			return;
		}
		ItemClick(Model);
	}

	object IInternalsProvider.ConstructInternals()
	{
		return new Internals(this);
	}

	void IInternalsProvider.SetInternals(object Value)
	{
		// Stored before forwarding so ProductItem_Initializing can reach OnInitializing. A value
		// of any other type throws InvalidCastException here.
		_Internals = (Internals)Value;
		BaseInvoker.Invoke(this, "SetInternals", new object[] {Value});
	}
	private readonly BaseClassExplicitInterfaceInvoker<ProductItem> BaseInvoker = new BaseClassExplicitInterfaceInvoker<ProductItem>();

	protected new class Internals : Control.Internals
	{
		public Internals(ProductItem Owner) : base(Owner)
		{
			// base.Initializing is Control.Internals' event, while plain Initializing is the
			// override declared below. The two keep separate subscriber lists.
			base.Initializing += Owner.ProductItem_Initializing;
		}

		protected override event Action Initializing;

		internal void OnInitializing()
		{
			// With no subscribers the event is null, and invoking it would throw
			// NullReferenceException.
			if (Initializing == null)
			{
				return;
			}
			Initializing();
		}
	}
}
