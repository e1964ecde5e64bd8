/*
 * Drives the product grid from a pageable lazy list. Each frame it requests the next page once the
 * last visible row comes within one page of the loaded end, and it refreshes the cell count when a
 * page arrives. UpdateCellViewsHolder binds each cell: it releases the previous product, rewires
 * the click event, formats prices and loads the thumbnail asynchronously. A failed token refresh
 * during a fetch is reported through an event.
 */
using UnityEngine;
using UnityEngine.UI;
using IO.Swagger.Model;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using frame8.Logic.Misc.Other.Extensions;
using TMPro;
using Pelnoria.ComponentModel;

public class ProductsScrollRectAdapter : GridAdapter<GridParams, ProductViewsHolder> {
	internal event System.Action<WooProduct> ItemClick;
	internal event System.Action TokenRefreshFailed;

	bool FetchingNewData;
	internal PageableLazyList<WooProduct> Data;
	/// <summary>
	/// Gates the internal Refresh so that ResetItems is never called before Start.
	/// </summary>
	bool Started;

	protected override void Start () {
		base.Start();
		ResetItems(Data?.LazyListLoader.Count ?? 0);
		Started = true;
	}

	protected override void Update () {
		base.Update();
		if (FetchingNewData || Data == null) return;
		int LastVisibleItemIndex = -1;
		if (_VisibleItemsCount > 0)
			LastVisibleItemIndex = _VisibleItems[_VisibleItemsCount - 1].ItemIndex * _Params.numCellsPerGroup;
		var BottomCountGap = Data.LazyListLoader.Count - (LastVisibleItemIndex + 1);
		// A fetch runs when the list is not yet initialized, or when fewer than a page of loaded
		// items lie past that cell and more pages exist. For example, with 40 loaded, 20 per page,
		// 2 cells per group and last group 12, the cell is 24 and the gap is 15, so the next page
		// is fetched.
		if (!Data.IsInitialized || (BottomCountGap < Data.ItemsPerPage) && Data.HasMorePages) {
			FetchingNewData = true;
			Data.FetchNextPage((Error, FetchedItems) => {
				if (string.IsNullOrWhiteSpace(Error) && FetchedItems != null) {
					Refresh(false, true);
				} else if (Error == "token_refresh_failed") {
					TokenRefreshFailed?.Invoke();
				} else {
					Debug.LogWarning(">>>> Data.FetchNextPage was unsuccessful: " + FetchedItems);
				}
				// Cleared on every outcome, so after a failure a later frame can try again.
				FetchingNewData = false;
			});
		}
	}

	protected override void UpdateCellViewsHolder (ProductViewsHolder ViewsHolder) {
		var ItemIndex = ViewsHolder.ItemIndex;
		// A recycled holder that moves to a different product unloads the old product first.
		if (ViewsHolder.Model != Data.LazyListLoader[ItemIndex])
			ViewsHolder.Model?.Product.Unload();
		var Model = Data.LazyListLoader[ItemIndex];
		ViewsHolder.Model = Model;
		// Old listeners are removed so a recycled cell does not also report its previous item.
		ViewsHolder.Button.onClick.RemoveAllListeners();
		ViewsHolder.Button.onClick.AddListener(() => ItemClick?.Invoke(Model));
		ViewsHolder.BrandLabel.text = Model.Product.GetBrandFriendlyName();
		ViewsHolder.NameLabel.text = Model.FriendlyName;
		ViewsHolder.SizeLabel.text = string.Format("{0}, <color=black>{1}</color>",
			Model.Product.Size.FriendlyString,
			Model.Product.Size.SquareFootString);
		ViewsHolder.FinishLabel.text = string.Format("{0}cm,  {1}",
			Model.Product.Size.Thickness,
			AppMaster.UppercaseFirst(Model.Product.Finish));
		CurrencyFixer.FixCurrencyFormat();
		var PricePerUnit = Model.PriceInfo.PricePerUnit;
		var NormalPricePerUnit = Model.PriceInfo.NormalPricePerUnit;
		if (PricePerUnit.HasValue) {
			var CurrentPriceText = PricePerUnit.Value.ToString("C");
			var NormalPriceText = (NormalPricePerUnit ?? 0).ToString("C");
			ViewsHolder.PriceLabel.text = CurrentPriceText;
			// The formatted strings are compared, so prices that produce the same currency text
			// show no list price.
			if (NormalPriceText != CurrentPriceText) {
				ViewsHolder.ListPriceLabel.gameObject.SetActive(true);
				ViewsHolder.ListPriceLabel.text = NormalPriceText;
			} else
				ViewsHolder.ListPriceLabel.gameObject.SetActive(false);
		} else {
			ViewsHolder.ListPriceLabel.gameObject.SetActive(false);
			ViewsHolder.PriceLabel.text = (NormalPricePerUnit ?? 0).ToString("C");
		}
		var EndDate = Model.PriceInfo.EndDate;
		ViewsHolder.OfferFrame.gameObject.SetActive(EndDate.HasValue);
		if (EndDate.HasValue)
			ViewsHolder.OfferExpirationDateLabel.text = Model.PriceInfo.FormattedExpirationText;
		ViewsHolder.LoadingIcon.SetActive(true);
		ViewsHolder.Image.texture = null;
		Model.Product.LoadThumbnail(Texture => {
			// The captured index ignores thumbnails that arrive after the cell has been recycled
			// to another item.
			if (ItemIndex == ViewsHolder.ItemIndex) {
				ViewsHolder.Image.texture = Texture;
				ViewsHolder.LoadingIcon.SetActive(false);
			}
		});
	}

	internal void Refresh () { if (Started) ResetItems(Data.LazyListLoader.Count); }

	public override void Refresh (bool ContentPanelEndEdgeStationary, bool KeepVelocity = false) {
		// The cell count is set to the loaded count before the base refresh, so newly fetched
		// items get cells.
		_CellsCount = Data.LazyListLoader.Count;
		base.Refresh(ContentPanelEndEdgeStationary, KeepVelocity);
	}
}
