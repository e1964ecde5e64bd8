/*
 * Holds references to the child components of one grid cell, looked up by path under the root's
 * Views child, together with the product currently bound to the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using frame8.Logic.Misc.Other.Extensions;
using IO.Swagger.Model;

public class ProductViewsHolder : CellViewsHolder {
	// Unity components
	internal Button Button;
	internal TextMeshProUGUI NameLabel, PriceLabel, ListPriceLabel, SizeLabel, BrandLabel, FinishLabel;
	internal RawImage Image;
	internal Transform OfferFrame;
	internal TextMeshProUGUI OfferExpirationDateLabel;
	internal GameObject LoadingIcon;
	/// <summary>
	/// Lets the adapter tell whether a recycled cell is now showing a different product.
	/// </summary>
	internal WooProduct Model;

	public override void CollectViews () {
		base.CollectViews();
		Button = views.GetComponent<Button>();
		views.GetComponentAtPath("Image", out Image);
		views.GetComponentAtPath("NameLabel", out NameLabel);
		views.GetComponentAtPath("PriceLabel", out PriceLabel);
		views.GetComponentAtPath("ListPriceLabel", out ListPriceLabel);
		views.GetComponentAtPath("SizeLabel", out SizeLabel);
		views.GetComponentAtPath("FinishLabel", out FinishLabel);
		views.GetComponentAtPath("BrandLabel", out BrandLabel);
		views.GetComponentAtPath("OfferFrame", out OfferFrame);
		views.GetComponentAtPath("OfferFrame/ExpirationDateLabel", out OfferExpirationDateLabel);
		// The paths must match the cell's hierarchy; LoadingIcon comes from Transform.Find, so if
		// that child is missing, .gameObject throws.
		LoadingIcon = views.Find("LoadingIcon").gameObject;
	}

	protected override RectTransform GetViews () { return (RectTransform) root.Find("Views"); }
}
