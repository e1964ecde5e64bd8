/*
 * Cart tab view. On each showing it rebuilds one row per cart entry from a template, shows the
 * total and the support contacts, and records the current order count. Row edits raised through
 * ShoppingCartItem's static event refresh the total and the checkout button. When the app resumes
 * while this view is active, it fetches the order history again. If the count differs from the
 * stored one, it takes the checkout as done and empties the cart. Closing waits for a slide-out
 * animation and closes the checkout step window along with it.
 */
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using IO.Swagger.Model;
using System;
using Pelnoria.Waitress;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Button = UnityEngine.UI.Button;

[RequireComponent(typeof(AutoLinker))]
class ShoppingCart : ViewWithHeader
{
	[AutoLink, SerializeField]
	private Transform CartContents;
	[AutoLink, SerializeField]
	private ShoppingCartSummary ShoppingCartSummary;
	[AutoLink, SerializeField]
	private Button ProceedToCheckoutButton;
	[AutoLink, SerializeField]
	private Pelnoria.WindowsAndWidgets.Forms.Button SupportPhoneButton;
	[AutoLink, SerializeField]
	private Pelnoria.WindowsAndWidgets.Forms.Button SupportEmailButton;
	[AutoLink, SerializeField]
	private TextMeshProUGUI SupportPhoneButtonText;
	[AutoLink, SerializeField]
	private TextMeshProUGUI SupportEmailButtonText;
	public ShoppingCartItem ShoppingCartItemTemplate { get; set; }
	/// <summary>
	/// Alternates between the cancelled first close and the real close that follows the slide, so
	/// each close request goes through the slide once.
	/// </summary>
	private bool ClosingDelayedForSlide;
	/// <summary>
	/// Null means the count is unknown, either because the user is not signed in or because the
	/// last fetch failed, and the resume check then does nothing.
	/// </summary>
	private int? OrderCount;

	protected ShoppingCart(WidgetDriver Driver) : base(Driver)
	{
		Initialized += ShoppingCart_Initialized;
		Showing += ShoppingCart_Showing;
		Shown += ShoppingCart_Shown;
		Closing += ShoppingCart_Closing;
		// The event is static, so this view receives row changes whether or not it is currently
		// shown.
		ShoppingCartItem.OnShoppingCartItemChanged += HandleShoppingCartItemChanged;
	}

	private void ShoppingCart_Initialized(object Sender, EventArgs E)
	{
		AppMaster.ApplicationUnpaused += AppMaster_ApplicationUnpaused;
		SupportPhoneButton.Click += SupportPhoneButton_Click;
		SupportEmailButton.Click += SupportEmailButton_Click;
	}
	
	private void ShoppingCart_Showing(object Sender, EventArgs E)
	{
		SupportPhoneButtonText.text = Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Phone;
		SupportEmailButtonText.text = Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Email;

		PopulateCart();

		if(Singleton<WooClient>.Instance.Authenticator.IsAuthenticated) {
			Singleton<WooClient>.Instance.FetchOrderHistory((Error, Result) => {
				// Stores the order count when the cart is shown, so a later change in the count
				// can be noticed after the user returns from the web shop; a failed fetch leaves
				// the count unknown.
				OrderCount = Result == null ? (int?)null : Result.Orders?.Count ?? 0;
			});
		}
	}

	private void ShoppingCart_Shown(object Sender, EventArgs E)
	{
		MainView.SlideTabHorizontal(this, true, null);
	}
	
	private void ShoppingCart_Closing(object Sender, WindowClosingEventArgs E)
	{
		if (ClosingDelayedForSlide)
		{
			ClosingDelayedForSlide = false;
			// The second pass lets the close go ahead but asks that the view not be destroyed.
			// Resetting the flag makes the next close slide out again.
			E.Destroy = false;
		}
		else
		{
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			MainView.SlideTabHorizontal(this, false, Close);
			ShoppingCartSummary.Close();
		}
	}

	private void PopulateCart()
	{
		// Children are detached before Destroy because Destroy only takes effect at the end of the
		// frame. Without SetParent(null), childCount would never drop and the loop would not end.
		while (CartContents.childCount > 0)
		{
			Transform Child = CartContents.GetChild(0);
			Child.SetParent(null);
			UnityEngine.Object.Destroy(Child.gameObject);
		}

		foreach (FakeShoppingCartEntry CartEntry in Singleton<DataLayer>.Instance.Cart.Entries)
		{
			ShoppingCartItem NewItem = UnityEngine.Object.Instantiate(ShoppingCartItemTemplate, CartContents).GetComponent<ShoppingCartItem>();
			NewItem.ShoppingCartEntry = CartEntry;
			NewItem.gameObject.SetActive(true);
		}

		CurrencyFixer.FixCurrencyFormat();
		ShoppingCartSummary.TotalPriceText.text = Singleton<DataLayer>.Instance.Cart.TotalCost().ToString("C");
		// An empty cart disables checkout. For example, deleting the last row gives a Count of 0,
		// and the change handler turns the button off.
		ProceedToCheckoutButton.interactable = Singleton<DataLayer>.Instance.Cart.Entries.Count > 0;
	}

	private void HandleShoppingCartItemChanged()
	{
		CurrencyFixer.FixCurrencyFormat();
		ShoppingCartSummary.TotalPriceText.text = Singleton<DataLayer>.Instance.Cart.TotalCost().ToString("C");
		ProceedToCheckoutButton.interactable = Singleton<DataLayer>.Instance.Cart.Entries.Count > 0;
	}
	
	private static void SupportEmailButton_Click(object Sender, EventArgs E)
	{
		Application.OpenURL($"mailto:{Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Email}");
	}

	private static void SupportPhoneButton_Click(object Sender, EventArgs E)
	{
		// Trim strips surrounding whitespace from the stored number before the tel: link is built.
		Application.OpenURL($"tel:{Singleton<DataLayer>.Instance.CustomerSupportContactInfo.Phone.Trim()}");
	}
	
	/// <summary>
	/// When the app resumes, for example after checking out in the browser, the order history is
	/// fetched again after 0.3 s. If both fetches succeeded and the order count has changed, the
	/// order is taken as placed: the cart is emptied and the order history tab is shown.
	/// </summary>
	private void AppMaster_ApplicationUnpaused()
	{
		if (Singleton<WooClient>.Instance.Authenticator.IsAuthenticated)
		{
			if (Driver.isActiveAndEnabled)
			{
				Driver.WaitForTime(0.3f, 1, false, (Sender, E) => 
				{
					// Nothing is fetched for an empty cart, since there is nothing to clear.
					if (Singleton<DataLayer>.Instance.Cart.Entries.Count > 0)
					{
						Singleton<WooClient>.Instance.FetchOrderHistory((Error, Result) =>
						{
							// For example, if 3 orders were stored at showing and 4 come back now,
							// the cart is emptied. If either fetch failed, nothing happens.
							if (Result != null && OrderCount.HasValue && OrderCount != (Result.Orders?.Count ?? 0))
							{
								Driver.WaitForNextFrame((Sender2, E2) => AppMaster.EmptyCartAndShowOrderHistoryTab());
							}
						});
					}
				});
			}
		}
	}
}
