/*
 * Extends the product item widget with an offer frame, expiration text and a thickness-and-finish
 * label, which PopulateFields fills once the widget has initialized in play mode. It hooks into
 * base initialization through an Internals subclass. That subclass's constructor subscribes the
 * owner's handler to the base Initializing event, and the handler then raises the overriding
 * Initializing event, so subscribers to this class run after its fields are populated.
 */
using IO.Swagger.Model;
using TMPro;
using UnityEngine;
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WeNeedCreatedMessage;


class ProductOfferItem : ProductItem, IInternalsProvider {
	[SerializeField, HideInInspector, AutoLink] internal TextMeshProUGUI OfferExpirationDateLabel = null;
	[SerializeField, HideInInspector, AutoLink] internal Transform OfferFrame = null;
	[SerializeField, HideInInspector, AutoLink] internal TextMeshProUGUI FinishLabel = null;

	Internals _Internals; bool IsIntialized;
		readonly BaseClassExplicitInterfaceInvoker<ProductOfferItem> BaseInvoker = new BaseClassExplicitInterfaceInvoker<ProductOfferItem>();
	protected ProductOfferItem (WidgetDriver Driver) : base (Driver) { }

	private void ProductOfferItem_Initializing () {
		if (Application.isPlaying) {
			IsIntialized = true;
			PopulateFields();
		}
		_Internals.OnInitializing();
	}

	protected override void PopulateFields () {
		base.PopulateFields();
		// Until initialization in play mode, and while there is no model, only the base fields are
		// populated.
		if (IsIntialized && Model != null) {
			var EndDate = Model.PriceInfo.EndDate;
			OfferFrame.gameObject.SetActive(EndDate.HasValue);
			if (EndDate.HasValue)
				OfferExpirationDateLabel.text = Model.PriceInfo.FormattedExpirationText;
			FinishLabel.text = string.Format("{0}cm,  {1}",
				Model.Product.Size.Thickness,
				AppMaster.UppercaseFirst(Model.Product.Finish));
		}
	}

	object IInternalsProvider.ConstructInternals () => new Internals(this);
	void IInternalsProvider.SetInternals (object Value) {
		_Internals = (Internals) Value;
		// The same value is also forwarded through BaseInvoker to the base class's explicit
		// SetInternals.
		BaseInvoker.Invoke(this, "SetInternals", new object[] { Value });
	}
	protected new class Internals : ProductItem.Internals {
		public Internals (ProductOfferItem Owner) : base(Owner) {
			base.Initializing += Owner.ProductOfferItem_Initializing;
		}
		protected override event System.Action Initializing;
			internal void OnInitializing () { Initializing?.Invoke(); }
	}
}
