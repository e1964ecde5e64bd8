/*
 * Shows the signed-in user's past orders as a list of spawned items and opens a details view for
 * whichever order is clicked. Each time the view is about to show, it clears the list and, if the
 * user is authenticated, fetches the order history asynchronously, building one item per order in
 * the callback. Once shown, the tab slides in. The first close request is cancelled so the tab can
 * slide out, and base.Close then runs a second, real close. Closing the view also closes any open
 * details view.
 */
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static MainView;
using Button = Pelnoria.WindowsAndWidgets.Forms.Button;

internal class OrderHistoryView : HierarchicalNavigationView
{
	[AutoLink, SerializeField] private Button ContinueShoppingButton;
	[AutoLink, SerializeField] private GameObject NoItemsUI;
	[AutoLink, SerializeField] private Transform OrdersContainer;
	[AutoLink, SerializeField] private TextMeshProUGUI NotLoggedInLabel;
	/// <summary>
	/// Tells the Closing handler that the current close was started by the slide-out callback, not
	/// by the user.
	/// </summary>
	private bool ClosingDelayedForSlide = false;
	private OrderDetailsView OrderDetails;

	protected OrderHistoryView(WidgetDriver Driver) : base(Driver)
	{
		Initialized += OrderHistoryView_Initialized;
		Showing += OrderHistoryView_Showing;
		Shown += OrderHistoryView_Shown;
		Closing += OrderHistoryView_Closing;
		Closed += OrderHistoryView_Closed;
	}

	public OrderHistoryItem OrderHistoryItemTemplate { get; set; }

	public OrderDetailsView OrderDetailsViewTemplate { get; set; }

	private void OrderHistoryView_Shown(object Sender, EventArgs E)
	{
		MainView.SlideTabHorizontal(this, true, StartTokenRefreshCheck);
	}

	private void OrderHistoryView_Closing(object Sender, WindowClosingEventArgs E)
	{
		// Second pass, from the slide-out callback: reset the flag so the next close slides again,
		// and set Destroy to false so the view is kept for reuse.
		if (ClosingDelayedForSlide)
		{
			ClosingDelayedForSlide = false;
			E.Destroy = false;
		}
		else
		{
			// First pass: cancel this close and call base.Close only after the slide-out animation
			// ends.
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			MainView.SlideTabHorizontal(this, false, base.Close);
		}
	}

	private void OrderHistoryView_Initialized(object Sender, EventArgs E)
	{
		ContinueShoppingButton.Click += ContinueShoppingButton_Click;
	}

	private static void ContinueShoppingButton_Click(object Sender, EventArgs E)
	{
		TabBar.ShowTab(Tab.Home);
	}

	private void OrderHistoryView_Showing(object Sender, EventArgs E)
	{
		NotLoggedInLabel.gameObject.SetActive(!(Singleton<WooClient>.Instance.Authenticator.IsAuthenticated));
		NoItemsUI.SetActive(false);
		// Detaching comes before Destroy because Destroy only takes effect at the end of the
		// frame. Without it, childCount would never drop and this loop would not end.
		while (OrdersContainer.childCount > 0)
		{
			Transform ToRemove = OrdersContainer.GetChild(0);
			ToRemove.SetParent(null);
			UnityEngine.Object.Destroy(ToRemove.gameObject);
		}
		if (!(Singleton<WooClient>.Instance.Authenticator.IsAuthenticated))
		{
			return;
		}
		Singleton<WooClient>.Instance.FetchOrderHistory((string Error, OrderHistoryAPIResult OrderHistoryApiResult) =>
		{
			if (string.IsNullOrWhiteSpace(Error))
			{
				// The empty-list UI appears when the result is null, its Orders is null, or Orders
				// has zero entries.
				NoItemsUI.SetActive(OrderHistoryApiResult?.Orders == null || OrderHistoryApiResult.Orders.Count == 0);
				if (OrderHistoryApiResult?.Orders != null)
				{
					foreach (WooOrder Order in OrderHistoryApiResult.Orders)
					{
						OrderHistoryItem OrderItem = OrderHistoryItemTemplate.Spawn<OrderHistoryItem>(OrdersContainer);
						OrderItem.Model = Order;
						OrderItem.ItemClick += OrderHistoryItem_Clicked;
						OrderItem.Driver.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				// Any other error leaves the list empty with the empty-list UI hidden.
				if (Error == "token_refresh_failed")
				{
					TokenRefreshFailed = true;
				}
			}
		});
	}

	private void OrderHistoryItem_Clicked(WooOrder Order)
	{
		// The field holds the details view opened most recently, so a later close of this view can
		// close it.
		OrderDetails = OrderDetailsViewTemplate.Spawn<OrderDetailsView>(AppMaster.UIRoot);
		OrderDetails.Model = Order;
		OrderDetails.Closed += OrderDetailsView_Closed;
		OrderDetails.Show();
	}

	private void OrderDetailsView_Closed(object Sender, EventArgs E)
	{
		// Drops the reference so closing the history view does not try to close an already closed
		// details view.
		OrderDetails = null;
	}

	private void OrderHistoryView_Closed(object Sender, EventArgs E)
	{
		if (OrderDetails == null)
		{
			return;
		}
		OrderDetails.Close();
	}
}
