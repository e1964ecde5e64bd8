/*
 * Shows one WooProduct on a detail page. The Model setter syncs the favourite heart, Showing fills
 * the labels and requests related and same-seller offers, and Shown slides the view in and, one
 * frame later, builds the image carousel with one page toggle per detail image. Button handlers
 * open the add-to-cart view, a native share sheet, the phone dialer or the AR visualizer. Closing
 * is cancelled once so the slide-out can run and then call base.Close. A cart collection-changed
 * subscription, added at initialization and removed on disposal, drives the badge count.
 */
using Pelnoria.WindowsAndWidgets.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using Button = Pelnoria.WindowsAndWidgets.Forms.Button;
using System.Web;
using IO.Swagger.Model;
using static MainView;
using static AppMaster;
using System.Collections.Specialized;
using Object = UnityEngine.Object;
using Pelnoria.Waitress;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using static Pelnoria.Waitress.MonoBehaviourExtensions;
using UnityEngine.Events;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Debug = UnityEngine.Debug;
using Pelnoria;

internal class ProductDetailView : HierarchicalNavigationView
{
	[AutoLink, SerializeField] private TextMeshProUGUI NameLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI BrandLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI PriceLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI SizeLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI DescriptionLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI QuantityLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI FinishLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI ThicknessLabel;
	[AutoLink, SerializeField] private TextMeshProUGUI MinOrderLabel;
	[AutoLink, SerializeField] private Button ARButton;
	[AutoLink, SerializeField] private Button ShareButton;
	[AutoLink, SerializeField] private Button AddToCartButton;
	[AutoLink, SerializeField] private Button BuyButton;
	[AutoLink, SerializeField] private Button CallButton;
	[AutoLink(GameObjectName = "ImagesScrollRect"), SerializeField] private ScrollSnap ImagesScrollSnap;
	[AutoLink, SerializeField] private ScrollRectEx ImagesScrollRect;
	[AutoLink, SerializeField] private ToggleGroup PageToggleGroup;
	[AutoLink, SerializeField] private Toggle FavoriteToggle;
	[AutoLink, SerializeField] private Transform RelatedProductContainer;
	[AutoLink, SerializeField] private Transform MoreProductsFromSellerContainer;
	[AutoLink, SerializeField] private GameObject AddToCartButtonNotification;
	[AutoLink, SerializeField] private TextMeshProUGUI AddToCartButtonNotificationText;
	[AutoLink, SerializeField] private LayoutElement ProductImagesContainer;
	/// <summary>
	/// Backing field for Model; writing it directly skips the favourite-heart sync done by the
	/// Model setter.
	/// </summary>
	internal WooProduct _Model;
	/// <summary>
	/// Index i matches the i-th detail image, so a carousel page number can index straight into
	/// this list.
	/// </summary>
	protected List<Toggle> _PageToggleButtons;
	/// <summary>
	/// Tells the first close request, which is cancelled so the view can animate, from the second
	/// one raised when the slide-out finishes.
	/// </summary>
	private bool ClosingDelayedForSlide = false;

	protected ProductDetailView(WidgetDriver Driver) : base(Driver)
	{
		// Lifecycle handlers are attached here so they are in place before the framework raises
		// any of these events on this instance.
		Initialized += ProductDetailView_Initialized;
		Showing += ProductDetailView_Showing;
		Shown += ProductDetailView_Shown;
		Closing += ProductDetailView_Closing;
		Disposed += ProductDetailView_Disposed;
	}

	/// <summary>
	/// Instantiated once per detail image under PageToggleGroup and must have a Toggle on its root.
	/// </summary>
	public GameObject PageTogglePrefab { get; set; }

	/// <summary>
	/// Its Widget is spawned as an AddToCartView by both the add-to-cart and buy buttons.
	/// </summary>
	public WidgetDriver AddToCartViewTemplate { get; set; }

	/// <summary>
	/// Spawned once for each related offer and once for each same-seller offer.
	/// </summary>
	public ProductOfferItem RelatedProductItemTemplate { get; set; }

	public GameObject VisualizerPrefab { get; set; }

	/// <summary>
	/// Placed inside each image cell as a spinner until that cell's texture arrives.
	/// </summary>
	public GameObject LoadingIconPrefab { get; set; }

	/// <summary>
	/// Instantiated once per detail image under the scroll content and needs a RawImage and an
	/// AspectRatioFitter among its children.
	/// </summary>
	public GameObject DetailImagePrefab { get; set; }

