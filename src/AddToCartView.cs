/*
 * Shows a pop-up for adding one product to the shopping cart or changing its quantity there. The
 * caller sets Model before the window shows. Showing copies Model into the quantity filter,
 * prefills the quantity and fills the labels, and Quantity_Changed keeps the subtotal and the
 * button state in step with each edit. The first button click writes the quantity into the cart
 * and turns the button into a link to the cart tab. Opening and closing both slide the view
 * vertically, and the close is held back until the slide runs.
 */
using System.Diagnostics.CodeAnalysis;

using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using AdvancedInputFieldPlugin;


using System.Linq;

using System;


using Button = Pelnoria.WindowsAndWidgets.Forms.Button;

[SuppressMessage("ReSharper", "PartialTypeWithSinglePart"), SuppressMessage("ReSharper", "NotResolvedInText")]
public class AddToCartView : Window
{
	[AutoLink, SerializeField]
	private AdvancedInputField CartPopupQuantityInputField;

	[AutoLink, SerializeField]
	private TextMeshProUGUI QuantityInputFieldLabel;

	[AutoLink, SerializeField]
	private RawImage CartPopupThumbnail;

	[AutoLink, SerializeField]
	private TextMeshProUGUI CartPopupNameLabel;

	[AutoLink, SerializeField]
	private TextMeshProUGUI CartPopupBrandLabel;

	[AutoLink, SerializeField]
	private TextMeshProUGUI CartPopupPriceText;

	[AutoLink, SerializeField]
	private TextMeshProUGUI CartPopupSizeText;

	[AutoLink, SerializeField]
	private TextMeshProUGUI CartPopupSubtotalText;

	[AutoLink, SerializeField]
	private Button CartPopupAddToCartButton;

	[AutoLink, SerializeField]
	private TextMeshProUGUI AddToCartButtonText;

	/// <summary>
	/// Product on show; Showing, the click handler and the quantity handler all read it without a
	/// null check, so it must be set before the window shows.
	/// </summary>
	internal IO.Swagger.Model.WooProduct Model;

	protected AddToCartView(WidgetDriver Driver) : base( Driver )
	{
		Initialized += AddToCartView_Initialized;
		Showing += AddToCartView_Showing;
		Shown += AddToCartView_Shown;
		Closing += AddToCartView_Closing;
		Disposed += AddToCartView_Disposed;
	}

	/// <summary>
	/// Set after the first successful add; from then on the button closes the view and opens the
	/// cart tab instead of adding again.
	/// </summary>
	private bool AddedToCart;

	/// <summary>
	/// Lets the first close request be cancelled for the slide-out, while the close passed in as a
	/// callback goes through.
	/// </summary>
	private bool ClosingDelayedForSlide;

	private void AddToCartView_Closing(object Sender, WindowClosingEventArgs E)
	{
		if (!ClosingDelayedForSlide)
		{
			// The first close is cancelled and base.Close is handed to SlideVertical as its
			// callback; when Closing is raised again the flag is already set, so the handler
			// leaves the close uncancelled.
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			MainView.SlideVertical(this, false, base.Close);
		}
	}

	private void AddToCartView_Initialized(object Sender, EventArgs E)
	{
		CartPopupAddToCartButton.Click += AddToCartButton_Click;
		CartPopupQuantityInputField.OnValueChanged.AddListener(new UnityEngine.Events.UnityAction<string>(Quantity_Changed));
	}

