/*
 * Cart footer with the total and the checkout buttons. Checkout logs an analytics event and opens
 * the web shop with every cart entry encoded in the query string. Close closes any stored checkout
 * address window and clears the reference.
 */
using System.Linq;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using TMPro;
using UnityEngine;

public class ShoppingCartSummary : MonoBehaviour
{
	public TextMeshProUGUI TotalPriceText;
	public WidgetDriver CheckoutViewStepAddressTemplate;
	
	private Window CheckoutViewStepAddress;

	public void ContinueShoppingButton_Click()
	{	
		TabBar.ShowTab(MainView.Tab.Home);
	}

	public void Close()
	{
		if (CheckoutViewStepAddress != null)
		{
			CheckoutViewStepAddress.Close();
			CheckoutViewStepAddress = null;
		}
	}

	public void ProceedToCheckoutButton_Click()
	{
		AppMaster.LogGoogleAnalyticsEvent(new EventHitBuilder()
			.SetEventCategory("Actions")
			.SetEventAction("Proceed to Checkout Pressed"));
		
		string url = "https://shop.example/wp/gc-add-to-cart/?productIdToQuantity=";
		
		// For example, entries with ids 5 and 9 and amounts 2 and 1 build {5:2,9:1,}, with a
		// trailing comma. An empty cart gives {}.
		string Result =
			Singleton<DataLayer>.Instance.Cart.Entries.Aggregate("{", (Current, CartEntry) => Current + (CartEntry.Product.Id + ":" + CartEntry.Amount.GetValueOrDefault().ToString() + ","));

		Result += "}";
		// The braces, colons and commas are escaped so the whole map fits in a single query
		// parameter.
		url += WWW.EscapeURL(Result);
		
		Application.OpenURL(url);
	}
}