	/// <summary>
	/// Syncs the heart with stored favourites without raising FavoriteToggleValueChanged.
	/// </summary>
	internal WooProduct Model
	{
		// The getter is private, so outside code can assign the model but cannot read it back.
		private get
		{
			return _Model;
		}
		set
		{
			_Model = value;
			// FavoriteToggle must already be linked when Model is assigned, because the setter
			// writes to it at once.
			FavoriteToggle.SetIsOnWithoutNotify(Singleton<DataLayer>.Instance.Favorites.IsFavorited(_Model));
		}
	}

	protected override void LogScreenView()
	{
		// Custom dimension 1 carries the product name here and in the favourite and share events.
		AppViewHitBuilder HitBuilder = new AppViewHitBuilder().SetScreenName("Product Detail").SetCustomDimension(1, Model.FriendlyName);
		AppMaster.LogGoogleAnalyticsScreen(HitBuilder);
	}

	private List<Toggle> PageToggleButtons
	{
		get
		{
			return _PageToggleButtons ?? (_PageToggleButtons = new List<Toggle>());
		}
	}

	private void ProductDetailView_Initialized(object Sender, EventArgs E)
	{
		// Unsupported devices never get the AR click handler; the button is also hidden in
		// Showing.
		if(VisualizationManager.IsVisualizationSupported())
		{
			ARButton.Click += ARButton_Click;
		}

		ShareButton.Click += ShareButton_Click;
		AddToCartButton.Click += AddToCartButton_Click;
		// Buy and add-to-cart share one handler, so both open the same add-to-cart view.
		BuyButton.Click += AddToCartButton_Click;
		CallButton.Click += CallButton_Click;
		// Only user clicks reach this listener; the Model setter uses SetIsOnWithoutNotify, so
		// syncing the heart never adds or removes a favourite.
		FavoriteToggle.onValueChanged.AddListener(FavoriteToggleValueChanged);
		((INotifyCollectionChanged)Singleton<DataLayer>.Instance.Cart.Entries).CollectionChanged += CartEntries_CollectionChanged;
	}

	private void ProductDetailView_Showing(object Sender, EventArgs E)
	{
		Title = Model.FriendlyName;
		NameLabel.text = Title;
		PriceLabel.text = Model.PriceInfo.FormattedPriceInfo;
		SizeLabel.text = string.Format("{0}, <color=black>{1}</color>", Model.Product.Size.FriendlyString, Model.Product.Size.SquareFootString);
		// A null amount shows as "Qty 0".
		QuantityLabel.text = "Qty " + Model.AmountAvailable.GetValueOrDefault();
		BrandLabel.text = Model.Product.GetBrandFriendlyName();
		FinishLabel.text = UppercaseFirst(Model.Product.Finish);
		// For example, a thickness of 2 shows as "2cm".
		ThicknessLabel.text = Model.Product.Size.Thickness + "cm";
		// For example, MinQuantity 5 gives "Min Order 5"; null or 0 leaves the label empty.
		MinOrderLabel.text = Model.MinQuantity.HasValue && Model.MinQuantity > 0 ? "Min Order " + Model.MinQuantity : string.Empty;
		// Decodes HTML entities, so "&amp;" in the stored description shows as "&".
		DescriptionLabel.text = HttpUtility.HtmlDecode(Model.Description);
		// Called directly so the cart badge is right on show, not only after the next cart change.
		CartEntries_CollectionChanged(null, null);
		// The callback gets an error string and the result; the product Id is passed last to pick
		// which product's relations to fetch.
		Singleton<WooClient>.Instance.FetchRelatedProducts((string Error, RelatedProductsResult RelatedProductsResult) =>
		{
			// An empty or whitespace error counts as success, and the result is then read without
			// a null check.
			if (string.IsNullOrWhiteSpace(Error))
			{
				foreach(WooProduct RelatedOffer in RelatedProductsResult.Related)
				{
					ProductOfferItem RelatedProductItem = RelatedProductItemTemplate.Spawn<ProductOfferItem>(RelatedProductContainer);
					RelatedProductItem.Model = RelatedOffer;
					// Clicking any spawned offer opens another detail view chained from this one.
					RelatedProductItem.ItemClick += RelatedWooProduct_Clicked;
					// The item is activated only after its model is set.
					RelatedProductItem.Driver.gameObject.SetActive(true);
				}
				foreach (WooProduct RelatedOffer in RelatedProductsResult.BySeller)
				{
					ProductOfferItem RelatedProductItem = RelatedProductItemTemplate.Spawn<ProductOfferItem>(MoreProductsFromSellerContainer);
					RelatedProductItem.Model = RelatedOffer;
					RelatedProductItem.ItemClick += RelatedWooProduct_Clicked;
					RelatedProductItem.Driver.gameObject.SetActive(true);
				}
			}
			else
			{
				// On failure, only a warning is logged and both containers are left as they were.
				Debug.LogWarning("Error fectching related products.");
			}
		}, Model.Id);

		// Needs both device support and a visualization texture URL for this product.
		ARButton.Driver.gameObject.SetActive(VisualizationManager.IsVisualizationSupported() && !string.IsNullOrEmpty(Model.Product.VisualizationTexture?.Url));
	}