	private void AddToCartView_Showing(object Sender, EventArgs E)
	{
		var productQuantityFilter = CartPopupQuantityInputField.GetComponent<ProductQuantityFilter>();
		productQuantityFilter.Model = Model;

		var cartEntries = Singleton<DataLayer>.Instance.Cart.Entries;
		// A product already in the cart starts from its current amount and the button reads
		// Update, so the click replaces that entry's amount through AddOrUpdateEntry.
		if (cartEntries.Any(X => X.Product.Id == Model.Id))
		{
			var existingEntry = cartEntries.First(X => X.Product.Id == Model.Id);
			string itemCount = existingEntry.Amount.ToString();
			CartPopupQuantityInputField.RenderedText = itemCount;
			CartPopupQuantityInputField.Text = itemCount;
			AddToCartButtonText.text = "Update";
		}
		else
		{
			// New entries start at MinQuantity but never below 1: a minimum of 5 gives "5", while
			// a null or 0 minimum gives "1".
			string itemCount = Math.Max(1, Model.MinQuantity.HasValue ? Model.MinQuantity.Value : 0).ToString();
			CartPopupQuantityInputField.RenderedText = itemCount;
			CartPopupQuantityInputField.Text = itemCount;
		}

		Model.Product.LoadThumbnail(Texture =>
		{
			CartPopupThumbnail.texture = Texture;
		}, false);

		CartPopupNameLabel.text = Model.FriendlyName;
		CartPopupBrandLabel.text = Model.Product.GetBrandFriendlyName();
		// Runs before each "C" currency format in this view.
		CurrencyFixer.FixCurrencyFormat();
		CartPopupPriceText.text = Model.PriceInfo.PricePerUnit?.ToString("C");
		CartPopupSizeText.text = Model.Product.Size.FriendlyString;

		// Runs the quantity handler once on the prefilled text, so the subtotal and button state
		// match it before any edit.
		Quantity_Changed(CartPopupQuantityInputField.RenderedText);

		if( Model.MinQuantity.GetValueOrDefault() > 0)
		{
			// Appends to whatever text the label already holds.
			QuantityInputFieldLabel.text += " (MINIMUM " + Model.MinQuantity.GetValueOrDefault() + ")";
		}
	}

	private void AddToCartView_Shown(object Sender, EventArgs E)
	{
		MainView.SlideVertical(this, true);
	}

	private void AddToCartView_Disposed(object Sender, EventArgs E)
	{
		// A new delegate over the same method and target compares equal, so this removes the
		// listener added in Initialized.
		CartPopupQuantityInputField.OnValueChanged.RemoveListener(new UnityEngine.Events.UnityAction<string>(Quantity_Changed));
	}

	private void AddToCartButton_Click(object Sender, EventArgs E)
	{
		if (AddedToCart)
		{
			Close();
			TabBar.ShowTab(MainView.Tab.ShoppingCart);
			return;
		}

		int itemCount = Convert.ToInt32(CartPopupQuantityInputField.RenderedText);

		// A quantity below the product minimum returns here without touching the cart or the
		// button.
		if (Model.MinQuantity.HasValue && itemCount < Model.MinQuantity.Value) return;

		Singleton<DataLayer>.Instance.Cart.AddOrUpdateEntry(Model, itemCount);
		AddToCartButtonText.text = "Go to Cart";
		AddedToCart = true;
		AppMaster.LogGoogleAnalyticsEvent(new EventHitBuilder()
			.SetEventCategory("Actions")
			.SetEventAction("Product Added to Cart")
			.SetCustomDimension(1, Model.FriendlyName));
	}


	private void Quantity_Changed(string NewQuantityString)
	{
		var AddToCartButtonCanvasGroup = CartPopupAddToCartButton.Driver.GetComponent<CanvasGroup>();

		// An empty field dims the button and stops it receiving clicks; the subtotal keeps its
		// last value.
		if (string.IsNullOrEmpty(NewQuantityString))
		{
			AddToCartButtonCanvasGroup.blocksRaycasts = false;
			AddToCartButtonCanvasGroup.alpha = .666F;
			return;
		}

		AddToCartButtonCanvasGroup.blocksRaycasts = true;
		AddToCartButtonCanvasGroup.alpha = 1F;

		int itemCount;
		// A failed parse leaves itemCount at 0. The validated result then decides the button
		// state, so a result of zero or less dims and blocks the button again.
		int.TryParse(NewQuantityString, out itemCount);
		itemCount = Model.ValidatePurchaseQuantity(itemCount);

		AddToCartButtonCanvasGroup.blocksRaycasts = itemCount > 0;
		AddToCartButtonCanvasGroup.alpha = itemCount > 0 ? 1 : .666F;

		// A missing unit price counts as 0. For example, a unit price of 2.50 with a count of 4
		// gives a subtotal of 10.00.
		float subTotalPrice = Model.PriceInfo.PricePerUnit.GetValueOrDefault() * itemCount;

		CurrencyFixer.FixCurrencyFormat();

		CartPopupSubtotalText.text = subTotalPrice.ToString("C");
	}
}
