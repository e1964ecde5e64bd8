/*
 * Shows a window holding a scrolling product grid, with a search panel spawned beside it when the
 * window initializes. Each search query trims the filter selection, builds a new paged data
 * provider and hands it to the grid adapter. The adapter's scroll events hide the search panel
 * when the list scrolls down and show it when the list scrolls up, and the grid's top edge moves
 * to make room for the panel. Closing runs in two passes. The first pass cancels the close, starts
 * a slide-out animation and tears down the search and detail views, and the animation's callback
 * calls Close again to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using IO.Swagger.Model;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using TMPro;
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.Waitress;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;

internal class ProductList : Window {
	[SerializeField, AutoLink] ScrollRect ScrollRect = null;
	[SerializeField, AutoLink(GameObjectName = "ScrollRect")] ProductsScrollRectAdapter ScrollRectAdapter = null;
	[SerializeField, AutoLink(GameObjectName = "ScrollRect")] RectTransform ScrollRect_RectTransform = null;
	[SerializeField, AutoLink] TextMeshProUGUI NoDataLabel = null;
	[SerializeField, AutoLink] Pelnoria.WindowsAndWidgets.Forms.Button ScrollToTopButton = null;

	ProductDetailView ProductDetail;
	SearchView SearchView;
	RectTransform SearchViewRectTransform;
	/// <summary>
	/// Holds the last settled scroll direction; the direction only flips after the position moves
	/// more than one unit past the anchor below.
	/// </summary>
	bool ScrollDirectionIsDown;
	/// <summary>
	/// Scroll position, in the units computed in ShowOrCloseSearchViewAccordingToScrollDirection,
	/// where the current direction began or was last extended; it is float.MinValue after a reset.
	/// </summary>
	float LastScrollPositionWhenScrollDirectionChanged;
	/// <summary>
	/// Set between the cancelled first Closing pass and the second pass that the slide animation's
	/// callback triggers.
	/// </summary>
	bool ClosingDelayedForSlide;
	/// <summary>
	/// Item count seen at the last scroll event; it is -1 after a reset, so the first growth does
	/// not move the anchor.
	/// </summary>
	int LastDataCount;
	/// <summary>
	/// Limits the zoom entrance to the first show outside the Offers tab; later shows slide in
	/// instead.
	/// </summary>
	bool ZoomedOnce;

	protected ProductList (WidgetDriver Driver) : base(Driver) {
		Initialized += ProductList_Initialized;
		Shown += ProductList_Shown;
		Closing += ProductList_Closing;
	}

	public static ProductList Construct (Transform ParentTransform)
		{ return (ProductList) AppMaster.ProductListTemplate.Spawn(ParentTransform); }

	public static ProductList ConstructAndShowForHierarchicalNavigation (Transform ParentTransform,
	WindowClosingEventHandler ClosingEventHandler) {
		var Instance = Construct(ParentTransform);
		Instance.CloseButton = true;
		Instance.Closing += ClosingEventHandler;
		Instance.Show();
		return Instance;
	}
	private void ProductList_Initialized (object Sender, EventArgs E) {
		ScrollRectAdapter.ItemClick += ScrollRectAdapter_ItemClick;
		ScrollRectAdapter.TokenRefreshFailed += ScrollRectAdapter_TokenRefreshFailed;
		ScrollRectAdapter.ScrollPositionChanged += ScrollRectAdapter_ScrollPositionChanged;
		// The search view is spawned under the UI root rather than inside this window, and its
		// RectTransform is cached for the height and offset checks.
		SearchView = (SearchView) AppMaster.SearchViewTemplate.Spawn(AppMaster.UIRoot);
		SearchView.QueryChanged += SearchView_QueryChanged;
		SearchViewRectTransform = (RectTransform) SearchView.Driver.transform;
		ScrollToTopButton.Click += ScrollToTopButton_Click;
}

	private void ScrollRectAdapter_TokenRefreshFailed () {
		// Unsubscribing first means later failed fetches from the same adapter do not redirect
		// again.
		ScrollRectAdapter.TokenRefreshFailed -= ScrollRectAdapter_TokenRefreshFailed;
		AppMaster.RedirectUserToLogin();
	}
	private void ProductList_Shown (object Sender, EventArgs E) {
		var CurrentTab = MainView.CurrentTab;
		if (CurrentTab == MainView.Tab.Offers && CurrentTab.HasValue)
			MainView.SlideTabHorizontal(this, true);
		else if (ZoomedOnce)
			MainView.SlideTabHorizontal(this, true);
		else {
			ZoomedOnce = true;
			MainView.ZoomControl(this);
		}
		// The search view's back button destroys it; the list then shows on without it.
		if (!SearchView.Driver)
			return;
		// The search view copies this window's close-button setting; these handlers are removed
		// again in the first Closing pass.
		SearchView.CloseButton = CloseButton;
		SearchView.Shown += SearchView_Shown;
		SearchView.Closing += SearchView_Closing;
		SearchView.Show();
	}
	private void ProductList_Closing (object Sender, WindowClosingEventArgs E) {
		// This is the second pass, reached through the slide animation's Close callback; unless
		// the result is OK, the window is kept rather than destroyed.
		if (ClosingDelayedForSlide) {
			ClosingDelayedForSlide = false;
			if (DialogResult != Pelnoria.WindowsAndWidgets.Forms.DialogResult.OK)
				E.Destroy = false;
		} else {
			// This is the first pass: the close is cancelled so the slide-out can play, and the
			// animation calls Close again when it ends.
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			var CurrentTab = MainView.CurrentTab;
			if (CurrentTab == MainView.Tab.Offers && CurrentTab.HasValue)
				MainView.SlideTabHorizontal(this, false, Close);
			else	MainView.SlideHorizontal(this, false, true, Close);
			SearchView.Shown -= SearchView_Shown;
			SearchView.Closing -= SearchView_Closing;
			// A visible search view is closed normally; a hidden one is destroyed only when the
			// list itself is being destroyed with OK, and one that its back button destroyed is left.
			if (SearchView.Driver && SearchView.Driver.gameObject.activeSelf)
				SearchView.Close();
			else if (DialogResult == Pelnoria.WindowsAndWidgets.Forms.DialogResult.OK && SearchView.Driver)
				UnityEngine.Object.Destroy(SearchView.Driver.gameObject);
			// ProductDetail_Closed clears this field, so only a detail view that is still open
			// gets closed here.
			if (ProductDetail != null)
				ProductDetail.Close();
		}
	}
	private void ScrollToTopButton_Click (object Sender, System.EventArgs E) {
		// Scrolls smoothly to item 0, with 0.8 passed as the duration argument.
		ScrollRectAdapter.SmoothScrollTo(0, 0.8f);
	}

	private void SearchView_Shown (object Sender, System.EventArgs E) {
		var AdjustLayoutForShownDisplay = SearchViewRectTransform.offsetMin.y > 0; // This check is for when search view started-up as shown on iOS
		// Moving the grid's top edge down by the search view's height keeps the first rows from
		// sitting under the panel.
		if (AdjustLayoutForShownDisplay)
			SetScrollRectTopOffset(-SearchViewRectTransform.rect.height);
	}
	private void SearchView_Closing (object Sender, System.EventArgs E) {
		// An OK from the search view closes this list with OK as well, after a Framer wait; any
		// other result only gives the grid its full height back.
		if (SearchView.DialogResult == Pelnoria.WindowsAndWidgets.Forms.DialogResult.OK) {
			new Framer().Wait(Driver, true, (Sender2, E2) => {
				DialogResult = Pelnoria.WindowsAndWidgets.Forms.DialogResult.OK;
				Close();
			});
		} else	SetScrollRectTopOffset(0);
	}

	private void SearchView_QueryChanged (string SearchTerm, string ZipCode, int DistanceLimit, float PriceLimit,
	string SortingKey, Dictionary<string, List<string>> FilterValues) {
		// Each query starts a new list, so scroll-direction tracking restarts from its reset
		// state.
		ResetScrollDirectionData();
		var ClonedFilterSet = SearchView.FilterSet.Clone();
		// Groups and options are walked backwards so RemoveAt does not skip the next element. For
		// example, options Red, Blue and Green, with only Blue listed under that label in
		// FilterValues, keep just Blue; a group whose label is missing from FilterValues is
		// emptied and then dropped.
		for (var i = ClonedFilterSet.FilterGroups.Count - 1; i >= 0; --i) {
			var FilterGroup = ClonedFilterSet.FilterGroups[i];
			List<string> FilterChoiceStrings;
			FilterValues.TryGetValue(FilterGroup.Label, out FilterChoiceStrings);
			var FilterChoices = FilterGroup.Options;
			if (FilterChoiceStrings != null) {
				for (var j = FilterChoices.Count - 1; j >= 0; --j)
					if (!FilterChoiceStrings.Contains(FilterChoices[j].Label))
						FilterChoices.RemoveAt(j);
			} else	FilterChoices.Clear();
			if (FilterChoices.Count == 0)
				ClonedFilterSet.FilterGroups.RemoveAt(i);
		}
		var SearchCriteria = new ProductSearchCriteria {
			FilterSelections = ClonedFilterSet, SearchTerm = SearchTerm, ZipCode = ZipCode,
			DistanceLimit = DistanceLimit, PriceLimit = PriceLimit, SortingKey = SortingKey
		};
		// The label reads Refreshing until the first page arrives. It is then hidden, or, when
		// there are zero pages, it shows a hint that depends on whether a distance is set.
		NoDataLabel.gameObject.SetActive(true);
		NoDataLabel.text = "Refreshing...";
		var DataProvider = new WooProductPagedDataProvider(SearchCriteria);
		DataProvider.RetrievedFirstPage += () => {
			if (DataProvider.TotalPages == 0)
				NoDataLabel.text = SearchView.IsDistanceSet ? "Try increasing the distance" : "Unavailable";
			else	NoDataLabel.gameObject.SetActive(false);
		};
		// The new lazy list replaces the old one; Refresh resets the grid to the loaded count only
		// once the adapter has started.
		ScrollRectAdapter.Data = new PageableLazyList<WooProduct>(DataProvider);
		ScrollRectAdapter.Refresh();
	}

	private void ScrollRectAdapter_ItemClick (WooProduct Item) {
		// Closed clears the field, so the list's own close does not close a detail view that is
		// already gone.
		ProductDetail = (ProductDetailView) AppMaster.ProductDetailViewTemplate.Spawn(AppMaster.UIRoot);
		ProductDetail.Model = Item;
		ProductDetail.Closed += ProductDetail_Closed;
	}

	private void ScrollRectAdapter_ScrollPositionChanged (float Value)
		{ ShowOrCloseSearchViewAccordingToScrollDirection(Value); }

	private void ProductDetail_Closed (object Sender, EventArgs E)
		{ ProductDetail = null; }

	private void ShowOrCloseSearchViewAccordingToScrollDirection (float NormalizedScrollPosition) {
		if (NormalizedScrollPosition > 1) NormalizedScrollPosition = 1; // Bounce effect
		if (ScrollRectAdapter.Data == null) return;
		var ItemCount = ScrollRectAdapter.Data.LazyListLoader.Count;
		// Lists with fewer than 7 loaded items never hide or show the search view.
		if (ItemCount < 7) return;
		// Scaling by half the item count, rounded up, makes one unit equal two items; for example,
		// 20 items give 10 units, and a normalized 0.8 becomes 8.
		var ScrollPosition = NormalizedScrollPosition * (float) Math.Ceiling(ItemCount / 2f);
		// Growth means a new page arrived and changed the scale, so the anchor moves to the new
		// position instead of the jump being read as scrolling. Right after a reset, LastDataCount
		// is -1, so only the count is stored and the anchor stays at float.MinValue.
		if (ItemCount > LastDataCount) {
			if (LastDataCount >= 0) // Prevent reacting to initial fill
				LastScrollPositionWhenScrollDirectionChanged = ScrollPosition;
			LastDataCount = ItemCount;
		}
		// A delta above 1 means the position dropped more than one unit below the anchor and
		// counts as scrolling down; below -1 counts as up, and anything in between changes
		// nothing. For example, anchor 8 and position 6.5 give 1.5, so an up direction turns down
		// and the search view closes.
		var ScrollDelta = LastScrollPositionWhenScrollDirectionChanged - ScrollPosition;
		// While movement continues in the current direction, the anchor follows the position, so a
		// reversal is measured from the furthest point reached.
		if (ScrollDirectionIsDown) {
			if (ScrollDelta > 1)
				LastScrollPositionWhenScrollDirectionChanged = ScrollPosition;
			else if (ScrollDelta < -1) {
				// With the anchor still at float.MinValue after a reset, the delta is hugely
				// negative, so the first qualifying event switches to up and shows the search
				// view.
				LastScrollPositionWhenScrollDirectionChanged = ScrollPosition;
				ScrollDirectionIsDown = false;
				if (!SearchView.Driver.gameObject.activeSelf)
					SearchView.Show();
			}
		} else {
			if (ScrollDelta > 1) {
				LastScrollPositionWhenScrollDirectionChanged = ScrollPosition;
				ScrollDirectionIsDown = true;
				if (SearchView.Driver.gameObject.activeSelf)
					SearchView.Close();
			} else if (ScrollDelta < -1) {
				LastScrollPositionWhenScrollDirectionChanged = ScrollPosition;
			}
		}
	}

	private void ResetScrollDirectionData () {
		LastDataCount = -1;
		LastScrollPositionWhenScrollDirectionChanged = float.MinValue;
		ScrollDirectionIsDown = true;
	}

	private void SetScrollRectTopOffset (float TopOffset) {
		// The velocity is saved before the resize and restored after a Framer wait.
		var ScrollRectVelocity = ScrollRect.velocity;
		ScrollRect_RectTransform.offsetMax = new Vector2(ScrollRect_RectTransform.offsetMax.x, TopOffset);
		new Framer().Wait(Driver, false, (Sender2, E2) => {
			ScrollRect.velocity = ScrollRectVelocity; // Prevent the list from suddenly going up when search view closes after the user pulls the list to bottom
		});
		if (ScrollDirectionIsDown) {
			ScrollRectAdapter.Refresh();
		}
	}
}