	private void ProductDetailView_Shown(object Sender, EventArgs E)
	{
		// Slides in with no completion callback, unlike the slide-out in Closing, which passes
		// base.Close.
		MainView.SlideHorizontal(this, true, true, null);
		// Waits one frame so layout has given the container its real width before cells are sized.
		Driver.WaitForEndOfCurrentFrame((Sender2, E2) =>
		{
			float CellSize = ProductImagesContainer.transform.AsRectTransform().rect.width;
			// Cells are square, and the content is one cell wide per image. Example: 3 images in a
			// 360-wide container give 1080 x 360.
			ProductImagesContainer.preferredHeight = CellSize;
			// Setting the content size by hand makes the scroll range cover exactly one cell per
			// image.
			ImagesScrollRect.content.sizeDelta = new Vector2(Model.Product.DetailImages.Count * CellSize, CellSize);
			foreach (var DetailImageUrl in Model.Product.DetailImages)
			{
				// Each detail image URL gets its own cell in the scroll content.
				var DetailImageGO = Object.Instantiate(DetailImagePrefab, ImagesScrollRect.content);

				GameObject LoadingIcon = Object.Instantiate(LoadingIconPrefab, DetailImageGO.transform);

				var Image = DetailImageGO.GetComponentInChildren<RawImage>();
				var AspectRatioFitter = DetailImageGO.GetComponentInChildren<AspectRatioFitter>();

				GameObject PageTogglePropGO = Object.Instantiate(PageTogglePrefab, PageToggleGroup.transform);
				var PageToggle = PageTogglePropGO.GetComponent<Toggle>();

				PageToggleButtons.Add(PageToggle);
				// The group turns the previously selected toggle off when another is switched on.
				PageToggle.group = PageToggleGroup;
				// Only the first page toggle starts on.
				PageToggle.isOn = PageToggleButtons.Count == 1;

				// Each closure captures its own image, fitter and spinner, so textures that arrive
				// in any order land in the right cell.
				DetailImageUrl.LoadAsImage((Texture) =>
				{
					Image.texture = Texture;
					// For example, a 1200 x 800 texture gives an aspect ratio of 1.5.
					AspectRatioFitter.aspectRatio = (float)Texture.width / Texture.height;
					// The spinner is removed only after the texture has loaded.
					Object.Destroy(LoadingIcon);
				}, false);

			}

			// Page indices from the snap index PageToggleButtons, one toggle per image in order.
			ImagesScrollSnap.onPageChange += SetToggleGraphics;
		});
	}

	/// <summary>
	/// The flag is never reset, so the second pass from base.Close lets the close go ahead and the
	/// view is not kept.
	/// </summary>
	private void ProductDetailView_Closing(object Sender, WindowClosingEventArgs E)
	{
		if (!ClosingDelayedForSlide)
		{
			// Cancelling the first request keeps the view alive while the slide-out plays.
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			// base.Close is the completion callback, so the close runs again after the animation
			// and passes because the flag is now set.
			MainView.SlideHorizontal(this, false, true, base.Close);
			// A related-product view opened from here closes together with this one.
			NextView?.Close();
		}
	}

	/// <summary>
	/// Without this the singleton cart would keep calling into a disposed view.
	/// </summary>
	private void ProductDetailView_Disposed(object Sender, EventArgs E)
	{
		((INotifyCollectionChanged)Singleton<DataLayer>.Instance.Cart.Entries).CollectionChanged -= CartEntries_CollectionChanged;
	}

	private void CartEntries_CollectionChanged(object Sender, NotifyCollectionChangedEventArgs E)
	{
		int CartEntriesCount = Singleton<DataLayer>.Instance.Cart.Entries.Count;
		// Sender and E are not read, which lets Showing call this with nulls. For example, 3
		// entries show the badge with "3", and 0 hides it.
		AddToCartButtonNotification.SetActive(CartEntriesCount > 0);
		AddToCartButtonNotificationText.text = CartEntriesCount.ToString();
	}

	public void FavoriteToggleValueChanged(bool IsFavorited)
	{
		if (IsFavorited)
		{
			// Only adding a favourite is logged as an analytics event; removal is not.
			Singleton<DataLayer>.Instance.Favorites.AddFavorite(Model);
			EventHitBuilder HitBuilder = new EventHitBuilder().SetEventCategory("Actions").SetEventAction("Product Favorited").SetCustomDimension(1, Model.FriendlyName);
			AppMaster.LogGoogleAnalyticsEvent(HitBuilder);
		}
		else
		{
			Singleton<DataLayer>.Instance.Favorites.RemoveFavorite(Model);
		}
	}

	private void ShareButton_Click(object Sender, EventArgs E)
	{
		EventHitBuilder HitBuilder = new EventHitBuilder().SetEventCategory("Actions").SetEventAction("Share Initiated").SetCustomDimension(1, Model.FriendlyName);
		AppMaster.LogGoogleAnalyticsEvent(HitBuilder);
		string ImageFilePath;
		// For example, a ".jpg" extension gives "image/jpg".
		string ImageMIMEType = "image/";
		// Shares the first detail image, or the thumbnail when there is none. The MIME type is
		// "image/" plus the file extension without its dot.
		if (Model.Product.DetailImages.Count > 0) {
		    // A local file path is used, because the native share call takes a path rather than a
		    // texture.
		    ImageFilePath = Model.Product.DetailImages[0].LoadableTextureFilePath();
			ImageMIMEType += Model.Product.DetailImages[0].GetExtension().TrimStart('.');
		} else {
		    ImageFilePath = Model.Product.Thumbnail.LoadableTextureFilePath();
		    ImageMIMEType += Model.Product.Thumbnail.GetExtension().TrimStart('.');
        }

        // The message text embeds a product link built from Model.Id and the friendly name, and
        // the title is the friendly name with a suffix.
        NativeShare.Share("What do you think of this material? (Link: https://shop.example/wp/?p="+Model.Id+") It's called '"+Model.FriendlyName+"'. I found it on Raltaro, a mobile app for sourcing countertops and tiles.", ImageFilePath, "https://app.example/get", Model.FriendlyName + " at RaltaRo", ImageMIMEType);
	}

	private void RelatedWooProduct_Clicked(WooProduct RelatedOffer)
	{
		// Each related product opens a new detail view chained as NextView; the reference is
		// cleared when that view closes.
		ProductDetailView RelatedDetailView = ProductDetailViewTemplate.Spawn<ProductDetailView>(UIRoot);
		RelatedDetailView.Model = RelatedOffer;
		NextView = RelatedDetailView;
		// The Closed handler clears NextView, so a later Closing does not close a view that is
		// already gone.
		NextView.Closed += RelatedDetailView_Closed;
	}
	private void ARButton_Click(object Sender, EventArgs E)
	{
		// The current visualization model is set before the visualizer is instantiated, so it can
		// be read once the visualizer exists.
		VisualizationManager.Instance.CurrentVisualizationModel = Model.Product.VisualizationModelForProduct();

		Object.Instantiate(VisualizerPrefab, Vector3.zero, Quaternion.identity);

		// The main app UI is hidden while the AR visualizer is running.
		SetMainAppVisible(false);
	}

	private void SetToggleGraphics(int PageNo)
	{
		// PageNo indexes the toggle list built in Shown; turning that toggle on makes the group
		// switch the previous one off.
		PageToggleButtons[PageNo].isOn = true;
	}

	private void AddToCartButton_Click(object Sender, EventArgs E)
	{
		// The cast assumes the template's widget is an AddToCartView.
		AddToCartView View = (AddToCartView)AddToCartViewTemplate.Widget.Spawn(AppMaster.UIRoot);
		View.Model = Model;
		View.Show();
	}
	private static void CallButton_Click(object Sender, EventArgs E)
        {
            // The support phone is trimmed before it is placed in a tel: URI, so stray spaces are
            // removed.
            Application.OpenURL($"tel:{Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Phone.Trim()}");  
        }


        private void RelatedDetailView_Closed(object Sender, EventArgs E)
	{
		// Clearing the reference makes Closing's NextView?.Close skip a view that has already
		// closed.
		NextView = null;
	}
}
